/*
 * Lets the player enter a shared level code, fetch the level file into a local folder and start it
 * as a test mission. Start either downloads a code passed in DeadHunter.URLLevel or focuses the
 * input, and meanwhile refreshes the cached topbest list used for random codes. A finished or
 * already cached file goes to play_downloadedlevel. It checks region and superzombie locks and
 * spends a heart before play_downloadedlevel_2 loads the mission scene. The isdownloading flag
 * gates cancel and the timeout, and error messages bring the download button back after two
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Text;
using GameAnalyticsSDK;

public class ui_download_level : MonoBehaviour 
{
	private ui_loading_scene myloader;
	private string filepath;
	private string codename;

	public tk2dUITextInput textinput;
	public GameObject btn_download;
	public tk2dTextMesh ui_downloading_text;

	AsyncOperation async;

	/// <summary>
	/// True while DownloadLevel is fetching or saving. cancel will not close the window while it is
	/// set, and TimeOutDownload acts only while it is set.
	/// </summary>
	bool isdownloading = false;
	/// <summary>
	/// Stops the level from being started twice if play_downloadedlevel runs again before the
	/// delayed load.
	/// </summary>
	bool pressplay = false;
	bool existerandomlist = false;

	public tk2dTextMesh inputtextmesh;

	List<string> toprandomcodes = new List<string> ();
	ServerMapsRequest myservermaps;

	/// <summary>
	/// Set when a lock stops the level from starting, so cancel reloads the ServerMaps scene
	/// instead of just closing.
	/// </summary>
	bool reload_mainscene = false;

	/// <summary>
	/// Current level request, kept as a field so TimeOutDownload can dispose of it.
	/// </summary>
	WWW w;

	void Start () 
	{

		ui_downloading_text.gameObject.SetActive (false);

		myloader = (ui_loading_scene)FindObjectOfType(typeof(ui_loading_scene));
		
		if(!myloader)
		{
			GameObject myloaderlevel = Instantiate(Resources.Load("Prefabs/UI_LOADING_SCENE")) as GameObject;
			myloader = myloaderlevel.GetComponent<ui_loading_scene>();
		}
		DeadHunter.is_ui_window_opened = true;

		// A code delivered by URL is used once: the flags are cleared before the download starts,
		// so reopening the window does not repeat it.
		if (DeadHunter.downloadFromURL && DeadHunter.URLLevel.Length > 0) 
		{
			codename = DeadHunter.URLLevel;
			textinput.Text = codename;
			DeadHunter.downloadFromURL = false;
			DeadHunter.URLLevel = string.Empty;
			press_download ();
		}
		else {
			//sacamos el teclado automaticamente:
			textinput.SetFocus ();
		}

		//descargamos el topbest detro del propio juego
		StartCoroutine (DownloadTopLevelsFirst ());
		myservermaps = (ServerMapsRequest)FindObjectOfType (typeof(ServerMapsRequest));
	}

	

	void Update()
	{
		
	}

	void update_codename()
	{
		codename = textinput.Text;

		// Editing the code after an attempt brings the download button back and hides the status
		// text.
		if (!btn_download.activeSelf ) {
			btn_download.SetActive (true);
			ui_downloading_text.gameObject.SetActive (false);
		}
	}


    void press_download()
    {

        btn_download.SetActive(false);
		ui_downloading_text.gameObject.SetActive (true);
		ui_downloading_text.text = LoadLanguage.gettext("DOWNLOADING") + "...";
		ui_downloading_text.Commit ();
	
		// Started by name so that StopCoroutine("DownloadLevel") in TimeOutDownload can stop it.
		StartCoroutine ("DownloadLevel", codename);

    }

	public void play_downloadedlevel()
	{

		bool editorplus_actived = false;
		// A stored value of "Z" bypasses both the region and the superzombie locks below.
		string editorplus = PlayerPrefs.GetString ("editorplus", "A");

		if (editorplus == "Z") {
			editorplus_actived = true;
		}

		ServerMaps.local_map_selected = ServerMaps.get_local_mission_info(codename);
		ServerMaps.carga_local_mision_inLoadMission (codename, 1);
		
		DeadHunter.is_ui_window_opened = false;

		//comprobamos que tenemos la region del archivo.
		if (SaveLoadData.loadInt ("region_unlocked_" + ServerMaps.local_map_selected.region) == 0 && ServerMaps.local_map_selected.region != 1 && editorplus_actived == false) 
		{
			ui_downloading_text.text = LoadLanguage.gettext("UNLOCK REGION") + " " + ServerMaps.local_map_selected.region + " " + LoadLanguage.gettext ("TO PLAY THIS LEVEL");
			ui_downloading_text.Commit ();
			isdownloading = false;
			reload_mainscene = true;
			return;
		}

		if (ServerMaps.local_map_selected.hasZombiesBlocked && editorplus_actived == false) 
			{

			string zombieslocked = string.Empty;
			// Collects the names of included superzombies that are not in the permitted list. Each
			// name is found by the zombie's position in list_zombies_id.
			foreach(int zID in ServerMaps.local_map_selected.superzombies_included)
			{
				if(!ServerMaps.superzombies_permitted.Contains(zID))
				{
						int posZ = ServerMaps.list_zombies_id.IndexOf(zID);
						if(posZ > 0)
						{
							string zname = ServerMaps.list_zombies_names[posZ];
							zombieslocked += zname + " ";
		
							Debug.Log("zombies bloqueados:" + zname);
						}
				}
			}
			reload_mainscene = true;
			ui_downloading_text.text = LoadLanguage.gettext("CONTAINS A SUPERZOMBIE LOCKED") + ":" + zombieslocked;
			ui_downloading_text.Commit ();
			isdownloading = false;
			return;
				}

		HeartsControl heart = FindObjectOfType(typeof(HeartsControl)).GetComponent<HeartsControl>();

		// presstoplay on the hearts controller and the local pressplay flag together stop a second
		// heart from being spent on the same start.
		if(!heart.presstoplay)
		{
			if(heart.actual_hearts > 0)
			{
				if(!pressplay)
				{
					pressplay = true;
					heart.presstoplay = true;
					// One heart is spent here, and the scene load runs 0.1 seconds later through
					// Invoke.
					heart.delete_heart();

					Invoke("play_downloadedlevel_2",0.1f);
					DeadHunter.is_ui_window_opened = false;

				}
			}
			else
			{
				string[] buttons1 = { "Close" };
				string title = LoadLanguage.gettext("You need more hearts to play");

				// With no hearts left, the energy offer is shown and the window closes through
				// cancel.
				heart.show_more_energy();
				cancel();

			}
		}
	}

	void play_downloadedlevel_2()
	{


		ui_downloading_text.text = LoadLanguage.gettext("LOADING") + "...";
		ui_downloading_text.Commit ();

		// Selects the mission and loads its content again. The mission scene is then loaded with
		// local test mode on and local editor mode off.
		ServerMaps.local_map_selected = ServerMaps.get_local_mission_info(codename);
		ServerMaps.carga_local_mision_inLoadMission (codename, 1);
		
		DeadHunter.MODE_TEST_LOCALMISSION = true;
		DeadHunter.MODE_LEVEL_LOCAL_EDITOR = false;
		//CARGAMOS LA ESCENA ESTA
		async = Application.LoadLevelAsync (LoadMission.scenename);
		Load ();
	}
	

	IEnumerator Load(){
		
		yield return async;
	}



	void cancel()
	{
		// After a blocked level, the ServerMaps scene is reloaded. The window itself is destroyed
		// only when no download is in progress.
		if(reload_mainscene) {
			Application.LoadLevel ("ServerMaps");
		}

		if(!isdownloading)
		{
			DeadHunter.is_ui_window_opened = false;
			StopAllCoroutines();
			Destroy(this.gameObject);
		}
	}

	void  CodigoNoExiste()
	{
		// Cancels the pending timeout first, so it cannot later report no connection for this
		// finished attempt.
		CancelInvoke ("TimeOutDownload");
		isdownloading = false;
		ui_downloading_text.text = LoadLanguage.gettext("EL CODIGO NO EXISTE");
		ui_downloading_text.Commit ();

		// After two seconds, CodigoNoExiste2 shows the download button again and hides the
		// message.
		Invoke ("CodigoNoExiste2", 2f);
	}

	void  CodigoNoExiste2()
	{
		isdownloading = false;
		btn_download.SetActive (true);
		ui_downloading_text.gameObject.SetActive (false);
	}

	void Nointernet()
	{
		CancelInvoke ("TimeOutDownload");

		isdownloading = false;
		ui_downloading_text.text = LoadLanguage.gettext("NO SE PUEDE CONECTAR EN ESTE MOMENTO");
		ui_downloading_text.Commit ();
		
		Invoke ("CodigoNoExiste2", 2f);
	}

	void TimeOutDownload()
	{
		// After ten seconds an unfinished download is stopped, its request disposed and reported as
		// no connection.
		if (isdownloading) {
			StopCoroutine ("DownloadLevel");

			if(w!=null)
			{
				Debug.Log("Dispose www!");
				w.Dispose();
				w = null;

			}

			Nointernet();
		}
	}

	public IEnumerator DownloadLevel(string filename)
	{

		isdownloading = true;
		
		checkLocalPath ();
		

		
		// Example: code "abcd" on Android resolves to persistentDataPath/myLocalScenes/abcd.txt.
		string localfolder = filepath + "myLocalScenes/";
		string localpath = localfolder + filename + ".txt";

		// A code whose path resolves outside myLocalScenes, such as one containing "../", is
		// treated as a code that does not exist.
		if (!IsInsideFolder (localfolder, localpath))
		{
			CodigoNoExiste ();
			yield break;
		}
		
		// If the local file dosent exist, be sure to download it from the server!
		if (File.Exists (localpath))
		{
			// An existing file skips the network and goes straight to play_downloadedlevel.
			Debug.Log("El archivo que quiere descargar ya existe en local");
			ui_downloading_text.text = LoadLanguage.gettext("ARCHIVO YA DESCARGADO ANTERIORMENTE");
			ui_downloading_text.Commit();
			isdownloading = false;
			
			play_downloadedlevel();
			
			yield break;
		}
		
		// The ten-second timeout covers only the network fetch. Each completion path below cancels
		// it, directly or through CodigoNoExiste or Nointernet.
		Invoke ("TimeOutDownload", 10f);
		// Fetch the scene bytes from the server
		string urlString =DeadHunter.ZHunterEditorURL + "levels/" + filename + ".txt";
		Debug.Log ("Downloading Web Map: " + urlString);
		
		
		w = new WWW(urlString);
		yield return w;
	
		// A failed request is sorted by network reachability. A reachable network reports the code
		// as unknown; an unreachable one reports no connection.
		if (null != w.error) 
		{
			
			// If there is a problem downloading the file after the scene has already been fully loaded/cached, we should log the result and still allow the player to continue locally.
			if(Application.internetReachability != NetworkReachability.NotReachable )
			{
				Debug.Log("Error attempting to load scene server txt: " + w.error);
				
				CodigoNoExiste();
			}
			else
			{
				Nointernet();
			}
		}
		else 
		{

			// The file is written before play_downloadedlevel, which looks the mission up by
			// codename; press_download passed that same value in as filename.
			File.WriteAllBytes (localpath, w.bytes);
			Debug.Log ("Downloaded Succesfully: " + localpath);
			isdownloading = false;

			CancelInvoke("TimeOutDownload");

			play_downloadedlevel();

			int mapcreados = PlayerPrefs.GetInt ("mapdescargados", 0);
			PlayerPrefs.SetInt ("mapdescargados", mapcreados + 1);
			

			Metricas.flurry_logDownloadLevelEditor (filename);

			if (DeadHunter.sendGA) {
				GA_Design.NewEvent ("DownloadLevelEditor");
			}
		}
		
	}

	private static bool IsInsideFolder(string folder, string path)
	{
		// Adding one separator to the root makes a sibling folder such as myLocalScenesX fail the
		// prefix test. The ordinal comparison matches the paths character by character.
		string root = Path.GetFullPath (folder).TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string full = Path.GetFullPath (path);
		return full.StartsWith (root, System.StringComparison.Ordinal);
	}

	public void linktoGenera()
	{
	}

	private void getRandomCode()
	{

		btn_download.SetActive (true);
		ui_downloading_text.gameObject.SetActive (false);
		//cargamos topbest para escoger uno de ahi
		Load_TOPFILE_content ();

		//recogemos uno de las topfiles y descargamos el mapa genial
		bool codigoencontrado = false;
		int bucle = 0;
		// Makes at most 30 random draws, then returns with no code. A draw counts only when the
		// list holds more than one code, the code is four characters long and it is not already
		// among the request's local missions.
		while (codigoencontrado == false) {
			bucle++;
			if(bucle > 30)
			{
				Debug.Log("has BUSCADO DEMASIADO!");
				return;
			}
			if (toprandomcodes.Count > 1) {
				int rnd = UnityEngine.Random.Range (0, toprandomcodes.Count);
				string try_code = toprandomcodes [rnd];
				Debug.Log ("radn code:" + try_code);
				if (try_code.Length == 4 && myservermaps) {
					bool isintop20 = false;
					foreach (ServerMaps.mapainfo mapa in myservermaps.local_mapainfos) {
						if (mapa.path == try_code && !isintop20)
							isintop20 = true;
					}
					if (!isintop20) {
						codigoencontrado = true;

						// The chosen code is written to each text holder of the input, and
						// update_codename then shows the download button again.
						codename = try_code;
						textinput.inputLabel.text = try_code;
						textinput.Text = try_code;
						inputtextmesh.text = try_code;
						update_codename ();
						update_codename ();
					}
				}
			}		
		}
	}

	public void checkLocalPath()
	{
		// Mobile builds use the writable persistent data folder and Windows builds the data
		// folder. Other platforms use the Resources folder inside the data path.
		if(Application.platform == RuntimePlatform.Android  || Application.platform == RuntimePlatform.IPhonePlayer )
		{

			filepath = Application.persistentDataPath + "/";

		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			filepath = Application.dataPath + "/";
		}
		else
		{
			filepath = Application.dataPath + "/" + "Resources/";
		}
	}

	public IEnumerator DownloadTopLevelsFirst()
	{
		string nombreFicheroLocal = "topbest";
		checkLocalPath ();
		string pathlocal = filepath + "" + nombreFicheroLocal + ".txt";
		Debug.Log ("DownloadTopLevels topbest:" + pathlocal);

		// The fetch runs as a separate coroutine, so the check below sees only a copy saved by an
		// earlier run.
		StartCoroutine (DownloadTopLevels());

		if (File.Exists (pathlocal)) {
			Debug.Log ("El archivo topbest que quiere descargar ya existe en local");
			existerandomlist = true;
		}


		yield break;
	}

	public IEnumerator DownloadTopLevels()
	{


		string nombreFicheroLocal = "topbest";

		checkLocalPath ();



		string localpath = filepath + "" + nombreFicheroLocal + ".txt";
		Debug.Log ("DownloadTopLevels topbest:" + localpath);
		
		// Fetch the scene bytes from the server
		string urlString = DeadHunter.ZHunterEditorURL + "levels/" + nombreFicheroLocal + ".txt";
		Debug.Log ("Downloading Top Levels: " + urlString);
		
		
		// Its own request, apart from the field w that DownloadLevel and its timeout use, since both
		// can run at once.
		WWW w = new WWW(urlString);
		yield return w;
		
		// An unreachable network leaves existerandomlist unchanged; a reachable one that returns
		// an error clears it.
		if (null != w.error) 
		{
			
			// If there is a problem downloading the file after the scene has already been fully loaded/cached, we should log the result and still allow the player to continue locally.
			if(Application.internetReachability != NetworkReachability.NotReachable )
			{
				Debug.Log("Error attempting to load topbest server txt: " + w.error);
				
				existerandomlist = false;
			}
		}
		else 
		{
			File.WriteAllBytes (localpath, w.bytes);
			Debug.Log ("Downloaded Succesfully topbest: " + localpath);
			existerandomlist = true;
			
		}
		
	}

	void Load_TOPFILE_content()
	{
		string nombreFicheroLocal = "topbest";
		
		Debug.Log ("LOAD topbest content"); 
		checkLocalPath ();



		string localpath = filepath + "" + nombreFicheroLocal + ".txt";


		// Without a saved file, the previous code list is kept.
		if (!File.Exists (localpath)) {
			return;
		}
		
		StreamReader reader = new StreamReader (localpath);
		
		int linea = 0;
		
		
		// Each call rebuilds the list from scratch, taking the first semicolon-separated column of
		// each line as a code.
		toprandomcodes = new List<string> ();
		
		using (StreamReader sr = new StreamReader(localpath)) {
			int count = 0;
			string line;
			while ((line = sr.ReadLine()) != null) 
			{
				count++;
				string[] col = line.Split( ";"[0]);
				toprandomcodes.Add(col[0]);
				Debug.Log("code añadido:" + col[0]);

				
				/*
				col[0] = code 
				col[1] = name
				col[2] = map
				col[3] = dificult
				col[4] = score
				*/
			}
		}

		reader.Close ();
		Debug.Log ("hay " + toprandomcodes.Count + " random missions in the top file");
	}

	//SUBIR TOP SCORES
	public IEnumerator UploadLevelTop()
	{
		string filename = "topbest";
		checkLocalPath ();

		// Reads a separate topbest_upload.txt from the same folder and posts it as topbest.txt
		// under the form field "file".
		string localpath = filepath + "" + filename + "_upload.txt";

		Debug.Log ("local upload topbest:" + localpath);

		StreamReader reader = new StreamReader (localpath);
		byte[] data = System.Text.Encoding.UTF8.GetBytes (reader.ReadToEnd ());
		reader.Close ();
		bool dobyte = false;


		//ENVIAMOS EL FICHERO
		WWWForm form = new WWWForm();
		print("form created ");
		form.AddField("action", "level upload");
		form.AddField("MAX_FILE_SIZE", "5000000");
		form.AddField("file", "file");
		form.AddField("overwrite", "yes");
		form.AddBinaryData("file", data,filename + ".txt", "text/txt");
		print("binary data added ");
		WWW www = new WWW(DeadHunter.ZHunterEditorURL +"uploader_simple.php", form);
		print(www.url);
		print("www created");
		yield return www;

		Debug.Log ("Resultado subir top best:" + www.text);
		if(www.error != null) 
		{
			print("error");
			print(www.error);
		}else{

			// After the yield the request is done, so this branch runs whenever no error was
			// returned.
			if(www.uploadProgress == 1.0f || www.isDone)
			{
				print("Subido el top best");
			}

		}
		
	}
}
