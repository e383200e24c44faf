/*
 * Drives the panel for sharing a locally made level: testing it, uploading it to the level server
 * and showing the short code it is stored under. Start reads the selected level from the scene's
 * ServerMapsRequest, enables upload only when the level has a _tested PlayerPrefs key, and shows a
 * stored code if the level was uploaded before. UploadLevel, started by name so UploadTimeOut can
 * stop it, picks a free random name through ExistURL, posts the file, then downloads it back to
 * confirm before saving the local-path-to-code mapping in PlayerPrefs. The fields isuploading, w
 * and result_exist_file carry state between these coroutines and the timeout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.IO;
using System.Net.Sockets;

using System.Text;
using System.Security.Cryptography;


public class ui_share_level : MonoBehaviour {
	
	/// <summary>
	/// Folder prefix set by checkLocalPath at the start of each upload.
	/// </summary>
	string filepath;
	public string localfilename;
	/// <summary>
	/// Server-side code of the level, also stored in PlayerPrefs under the local level path.
	/// </summary>
	public string finalfileName;
	
	ServerMapsRequest myservermaprequest;
	
	public GameObject btn_check_level;
	public GameObject icon_level_checked_ok;
	public GameObject icon_level_checked_nook;
	public GameObject btn_upload_level;
	tk2dBaseSprite btn_upload_level_sprite;
	
	public GameObject ui_share;
	public tk2dTextMesh mission_description_text;
	public tk2dTextMesh code_uploaded_level_text;
	public GameObject uploading_obj;
	public tk2dTextMesh uploading_text;
	
	/// <summary>
	/// Output of ExistURL, read by UploadLevel after each check: true only when that name already
	/// holds a non-empty file.
	/// </summary>
	public bool result_exist_file=false;
	// Use this for initialization
	void Start () {
		DeadHunter.TestScene = string.Empty;
		DeadHunter.is_ui_window_opened = true;
		//////
		myservermaprequest = (ServerMapsRequest)GameObject.FindObjectOfType(typeof(ServerMapsRequest));
		
		if(myservermaprequest)
		{
			// Concatenating with string.Empty turns a null description into an empty string.
			mission_description_text.text = string.Empty+myservermaprequest.local_mapainfo_selected.description;
			mission_description_text.Commit();
			
			localfilename = myservermaprequest.local_mapainfo_selected.path;
		}
		
		
		btn_upload_level_sprite = btn_upload_level.GetComponent<tk2dBaseSprite>();
		
		check_iftested();
		
		// A stored code means the level was uploaded before, so the code panel replaces the upload
		// button.
		if(PlayerPrefs.HasKey(localfilename))
		{
			finalfileName = PlayerPrefs.GetString(localfilename);
			
			show_inscreen_codelevelname();
		}
		else
		{
			ui_share.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Set while an upload is in flight; UploadTimeOut acts only while it is still true.
	/// </summary>
	bool isuploading=false;
	
	void action_upload_level()
	{
		if(myservermaprequest)
		{
			string mylevelname = myservermaprequest.local_mapainfo_selected.path;
			StartCoroutine("UploadLevel", mylevelname);
		}
	}
	
	void test_level()
	{
		if(myservermaprequest)
		{
			// DeadHunter.TestScene names the level being played; Start clears it whenever this
			// panel opens.
			DeadHunter.TestScene = myservermaprequest.local_mapainfo_selected.path;
			myservermaprequest.play_external_mission();
			
		}
	}
	
	void share_via_mail()
	{
		bool m_bCanSendEmail = true;
		if(m_bCanSendEmail)
		{
			// The HTML body links to finalfileName, so it carries a usable code only after an
			// upload has set one.
			string str = "<h1>"+LoadLanguage.gettext("I just created great level in Z Hunter")+":"+myservermaprequest.local_mapainfo_selected.description+", <a href=\"zhunter://"+finalfileName+"\">"+finalfileName+" </a></h1>";
			
			
			str +="<p>"+LoadLanguage.gettext("You need to have Z Hunter installed on your device")+".</p>"
      				+"<p>"+LoadLanguage.gettext("Don't have Z Hunter")+"? <a href=\"https://itunes.apple.com/app/z-hunter-war-of-the-dead/id853087449?mt=8\">"+LoadLanguage.gettext("Download it free on the AppStore")+"</a></p>";   

			EtceteraAndroid.showEmailComposer( "",LoadLanguage.gettext("Can you beat my level in Z Hunter")+"?", str, true );
		}
		else
		{
			Debug.Log("no tienes email configurado");
			EtceteraAndroid.showAlert (LoadLanguage.gettext("no tienes email configurado"),LoadLanguage.gettext("no tienes email configurado"), "OK");
		}
	}
	
	
	void share_via_facebook()
	{
		
	}
	
	void cancel()
	{
		DeadHunter.is_ui_window_opened = false;
		// Clears the open-window flag set in Start before destroying the panel.
		GameObject.Destroy(this.gameObject);
	}
	
	
	void check_iftested()
	{
		// Only alpha and the collider change: alpha 1 and an active collider when tested, alpha
		// 0.25 and no collider otherwise.
		if(PlayerPrefs.HasKey(localfilename+"_tested"))
		{
			icon_level_checked_ok.SetActive(true);
			icon_level_checked_nook.SetActive(false);
			btn_check_level.SetActive(false);
			if(btn_upload_level_sprite)
			{
				btn_upload_level_sprite.color = new Color(btn_upload_level_sprite.color.r, btn_upload_level_sprite.color.g, btn_upload_level_sprite.color.b, 1);
				
				btn_upload_level.collider.enabled = true;
			}
		}
		else
		{
			icon_level_checked_ok.SetActive(false);
			icon_level_checked_nook.SetActive(true);
			btn_check_level.SetActive(true);
			if(btn_upload_level_sprite)
			{
				btn_upload_level_sprite.color = new Color(btn_upload_level_sprite.color.r, btn_upload_level_sprite.color.g, btn_upload_level_sprite.color.b, 0.25f);
				
				btn_upload_level.collider.enabled = false;
			}
		}
		
	}
	void show_inscreen_codelevelname()
	{
		uploading_obj.SetActive(false);
		code_uploaded_level_text.text = finalfileName;
		code_uploaded_level_text.Commit();
		
		ui_share.SetActive(true);
		
		btn_upload_level.SetActive(false);
		
	}
	
	public void checkLocalPath()
	{
		// Android and WP8 read from persistent data, iPhone from dataPath, any other platform from
		// dataPath/Resources/.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
		{
			filepath = Application.persistentDataPath + "/";
		}
		else
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			filepath = Application.dataPath + "/";
		}
		else
		{
			filepath = Application.dataPath + "/Resources/";
		}
	}

	
	private void ErrorAlSubir()
	{
		// Cancels the pending timeout so it does not fire again after this failure has been
		// reported.
		CancelInvoke("UploadTimeOut");
		uploading_obj.SetActive(true);
		uploading_text.text = LoadLanguage.gettext("NO SE PUEDE SUBIR EN ESTE MOMENTO");
		uploading_text.Commit();
	}
	
	
	private void UploadTimeOut()
	{
		if(isuploading){
			
			
			Debug.Log("Cancelación por Timeout de la subida!");
			isuploading = false;

			// The upload was started by name, so StopCoroutine ends it before it reads the disposed
			// request.
			StopCoroutine("UploadLevel");
			
			if(w!=null)
			{
				Debug.Log("Dispose www!");
				w.Dispose();
				w = null;
			}
			uploading_obj.SetActive(true);
			uploading_text.text = LoadLanguage.gettext("NO SE PUEDE SUBIR EN ESTE MOMENTO");
			uploading_text.Commit();
			
		}

	}
	
	/// <summary>
	/// Current upload request, kept in a field so UploadTimeOut can dispose it.
	/// </summary>
	private WWW w;
	public IEnumerator UploadLevel(string filename)
	{
		
		isuploading = true;
		// In ten seconds UploadTimeOut stops this coroutine unless isuploading has been cleared or
		// ErrorAlSubir cancels the call.
		Invoke("UploadTimeOut",10);
		
		uploading_obj.SetActive(true);
		uploading_text.text = LoadLanguage.gettext("UPLOADING")+"...";
		uploading_text.Commit();
		
		btn_upload_level.SetActive(false);
		
		checkLocalPath();
		
		string FilePathName = filepath + "myLocalScenes/" + filename + ".txt";
		// Reads the whole level file as text and re-encodes it as UTF-8 bytes for the form.
		StreamReader theReader = new StreamReader(FilePathName);
		byte[] bytes = Encoding.UTF8.GetBytes( theReader.ReadToEnd() );
		theReader.Close();
		
		bool existfile = false;
		
		//search new unique finalfileName
		
		if(PlayerPrefs.HasKey(filename))
		{
			finalfileName = PlayerPrefs.GetString(filename);
			
			Debug.Log("Ya existe la asociacion, asi que el nombre del server es:"+finalfileName);
			
			show_inscreen_codelevelname();
		}
		else
		{


			// Up to five random names are tried; each try waits for ExistURL, and the first name
			// with no file on the server is kept.
			for(int _r=0; _r<5; _r++)
			{
				
				finalfileName = GenerateRandomName();
				
				yield return StartCoroutine( ExistURL(finalfileName) );
				
				if(existfile==false)
				{
					// A failed lookup also leaves result_exist_file false, so that name counts as
					// free.
					if(result_exist_file==false)
					{
						existfile = true;
						Debug.Log("Ya tengo el nombre final del fichero en server en intento:"+_r+"   -->  "+finalfileName);
					}
				}
				
				
				if(existfile)
				{
					break;
				}
				
				
			}
				
			// No free name after five tries: report the failure and end the coroutine.
			if(!existfile)
			{
				Debug.Log("UploadLevel: No se ha podido subir el fichero por el nombre");
				ErrorAlSubir();
				yield break;
			}
				
		}
		
		Debug.Log("Random Filename FINAL:"+finalfileName);
		
		WWWForm form = new WWWForm();
		
		print ("form created ");
		form.AddField ("action", "level upload" );
		form.AddField ("MAX_FILE_SIZE", "5000000" );
        form.AddField ("file", "file");
        // The file is posted as the code plus .txt, the same name that the check below and
        // ExistURL request under levels/.
        form.AddBinaryData ("file", bytes, finalfileName+".txt", "text/txt");

       	print ("binary data added ");
		w = new WWW (DeadHunter.ZHunterEditorURL + "uploader_simple.php", form);
		
		print (w.url);
		print ("www created");
		
		yield return w;
		print ("after yield w");
		
		
		if(w.error!=null)
		{
			print("error");
			print(w.error);
			ErrorAlSubir();
		}
		else
		{
			
			
			// Clearing isuploading here makes the still-pending timeout do nothing.
			if(w.uploadProgress == 1 || w.isDone)
			{
				
				isuploading = false;

				yield return new WaitForSeconds(2);
			
				
				// After a two-second wait the file is downloaded back; only a non-empty body
				// confirms the upload and stores the code.
				WWW existfile2 = new WWW(DeadHunter.ZHunterEditorURL + "levels/"+finalfileName+".txt");
			
				yield return existfile2;
				
				if(existfile2.error!=null)
				{
					print("error 2");
					print(existfile2.error);
					
					ErrorAlSubir();
				}
				else
				{
					
					if(existfile2.text!=null && existfile2.text!=string.Empty)
					{
						
						
						print("Level File "+finalfileName+" exist");
						
						// Maps the local level path to the server code so Start and later uploads
						// reuse it.
						PlayerPrefs.SetString(filename,finalfileName);
						
						show_inscreen_codelevelname();
						
						Metricas.flurry_logShareLevelEditor(finalfileName);
						if(DeadHunter.sendGA)
						{
							GameAnalyticsSDK.GA_Design.NewEvent("ShareLevelEditor");
						}
						
					}
					else
					{
						
						ErrorAlSubir();
						print("Level File "+finalfileName+" is Empty");
					}
					
				}
			}
		}

	}
	
	
	/// <summary>
	/// Four characters from 35 (a to z and 1 to 9, no 0); Random.Range with int bounds excludes the
	/// upper one, so indices run 0 to 34, giving 35^4 = 1,500,625 possible names.
	/// </summary>
	public string GenerateRandomName()
    {
		int i;
		int _abcchars = 4;
		
		
		
        string ascii = "abcdefghijklmnopqrstuvwxyz123456789";
		string r = string.Empty;
        for(i=0; i<_abcchars; i++)
        {
			string c = ascii.Substring(UnityEngine.Random.Range(0, ascii.Length),1);
			r += string.Empty+c;
        }
        return r;
    }
	
	void Update () {
		
	}
	
	public IEnumerator ExistURL(string filename)
	{
		// Reset first so a true left from an earlier name cannot carry into this check.
		result_exist_file = false;
		WWW existfile = new WWW(DeadHunter.ZHunterEditorURL + "levels/"+filename+".txt");
				
		yield return existfile;
			
		// Any request error reports the name as unused.
		if(existfile.error!=null)
		{
			print("error 2");
			print(existfile.error);

			result_exist_file = false;
		}
		else
		{
			
			if(existfile.text!=null && existfile.text!=string.Empty)
			{
				result_exist_file = true;
			}
			else
			{
				result_exist_file = false;
				
			}
			
		}
	}


}
