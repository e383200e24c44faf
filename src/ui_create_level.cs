/*
 * Drives the level-editor window where the player names a mission, picks a map and difficulty,
 * toggles a helicopter flag and creates an empty local mission. Start localises the input
 * placeholder, locks maps whose region is not unlocked and syncs the difficulty label. The button
 * handlers change the shared selection fields, and update_mode turns the chosen mode into a label
 * and a power value. create_level builds a mission code from a persisted counter and the device
 * identifier, stores the mission through ServerMaps and notifies the scene's ServerMapsRequest
 * when one exists.
 */
using System;
using UnityEngine;
using GameAnalyticsSDK;

public class ui_create_level : MonoBehaviour 
{
	public ServerMapsRequest servermapsrequest;
	/// <summary>
	/// Difficulty step from 1 to 4; mode_up and mode_down clamp to this range, and update_mode maps
	/// it to a label and a power value.
	/// </summary>
	public int mode_ID_selected = 1;
	public string levelname;
	/// <summary>
	/// Index of the chosen map in the toggle group, -1 until update_map runs; create_level stores
	/// it one-based.
	/// </summary>
	public int map_ID_selected = -1;
	public int helicopter = 0;
	/// <summary>
	/// Power passed to the new mission, equal to mode_ID_selected times 50 once update_mode has
	/// run.
	/// </summary>
	public int dificultadfinal = 50;
	public GameObject btn_helicopter_si;
	public GameObject btn_helicopter_no;
	public tk2dUITextInput textinput;
	public tk2dUIToggleButtonGroup map_toggle;
	public tk2dTextMesh mode_text;

	public Collider[] colliders_button_maps;
	public GameObject[] candados;

	public tk2dSlicedSprite bnt_create_sprite;

	bool hidetutorial = false;
	public GameObject showtut_on;
	public GameObject showtut_off;

	
	// Use this for initialization
	void Start () 
	{

		textinput.emptyDisplayLabel.text = LoadLanguage.gettext("Type Here") + "...";
		textinput.emptyDisplayText = LoadLanguage.gettext("Type Here") + "...";
		textinput.emptyDisplayLabel.Commit ();

		check_maps_candados ();

		DeadHunter.is_ui_window_opened = true;
		servermapsrequest = (ServerMapsRequest)FindObjectOfType (typeof(ServerMapsRequest));
		check_can_create ();
		update_mode ();

		// A stored 1 means the player chose to hide the editor tutorial; any other value shows it.
		hidetutorial = PlayerPrefs.GetInt ("hidetutEditor", 0) == 1 ? true : false;
		check_show_tutorial ();
	}

	void Update()
	{

	}

	void update_show_tutorial()
	{
		// Flips the preference and saves it at once, so the choice survives the window being
		// destroyed.
		if (hidetutorial) 
		{
			hidetutorial = false;
			PlayerPrefs.SetInt ("hidetutEditor", 0);
		} 
		else 
		{
			hidetutorial = true;
			PlayerPrefs.SetInt ("hidetutEditor", 1);
		}
		
		check_show_tutorial ();
	}

	void check_show_tutorial()
	{
		if (hidetutorial)
		{
			showtut_on.SetActive (false);
			showtut_off.SetActive (true);
		} 
		else 
		{
			showtut_on.SetActive (true);
			showtut_off.SetActive (false);
			
		}
	}

	void change_helicopter()
	{
		if (helicopter == 0) 
		{
			helicopter = 1;
			btn_helicopter_si.SetActive(true);
			btn_helicopter_no.SetActive(false);
		} 
		else 
		{
			helicopter = 0;
			btn_helicopter_si.SetActive(false);
			btn_helicopter_no.SetActive(true);
		}
	}

	void mode_up()
    {
        mode_ID_selected = Mathf.Min(4, mode_ID_selected + 1);
		update_mode ();

    }


    void mode_down()
    {
		mode_ID_selected = Mathf.Max(1, mode_ID_selected -1);
		update_mode ();
    }

	void update_mode()
	{

		// Example: mode 1 gives 50, mode 3 gives 150 and mode 4 gives 200.
		dificultadfinal = mode_ID_selected * 50;
		
		switch(mode_ID_selected)
		{
		case 1: mode_text.text = LoadLanguage.gettext ("EASY");break;
		case 2: mode_text.text = LoadLanguage.gettext ("MEDIUM");break;
		case 3: mode_text.text = LoadLanguage.gettext ("HARD");break;
		case 4: mode_text.text = LoadLanguage.gettext ("EXTREME");break;
		default: break;
		}
		mode_text.Commit ();
		Debug.Log("DIFICULTAD (POWER): " + dificultadfinal);
		check_can_create ();
	}

	void update_map()
	{
		map_ID_selected = map_toggle.SelectedIndex;
		check_can_create ();

		// Choosing a map also presets the difficulty. Index 0 gives mode 1 and index 2 gives mode
		// 3. Index 5 is clamped to mode 4, and a -1 index is clamped to mode 1.
		mode_ID_selected = Mathf.Max(1, Mathf.Min(4, (map_ID_selected + 1)) );
		update_mode ();
	}

	void update_levelname()
	{
		Debug.Log ("textinput:" + textinput.inputLabel.text);
		levelname = textinput.inputLabel.text;

		check_can_create ();
	}

	void check_can_create()
	{
		if (mode_ID_selected > -1 && map_ID_selected > -1 && levelname != string.Empty) 
		{
			bnt_create_sprite.color = new Color(1f,1f,1f,1f);
			bnt_create_sprite.gameObject.collider.enabled = true;
		} else {
			bnt_create_sprite.color = new Color(1f,1f,1f,1f);
			bnt_create_sprite.gameObject.collider.enabled = true;
		}
	}

	void check_maps_candados()
	{

		//comprobamos si tiene el editor plus
		string editorplus = PlayerPrefs.GetString ("editorplus", "A");

		// Region i+1 controls map button i. Regions beyond the collider array are skipped, and
		// candados is indexed in step with the colliders.
		for(int i=0;i< DeadHunter.numero_regiones;i++)
		{
			int isregionUnlocked = SaveLoadData.loadInt ("region_unlocked_" + (i + 1));

			// A stored editorplus value of "Z" opens every map button whatever the region
			// progress.
			if (isregionUnlocked == 1 || editorplus == "Z") { //TODAS LAS REGIONES ESTÁN DESBLOQUEADAS
				if (i < colliders_button_maps.Length) {
					colliders_button_maps [i].enabled = true;
					candados [i].SetActive (false);
				}
			} else {
				if (i < colliders_button_maps.Length) {
					colliders_button_maps[i].enabled = false;
					candados[i].SetActive(true);
				}
			}
		}

		// The first map stays selectable whatever the saved region state.
		colliders_button_maps[0].enabled = true;
		candados[0].SetActive(false);

	}

	void create_level()
	{

		//no tiene nombre, se lo generamos automatico
		levelname = textinput.inputLabel.text;
		if (levelname == string.Empty) {
			levelname = LoadLanguage.gettext("MY MISSION");
		}



		// Maps are one-based in the stored mission, so index 0 becomes map 1.
		int numbermap = map_ID_selected+1;
		
		string DeviceUniqueID = SystemInfo.deviceUniqueIdentifier;

		// Keeps at most the first five characters of the device identifier as the code suffix.
		if (DeviceUniqueID.Length > 5) 
		{
			DeviceUniqueID = DeviceUniqueID.Substring (0, 5);
		}

		// The counter is incremented and saved before the mission is created, so each call gets a
		// new prefix, even across sessions.
		int localcountermap = PlayerPrefs.GetInt ("localcountermap", 0);
		localcountermap += 1;
		PlayerPrefs.SetInt ("localcountermap", localcountermap);



		string strnumero = localcountermap + "";
		// Pads the counter to three digits: 7 becomes "007" and 42 becomes "042". A value of 1000
		// or more keeps all its digits.
		if (localcountermap < 10) {
			strnumero = "00" + localcountermap;
		} else if (localcountermap < 100) {
			strnumero = "0" + localcountermap;
		}



		// Example: counter 7 and identifier prefix "ab12c" give the code "007ab12c".
		string newcode =  strnumero + "" + DeviceUniqueID;

		Debug.Log("create local mission. name:" + levelname + "    map:" + numbermap + "   difficult:" + dificultadfinal);

		//CREAMOS
		ServerMaps.create_empty_local_mision (newcode, DeviceUniqueID, levelname, numbermap, dificultadfinal, helicopter);

		int mapcreados = PlayerPrefs.GetInt ("mapcreados", 0);
		PlayerPrefs.SetInt ("mapcreados", mapcreados + 1);

		//recargamos el servidor
		Metricas.flurry_logCreateLevelEditor (numbermap, helicopter);

		if (DeadHunter.sendGA) {
			string level = "" + numbermap;
			GA_Design.NewEvent ("CreateLevelEditor:" + numbermap);
		}

		// The request object is looked up in Start and may be absent from this scene.
		if (servermapsrequest != null) {
			servermapsrequest.create_new_local_mission();
		}
	}

	void share_level()
	{
	}

	void close_ui()
	{
		// Clears the shared window-open flag before the window destroys itself.
		DeadHunter.is_ui_window_opened = false;
		Destroy (this.gameObject);
	}


}
