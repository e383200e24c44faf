/*
 * Runs the main menu scene. Awake loads saved statistics and the language, keeps the avatar's root
 * across scene loads and finds the AllocateObjects pool. Start then sets global DeadHunter flags,
 * grants gifts, builds the two weapon models and runs the extreme, tutorial, zombie, reward, offer
 * and review steps in a fixed order. create_weapons reuses weapon models from the pool or
 * instantiates them from Resources, and show_firstweapon / show_secondweapon switch between them
 * through WeaponsManager.id_arma_selected and refresh the stat labels. Scene-change methods load
 * other scenes, and OnDestroy hands the weapons to the pool's transform and destroys the avatar
 * root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MenuControl : MonoBehaviour
{
	public const float FIXED_WEAPONS_SCALE = 50.0f;

	public MainMenuAvatar avatar;
	
	/// <summary>
	/// Cached from avatar.Anim in Awake and left null when there is no avatar, in which case the
	/// show_* methods skip playing weapon animations.
	/// </summary>
	private Animator avatarAnimator;

	public GameObject arma_primaria;
	public GameObject arma_secundaria;

	public Transform arma_pos_ref;
	public Transform arma_pos_ref_Left;
	public Transform arma_pos_ref_Right;


	public iTween.EaseType default_ease;
	
	public tk2dTextMesh ui_weapon_name;
	public tk2dTextMesh ui_power_value;
	public tk2dTextMesh ui_maxzoom_value;
	public tk2dTextMesh ui_stability_value;
	public tk2dTextMesh ui_capacity_value;
	public tk2dTextMesh ui_infrared_value;
	
	public GameObject btn_firstweapon;
	public GameObject btn_secondweapon;

	public moneycontrol moneycontroller;

	public GameObject musicmenu_prefab;

	public GameObject ui_options;


	public changeTextconditional texto_change;

	[SerializeField] private NewsUI UINews;

	public Transform calabaza;

	public GameObject PrimaryWeapon { get { return arma_primaria; } }
	public GameObject SecondaryWeapon { get { return arma_secundaria; } }

	/// <summary>
	/// Pool found in Awake and possibly null. When it is null, create_weapons instantiates every
	/// weapon fresh and marks none of them as Pooled.
	/// </summary>
	private AllocateObjects myalloc;
	
	private PopUpManager popUps = new PopUpManager();
	private Gifts gifts = new Gifts();
	private Rewards rewards = new Rewards();
	private OffersController offers = new OffersController();
	
	void Awake() {
		if (!Metricas.estadisticas_fileloaded) {
			Metricas.estadisticas_load_from_file();
		}
		
		LoadLanguage.check_language();
		
		if (avatar)
		{
			avatarAnimator = avatar.Anim;
			// DontDestroyOnLoad is applied to the avatar's parent when it has one, otherwise to
			// the avatar itself. OnDestroy uses the same choice when it destroys the root, so the
			// two calls stay paired.
			DontDestroyOnLoad ( (avatar.transform.parent != null) ? avatar.transform.parent.gameObject : avatar.gameObject );
		}

		myalloc = GameObject.FindObjectOfType<AllocateObjects>();
	}


	public void create_weapons() {
		Debug.Log ("+++ MenuController.create_weapons");

		// The weapon tables load lazily, and saved ids are read only then, with defaults primary
		// 0, secondary 1 and selected 0. A selection of -1 forces a reload even when the weapons
		// are already loaded.
		if (!WeaponsManager.weapons_loaded || WeaponsManager.id_arma_selected == -1) {
			WeaponsManager.Load_armas();
			WeaponsManager.id_arma_selected = SaveLoadData.loadInt("id_arma_selected",0);
			WeaponsManager.id_arma_primaria = SaveLoadData.loadInt("id_arma_primaria",0);
			WeaponsManager.id_arma_secundaria = SaveLoadData.loadInt("id_arma_secundaria",1);
		}


		//destrye previous weapons
		if (arma_primaria) { arma_primaria.SetActive(false); }
		if (arma_secundaria) {  arma_secundaria.SetActive(false); }

		// The same "Prefabs/<name>_menu" string is both the Resources path and the pool key. For a
		// prefab name "X" it is "Prefabs/X_menu".
		string arma_primaria_prefab = "Prefabs/" + WeaponsManager.arma_prefab_name[WeaponsManager.id_arma_primaria] + "_menu";
		bool weap_allocated = false;
		
		if (myalloc) {
			// If the pool holds this key, that object is reused and reset to the origin of
			// arma_pos_ref with unit scale.
			if (myalloc.allocate_weapons_name.Contains(arma_primaria_prefab))
			{
				int index = myalloc.allocate_weapons_name.IndexOf(arma_primaria_prefab);
				arma_primaria = myalloc.allocate_weapons[index];
				
				if (arma_primaria)
				{
					arma_primaria.transform.parent = arma_pos_ref;
					arma_primaria.transform.localPosition = Vector3.zero;
					arma_primaria.transform.localRotation = Quaternion.identity;
					arma_primaria.transform.localScale = Vector3.one;
					
					WeaponPrefabData wp = arma_primaria.GetComponent<WeaponPrefabData>();
					if (wp)
					{
						wp.SynchWithAvatar();
					}
					
					arma_primaria.SetActive (true);
					weap_allocated = true;
				}
				else
				{
					// The pool entry points to a destroyed object, so both parallel lists drop it
					// at the same index to stay aligned. The code then falls through to
					// instantiating a new model.
					myalloc.allocate_weapons_name.RemoveAt(index);
					myalloc.allocate_weapons.RemoveAt(index);
				}
			}
		}

		if (!weap_allocated) {
			// The previous model moves back under the pool's transform before the field is
			// overwritten, so it does not stay parented to arma_pos_ref.
			if (arma_primaria && myalloc) { arma_primaria.transform.SetParent(myalloc.transform); }

			arma_primaria = Instantiate (Resources.Load(arma_primaria_prefab)) as GameObject;
			arma_primaria.name = arma_primaria_prefab;
			WeaponPrefabData wp = arma_primaria.GetComponent<WeaponPrefabData>();
			if (myalloc) {
				// A new instance is registered in the pool under its path, so the next visit to
				// the menu finds it through the lookup above.
				myalloc.addobject (arma_primaria, arma_primaria_prefab);
				if (wp) { wp.Pooled = true; }
			}
			arma_primaria.transform.parent = arma_pos_ref;
			arma_primaria.transform.localPosition = Vector3.zero;
			arma_primaria.transform.localRotation = Quaternion.identity;
			arma_primaria.transform.localScale = Vector3.one;
			if(wp)
			{
				wp.SynchWithAvatar();
			}
		}
		


		// This repeats the primary-weapon steps for the secondary weapon. If both ids are equal,
		// the pool lookup returns the same object, and both fields reference it.
		string arma_secundaria_prefab = "Prefabs/" + WeaponsManager.arma_prefab_name[WeaponsManager.id_arma_secundaria] + "_menu";
		weap_allocated = false;

		if (myalloc) {
			if (myalloc.allocate_weapons_name.Contains(arma_secundaria_prefab))
			{
				int index = myalloc.allocate_weapons_name.IndexOf(arma_secundaria_prefab);
				arma_secundaria = myalloc.allocate_weapons[index];
				if (arma_secundaria)
				{
					arma_secundaria.transform.parent = arma_pos_ref;
					arma_secundaria.transform.localPosition = Vector3.zero;
					arma_secundaria.transform.localRotation = Quaternion.identity;
					arma_secundaria.transform.localScale = Vector3.one;
					
					WeaponPrefabData wp = arma_secundaria.GetComponent<WeaponPrefabData>();
					if (wp)
					{
						wp.SynchWithAvatar();
					}
					
					arma_secundaria.SetActive (true);
					weap_allocated = true;
				}
				else
				{
					myalloc.allocate_weapons_name.RemoveAt(index);
					myalloc.allocate_weapons.RemoveAt(index);
				}
			}
		}

		if (!weap_allocated) {
			if (arma_secundaria && myalloc) { arma_secundaria.transform.SetParent(myalloc.transform); }

			arma_secundaria = Instantiate (Resources.Load(arma_secundaria_prefab)) as GameObject;
			arma_secundaria.name = arma_secundaria_prefab;
			WeaponPrefabData wp = arma_secundaria.GetComponent<WeaponPrefabData>();
			if (myalloc) {
				myalloc.addobject (arma_secundaria, arma_secundaria_prefab);
				if (wp) { wp.Pooled = true; }
			}
			arma_secundaria.transform.parent = arma_pos_ref;
			arma_secundaria.transform.localPosition = Vector3.zero;
			arma_secundaria.transform.localRotation = Quaternion.identity;
			arma_secundaria.transform.localScale = Vector3.one;
			if(wp)
			{
				wp.SynchWithAvatar();
			}
		}
		
		// Selection is reset to the primary weapon, so the secondary is shown only when both ids
		// are equal. show_secondweapon deactivates arma_primaria before activating
		// arma_secundaria, so a shared object ends up visible.
		WeaponsManager.id_arma_selected = WeaponsManager.id_arma_primaria;
		if (WeaponsManager.id_arma_secundaria == WeaponsManager.id_arma_selected) {
			show_secondweapon();
		}
		else {
			show_firstweapon();
		}

		updateWeaponTexts ();

		// Attaches the calabaza transform to the primary weapon with a fixed local offset, scale
		// and rotation, so it moves with that model.
		if (calabaza) {
			calabaza.parent = arma_primaria.transform;
			calabaza.localPosition = new Vector3(0.643f, 0.113f, 0.022f);
			calabaza.localScale = new Vector3(3,3,3);
			calabaza.localEulerAngles = new Vector3(270,108,0);
		}

		DeadHunter.press_android_button = false;

	}
	
	// Use this for initialization
	void Start () {
		
		//asete como ultima escena el main screen
		DeadHunter.ultima_pantalla_visitada = "Main Screen";
		DeadHunter.MODE_TRAILER = false;
		DeadHunter.is_ui_window_opened = false;
		
		//load music
		GameObject musicmenu;
		// The "MusicMenu" object is looked up by name before creating one. Only the first menu
		// visit creates it, and DontDestroyOnLoad keeps that single object across later scenes.
		if( GameObject.Find("MusicMenu") == null ) {
			musicmenu = Instantiate(musicmenu_prefab) as GameObject;
			musicmenu.name = "MusicMenu";
			DontDestroyOnLoad(musicmenu);
		}
		
		//load config settings 
		loadConfigParameters();
		// open_options toggles the panel, so this opens it only while ui_options starts inactive.
		// Opening the panel clears open_ui_options.
		if( DeadHunter.open_ui_options ) {
			open_options();
		}
		
		if( PlayerPrefs.HasKey("ExplorerAvailable1") ) {
			Invoke("crear_explorer",0.1f);
		}


		//unclocked some weapons depends of preview unlocked missions
		gifts.UnlockUPM5ForFree();
		gifts.UnlockM16WelcomeGift(); 
		gifts.UnlockFireStorm();




		create_weapons();

		// setupExtremeMode must run before the extreme-v2 check further down, because it sets
		// DeadHunter.MODE_EXTREMEv2 from saved data.
		setupExtremeMode ();
		setupTutorialMode ();
		setupZombieEvent ();
		
		ConvertTime.CalculateisNextDay(); 
		
		rewards.DoExplorerRewardLogic();
		rewards.DoDailyRewardLogic(gifts.GiftOpened);
		rewards.DoAppoxeeRewardLogic();
		
		offers.DoOffersLogic();
		
		// The review prompt is considered only when neither a reward nor an offer was shown this visit.
		bool toDelay = !rewards.RewardShown && !offers.OfferShown;
		
		if (PlayerPrefs.HasKey ("nRev")) {
			if (toDelay && !PlayerPrefs.HasKey("ispressReview") && PlayerPrefs.HasKey ("nRev")) {
				// The review prefab appears only when ShowReviewPopup(36, 24) returns true, no
				// reward or offer was shown, "nRev" exists and "ispressReview" does not.
				bool kindle = ConvertTime.ShowReviewPopup(36, 24);
				
				if (kindle) {
					GameObject reviewgame_prefab = Instantiate(Resources.Load("Prefabs/ui_reviewgame")) as GameObject;
					
					if (DeadHunter.ALLOW_LOGGER)
						ScreenCapture.logger_add_line ("SE ABRE PREGUNTA REVISAR JUEGO");
				}
			}
		}

		// we are going to allow in app promotion for extremev2 for users who a last week before version 2.0.0
		if ( DeadHunter.MODE_EXTREMEv2 && !PlayerPrefs.HasKey("nIAP") && SaveLoadData.loadInt("weapon_26_unlocked") == 0 ) {
			SaveLoadData.saveInt("weapon_26_unlocked",1, false);
		}

		// Writes to disk every PlayerPrefs change made during Start, including the zombie-event
		// timestamp.
		PlayerPrefs.Save();
		
		if (DeadHunter.ALLOW_LOGGER) {
			if ( PlayerPrefs.HasKey("nIAP") ) {
				ScreenCapture.logger_add_line ("MENU PRINCIPAL1 ORO:" + SaveLoadData.loadInt ("gold", 0).ToString () + " MONEY:" + SaveLoadData.loadInt ("money", 0).ToString ());
			}
			else {
				ScreenCapture.logger_add_line ("MENU PRINCIPAL0 ORO:" + SaveLoadData.loadInt ("gold", 0).ToString () + " MONEY:" + SaveLoadData.loadInt ("money", 0).ToString ());
			}

			int logg_activo = PlayerPrefs.GetInt ("activoToSend", 0);
			int logger_counterdown = PlayerPrefs.GetInt ("counterdownToSend", 30);

			// Upload starts only when logging is active (1) and the countdown has reached zero or
			// below. The countdown defaults to 30, so no upload happens while its key is missing.
			if (logg_activo == 1 && logger_counterdown <= 0) {
				Debug.LogWarning ("LOGGER UPLOAD 1");
				IEnumerator nn = ScreenCapture.UploadLogger ();
				StartCoroutine (nn); 

			}
		}        
	}
	
	
	void loadConfigParameters () {
		Debug.Log ("+++ MenuController.loadConfigParameters");
		// Each setting falls back to a default when its key is absent. The axis setting keeps the
		// current DeadHunter.ejes value in that case.
		DeadHunter.ejes = PlayerPrefs.GetInt ("axis", DeadHunter.ejes);
		DeadHunter.music_volumen = PlayerPrefs.GetFloat("music",0.15f);
		DeadHunter.effects_volumen = PlayerPrefs.GetFloat("soundfx",1);
        // Notifications count as allowed unless the stored value is 0 or negative, and the default
        // is 1.
        DeadHunter.ALLOW_NOTIFICATIONS = PlayerPrefs.GetInt ("allow_notifications", 1) <= 0 ? false : true;
	}
	
	void setupZombieEvent() {
		// The flag is written just before it is read, so the branch below runs on every call.
		PlayerPrefs.SetInt ("eventoBeZombie", 1);
		
		int eventoBeZombieOld = PlayerPrefs.GetInt ("eventoBeZombie", 0);
		
		if (eventoBeZombieOld == 1) {
			int lastMission = SaveLoadData.loadInt ("last_diary_day_unblocked_1", 0);
			
			// The zombie-event timestamp is stored only once the saved diary-day value is 5 or
			// more, and only if none exists yet. It is the Unix seconds of the current time minus
			// four minutes.
			if (lastMission >= 5) {
				//aqui se activa la fecha ya que es la primera vez que se entra al evento zombie
				//hay 2 tipos de variables una de PlayerPref y otras archivo save por el momento todas quedan como lastevenBeZombie
				//que usara la fecha de PlayerPref
				if (!PlayerPrefs.HasKey("lasteventoBeZombie")) {
					int timeunix_now = (int)ConvertTime.convert_seconds (DateTime.Now.AddMinutes (-4));
					
					PlayerPrefs.SetInt ("lasteventoBeZombie", timeunix_now);
				}
			}
		}
	}

	void setupTutorialMode() {
		// Joins the three saved ints as text with no separator. Map 1, type 1, number 2 gives
		// "112", which selects tutorial mode 1. Values with more than one digit make strings such
		// as "1112", which match no case, leaving mode 0.
		string lastMissionUnblocked = SaveLoadData.loadInt("last_map_unblocked", 1) 
			+ "" + SaveLoadData.loadInt("last_type_mission_unblocked", 1) 
				+ "" + SaveLoadData.loadInt("last_mission_number_unblocked", 1);
		
		
		string lastMissionPlayed = LoadMission.last_map_played + "" + LoadMission.last_type_mission_played + "" + LoadMission.last_number_mission_played; 
		
		Debug.Log ("last played:" + lastMissionUnblocked);
		
		//Se desbloqueada nueva mision
		int tutorialmode = 0;
		
		switch (lastMissionUnblocked) {
		case "112": tutorialmode = 1; break;
		case "113": tutorialmode = 2; break;
		case "114": tutorialmode = 2; break;
		case "115": tutorialmode = 2; break;
		case "116": tutorialmode = 2; break;
		case "141": tutorialmode = 2; break;
		case "142": tutorialmode = 2; break;
		case "118": 
			// For "118", mode 3 applies when the selected weapon has no capacity, power or
			// stability upgrades, and mode 4 applies otherwise.
			if (WeaponsManager.selected_status_upgrade_capacity == 0 && WeaponsManager.selected_status_upgrade_power == 0 && WeaponsManager.selected_status_upgrade_stability == 0) {
				tutorialmode = 3;
			}
			else {
				tutorialmode = 4;
			}
			break; 
		}

		int last_diary_day_unblocked_1 = SaveLoadData.loadInt("last_diary_day_unblocked_1", 0);
		int felicitacion = SaveLoadData.loadInt("region_unlocked_2", 0);

		// Any tutorial mode is cancelled once the diary day passes 9 or region 2 is flagged as
		// unlocked.
		if (last_diary_day_unblocked_1 > 9 || felicitacion == 1) {
			tutorialmode = 0;
		}

		/// APPOXEE CUSTOM FIELD   
		{		
		Debug.Log("APPOXEE SetCustomField Call lastmissionplayed POSTCODIGO");
		}
		
		// Mode 0 creates nothing. Any other mode instantiates the tutorial prefab and passes it
		// the mode.
		if (tutorialmode != 0) {
			GameObject mtut = Instantiate (Resources.Load("Prefabs/MODE_TUTORIAL")) as GameObject;
			mtut.name = "MODE_TUTORIAL";
			ModeTutorial mt = mtut.GetComponent<ModeTutorial>();
			if( mt ) {
				mt.ActivarTutorialMenu(tutorialmode);
			}
		}
	}
	
	void setupExtremeMode () {
		Debug.Log ("+++ MenuController.gsetupExMode");
		// The show flag is cleared as the unlock box is created, so the box appears once per
		// setting of that flag.
		if(DeadHunter.show_MODE_EXTREME) {
			DeadHunter.show_MODE_EXTREME = false;
			GameObject box_unlock = Instantiate(Resources.Load("Prefabs/ui_box_unlockEXTREME")) as GameObject;
		}
		
		// A saved mode_extreme of 0 turns both flags off, 1 turns on extreme only, and 2 or more
		// turns on extreme and extreme v2.
		int mode_extreme = SaveLoadData.loadInt ("mode_extreme", 0);
		
		DeadHunter.MODE_EXTREME = mode_extreme>0?true:false;
		DeadHunter.MODE_EXTREMEv2 = mode_extreme>1?true:false;
		
		if( DeadHunter.MODE_EXTREME ) {
			GameObject mode_extreme_prefab = Instantiate(Resources.Load("Prefabs/modeextreme")) as GameObject;
			
			LoadMission.activar_mapa4_updates (); 

		}
	}
	
	void crear_explorer () {
		Debug.Log ("+++ MenuController.create_explorer");
		GameObject explorer_obj = Instantiate(Resources.Load("Prefabs/ui_explorer")) as GameObject;
		explorer_obj.name = "ui_explorer";
	}
	
	void restore_press_android_button () {	
		DeadHunter.press_android_button = false;
	}
	
	void OnSwipe(SwipeGesture gesture)
	{		
		// Swipes are ignored while a UI window is open; open_options sets and clears this flag.
		if (DeadHunter.is_ui_window_opened) { return; }

		// The swipe start is converted from screen to world space for the news-content hit test.
		// Swipes inside the news area page the news, right for previous and left for next.
		if ( UINews.IsInsideContent( Camera.main.ScreenToWorldPoint(gesture.StartPosition) ) ) {			
			if(gesture.Direction == FingerGestures.SwipeDirection.Right) {
				UINews.MovePrevious();
			} else if(gesture.Direction == FingerGestures.SwipeDirection.Left) {
				UINews.MoveNext();
			}
		} else {
			// Swipes outside the news area switch weapons only when no avatar is assigned.
			if (avatar) {
				return;
			}
		
			if(gesture.Direction == FingerGestures.SwipeDirection.Right) {
				show_firstweapon();
			} else if(gesture.Direction == FingerGestures.SwipeDirection.Left) {
				show_secondweapon();
			}	
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void show_secondweapon() {
		Debug.Log ("+++ MenuController.showSecondWeapon");


		// Hides the button for the weapon now shown and shows the one for the other weapon.
		// show_firstweapon mirrors this.
		btn_firstweapon.SetActive(true);
		btn_secondweapon.SetActive(false);
		
		WeaponsManager.id_arma_selected = WeaponsManager.id_arma_secundaria;
		WeaponPrefabData wp = arma_secundaria.GetComponent<WeaponPrefabData>();
		
		// Plays the weapon's own animation state when it has one, otherwise "idle_rifle_1".
		// Nothing plays if the weapon has no WeaponPrefabData or there is no animator.
		if (wp && avatarAnimator) {
			if (!string.IsNullOrEmpty(wp.AnimName)) {
				avatarAnimator.Play(wp.AnimName);
			}
			else {
				avatarAnimator.Play("idle_rifle_1");
			}
		}

		
		arma_primaria.SetActive(false);
		arma_secundaria.SetActive(true);
		
		updateWeaponTexts();
	}

	
	public void show_firstweapon() {
		Debug.Log ("+++ MenuController.show_firstweapon");


		btn_firstweapon.SetActive(false);
		btn_secondweapon.SetActive(true);
		
		WeaponsManager.id_arma_selected = WeaponsManager.id_arma_primaria;
		WeaponPrefabData wp = arma_primaria.GetComponent<WeaponPrefabData>();

		if (wp && avatarAnimator) {
			if (!string.IsNullOrEmpty(wp.AnimName)) {
				avatarAnimator.Play(wp.AnimName);
			}
			else {
				avatarAnimator.Play("idle_rifle_1");
			}
		}
		
		arma_secundaria.SetActive(false);
		arma_primaria.SetActive(true);
		
		updateWeaponTexts();
	}
	
	public void updateWeaponTexts() {
		
		// WeaponsManager's selected_actual_* values are refreshed for id_arma_selected first, so
		// callers must set the selection before calling this.
		WeaponsManager.update_parameters_selected ();
		texto_change.UpdateText ();
		
		ui_weapon_name.text = WeaponsManager.arma_name[WeaponsManager.id_arma_selected] + "";
		ui_weapon_name.Commit ();
		
		ui_power_value.text = WeaponsManager.selected_actual_power + "";
		ui_power_value.Commit ();
		
		// The zoom label is half the gap between the global maximum and the weapon's zoom. With a
		// maximum of 60 and zoom 20, it reads "20.0x".
		float c = (DeadHunter.zoom_max_value - WeaponsManager.selected_actual_zoom) * 0.5f;
		ui_maxzoom_value.text = c.ToString ("n1") + "x";
		ui_maxzoom_value.Commit ();
		
		// The stability label is the inverse percentage, rounded up before subtracting. Stability
		// 0.3 against a maximum of 1 gives ceil(30) = 30, which displays "70%".
		ui_stability_value.text = (100 - (int)(Mathf.Ceil (100 * (WeaponsManager.selected_actual_stability / DeadHunter.stability_max_value)))) + "%";
		ui_stability_value.Commit ();
		
		ui_capacity_value.text = WeaponsManager.selected_actual_capacity + "";
		ui_capacity_value.Commit ();

		ui_infrared_value.text = WeaponsManager.time_infrared_max[WeaponsManager.id_arma_selected] + "s";
		ui_infrared_value.Commit ();
	}
	
	
	void load_next_scene () {
		Debug.Log ("+++ MenuController.load_next_scene");
		DeadHunter.press_android_button = false;
		
		// The primary weapon becomes the selection, and all three ids are saved before "missions"
		// loads. create_weapons reads these ids on a later visit.
		WeaponsManager.id_arma_selected = WeaponsManager.id_arma_primaria;
		
		SaveLoadData.saveInt ("id_arma_selected",WeaponsManager.id_arma_selected, false);
		SaveLoadData.saveInt ("id_arma_primaria",WeaponsManager.id_arma_primaria, false);
		SaveLoadData.saveInt ("id_arma_secundaria",WeaponsManager.id_arma_secundaria, false);
		
		Application.LoadLevel("missions");
	}
	
	void load_mejora_scene () {
		Debug.Log ("+++ MenuController.load_mejora_scene");
		DeadHunter.press_android_button = false;
		
		Application.LoadLevel("improveweapon");
	}
	
	void load_shop_scene () {
		Debug.Log ("+++ MenuController.load_shop_scene");	
		DeadHunter.press_android_button = false;
		
		Application.LoadLevel("tienda");
	}

	//obtiene las balas del DeadHunterSpankys
	void go_shop_spankys () {
		Debug.Log ("+++ MenuController.go_spankys");	
		
		// Each go_shop_* method stores an item id in DeadHunter.shop_show_id_weapon before loading
		// "tienda", so the shop scene can read which item to show.
		DeadHunter.shop_show_id_weapon = 12;
		
		Application.LoadLevel("tienda");
	}

	//obtiene las balas del DeadHunterBullets
	void go_shop_bullets () {
		Debug.Log ("+++ MenuController.go_bullets");	
		
		DeadHunter.shop_show_id_weapon = 13;
		
		Application.LoadLevel("tienda");
	}

	//Obtiene celdas del DeadHunter Radar
	void go_shop_radarcells () {
		Debug.Log ("+++ MenuController.go_radarcells");	
		
		DeadHunter.shop_show_id_weapon = 16;
		
		Application.LoadLevel("tienda");
	}

	void go_shop_missiles () {
		Debug.Log ("+++ MenuController.go_missiles");	
		
		DeadHunter.shop_show_id_weapon = 14;
		
		Application.LoadLevel("tienda");
	}

	void go_packs () {
		Debug.Log ("+++ MenuController.go_pack");	
			
		// Reuses an existing "uiIAPurchases" object by name and creates one only when it is
		// absent, so repeated presses do not stack purchase windows.
		GameObject ia = GameObject.Find("uiIAPurchases");
		if( !ia ) {
			ia = Instantiate(Resources.Load("Prefabs/uiIAPurchases")) as GameObject;
			ia.name = "uiIAPurchases";
		}

		DHStorekit st = ia.GetComponent<DHStorekit>();
		if(st) {
			st.pre_load_store(3);
		}
	} 

	void press_dog_icon() {
	}
	
	void emailus () {
		Debug.Log ("+++ MenuController.emailus");
	}

	public void open_options() {
		Debug.Log ("+++ MenuController.open_option");

		// Toggles the options panel. Closing it clears the window-open flag so swipes work again
		// and shows the video icon. Opening it sets the flag, clears open_ui_options and hides the
		// icon.
		if (ui_options.activeSelf) {
			DeadHunter.is_ui_window_opened = false;
			
			Adunion4Unity.Instance.ShowVideoIconUnderTopBar();
			ui_options.SetActive(false);
		} else {
			DeadHunter.is_ui_window_opened = true;
			DeadHunter.open_ui_options = false; //uso para cerrar las options

			ui_options.SetActive(true);
			AdVedioCallBack.Instance.hideIconDelay();
			// RequireReceiver makes Unity log an error if no component on ui_options handles
			// "update_ui".
			ui_options.SendMessage("update_ui",SendMessageOptions.RequireReceiver);
		}
	}
	
	void OnDestroy () {
		
		// The weapons are reparented under the pool's transform, so they are no longer children of
		// arma_pos_ref when this menu is destroyed.
		if (myalloc) {
			if (arma_primaria)
			{
				arma_primaria.transform.SetParent(myalloc.transform);
			}
			
			if (arma_secundaria)
			{
				arma_secundaria.transform.SetParent(myalloc.transform);
			}
		}
		
		if (avatar) {
			// Destroys the same root that Awake marked DontDestroyOnLoad, so the next menu visit
			// starts with a fresh avatar.
			Destroy(avatar.transform.parent != null ? avatar.transform.parent.gameObject : avatar.gameObject);
		}
	}
	
}
