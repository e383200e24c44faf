using UnityEngine;
using System;
using System.Collections;

public class IntroControl : MonoBehaviour
{
	public Material[] mymaterials;
	public bool reset_textures;
	public Texture[] NormalResolution;
	public Texture[] SuperResolution;
	public tk2dTextMesh loading_text;
	
	private  AsyncOperation async = null; // When loading a level
	private bool resetvalues=false;
	private bool yapuedespasardenivel = true;

	void Awake()
	{
	}
	
	IEnumerator Start () 
	{
		//CARGAMOS EL IDIOMA TELNO:
		LoadLanguage.check_language();	
		loading_text.text = LoadLanguage.gettext("LOADING")+"...";
		loading_text.Commit();		

		//INIT:
		Metricas.flurry_start_session();
		
		ServerData.checkLocalPath();
		ServerData.getLocalData();
		
		ServerOffersLoader serveroffersloader = FindObjectOfType<ServerOffersLoader>() as ServerOffersLoader;
		if (serveroffersloader) 
		{
			yield return StartCoroutine(serveroffersloader.DownloadOffersFromServer());
		} 
		else
		{
			yield return 0;
		}

		#region ARMAS
		
		ServerWeaponsLoader server_weapons = FindObjectOfType<ServerWeaponsLoader>() as ServerWeaponsLoader;
		if (server_weapons) 
		{
			yield return StartCoroutine(server_weapons.DownloadWeaponsFromServer());
		}

		#endregion

		
		yapuedespasardenivel = true;
		Starting();
	}
	
	void alertButtonClicked(string text)
	{
		if(text == "RESTORE")
		{
			if(DeadHunter.doBackup)
			{
				Backup.Recovering_data();
				Starting();
			}
			
		}
		else if(text == "NO")
		{
			Starting();
		}
		
	}
	
	
	
	IEnumerator serverdata()
	{
		Invoke("forzarpasarnivel", 10);
		yield return StartCoroutine(ServerData.GetServerData());
		Debug.Log("YA HA TERMINADO EL SERVERDATA");
		if(DeadHunter.doBackup)
		{
			Backup.Backup_load_from_file();
		}
		
		yapuedespasardenivel=true;
		bool yapuedenivel = true;
		
		if(!PlayerPrefs.HasKey("money") 
		&& !PlayerPrefs.HasKey("gold") 
		&& !PlayerPrefs.HasKey("install_date") 
		&& !PlayerPrefs.HasKey("sesiones")
		&& DeadHunter.doBackup
		&& Backup.backup_loaded)
		{
			Backup.sample_data();
		}
		
		if(yapuedenivel)
		{
			Starting();
		}
	}
	
	void forzarpasarnivel()
	{
		Debug.LogWarning("FORZADO PASAR DE NIVEL!!!");
		yapuedespasardenivel=true;
	}
	

	
	void Starting()
	{
		if(!Metricas.estadisticas_fileloaded)
		{
			Metricas.estadisticas_load_from_file();
		}
		
		Debug.Log("Screen_width:"+Screen.width);
		
		#region RESOLUCION

		#if UNITY_ANDROID       

		if(Screen.width <= 960)
		{
			
			DeadHunter.resolucion = (DeadHunter.calidad)0;
			DeadHunter.show_GLOW_EFFECTS = false;
		}
		else
		{
			DeadHunter.resolucion = (DeadHunter.calidad)1;
		}

		#else

		DeadHunter.resolucion = (DeadHunter.calidad)1;

		#endif
		
		#endregion
		
		
			
		QualitySettings.blendWeights = BlendWeights.OneBone;
		
		if(Screen.width > 960)
		{
			DeadHunter.show_shadows = true;
		}
		else
		{
			DeadHunter.show_shadows = false;	
		}
		
		DeadHunter.show_shadows = false;
		DeadHunter.multiplier_cam_size_aditional=0.7f;

		#region PERSONALIZADOS

		if (!PlayerPrefs.HasKey("allow_shadows")) 
		{
			PlayerPrefs.SetInt("allow_shadows", 0);
		}
		else
		if (PlayerPrefs.GetInt("allow_shadows", 0) == 1)
		{
			DeadHunter.show_shadows = true;
		}

		if (!PlayerPrefs.HasKey("fov_effect")) 
		{
			DeadHunter.show_HIGH_EFFECTS = false;
			PlayerPrefs.SetInt("fov_effect", 0);
		}
		else
		if (PlayerPrefs.GetInt("fov_effect", 0) == 1) 
		{
			DeadHunter.show_HIGH_EFFECTS = true;
		}
		else
		{
			DeadHunter.show_HIGH_EFFECTS = false;
		}

		#endregion

		DeadHunter.show_SpecialEffectsFX = false;
		
		float myvalue=0.0f;
		if(SaveLoadData.exist("move_sensibilidad"))
		{
			myvalue = SaveLoadData.loadFloat("move_sensibilidad", DeadHunter.move_sensibilidad_default);
			if(myvalue <= DeadHunter.move_sensibilidad_min)
			{
				SaveLoadData.saveFloat("move_sensibilidad", DeadHunter.move_sensibilidad_default, false);
			}
			
		}
		
		#region SI ES LA PRIMERA VEZ EN ABRIR EL JUEGO:
		if(!DeadHunter.firstrun)
		{	
			DeadHunter.firstrun = true;
		}
		
		#endregion

		Application.targetFrameRate = DeadHunter.maxFramesPerSecond;

		#region CHECK LOGGER:
		
		int datenow = (int)convert_seconds(System.DateTime.Now); //Hora de nuestro sistema
		int datemax = 1438600014; //Te lo explico un poco añadiendo la hora máx. para que no de errores y no seas pirata
		
		if(datenow >= datemax || PlayerPrefs.GetInt("pirate",0) == 1)
		{
			DeadHunter.ALLOW_LOGGER = false;
		}

		Debug.Log("datenow:"+datenow);

		#endregion
		
		
		#region CHECK M16GIFT:
		
		DateTime datemax1 = DateTime.ParseExact("31/08/2017","dd/MM/yyyy",null);
		int datamax1=(int)convert_seconds(datemax1);
		
		if(datenow > datamax1)
		{
			DeadHunter.ALLOW_M16GIFT = false;
		}
		
		#endregion
		

		if(!PlayerPrefs.HasKey("money") 
		&& !PlayerPrefs.HasKey("gold") 
		&& !PlayerPrefs.HasKey("install_date") 
		&& !PlayerPrefs.HasKey("sesiones"))
		{
			Debug.Log("valores reseteados");

			#region NEWBACKUP
			EncryptedPlayerPrefs.SaveVersion();
			#endregion
			resetvalues=true;
			
			//PREPARAMOS LOS VALORES INICIALES:
			PlayerPrefs.SetInt("savePrefs", 1);
			
			if (INITIAL_CONTENT.EXPLORER_AVAILABLE)
			{
				PlayerPrefs.SetInt("ExplorerAvailable1",1);
			}
			PlayerPrefs.SetInt("nArm", INITIAL_CONTENT.N_ARM);
			PlayerPrefs.SetInt("nRev", INITIAL_CONTENT.N_REV);
			PlayerPrefs.SetInt("nPack", INITIAL_CONTENT.N_PACK);
			PlayerPrefs.SetInt("nIAP", INITIAL_CONTENT.N_IAP);
			
			PlayerPrefs.SetInt("nuevoFlurry", INITIAL_CONTENT.N_FLURRY);
			
			PlayerPrefs.SetInt(INITIAL_CONTENT.REWARD_SYSTEMS[INITIAL_CONTENT.REWARD_SYSTEM_USED], INITIAL_CONTENT.REWARD_SYSTEM);
			
			PlayerPrefs.SetInt("narmas", INITIAL_CONTENT.N_ARMAS);
			PlayerPrefs.SetInt("gifm16", INITIAL_CONTENT.GIFT_M16);
			
			
			SaveLoadData.saveInt("money", INITIAL_CONTENT.MONEY); 
			SaveLoadData.saveInt("gold", INITIAL_CONTENT.GOLD);
			SaveLoadData.saveFloat("rank", INITIAL_CONTENT.RANK);
			SaveLoadData.saveInt("id_arma_selected", INITIAL_CONTENT.SELECTED_WEAPON_ID);
			SaveLoadData.saveInt("id_arma_primaria", INITIAL_CONTENT.PRIMARY_WEAPON_ID);
			SaveLoadData.saveInt("id_arma_secundaria", INITIAL_CONTENT.SECONDARY_WEAPON_ID);
			
			SaveLoadData.saveInt("weapon_0_unlocked", INITIAL_CONTENT.WEAPON_0_UNLOCKED);
			SaveLoadData.saveInt("weapon_1_unlocked", INITIAL_CONTENT.WEAPON_1_UNLOCKED);
			
			SaveLoadData.saveInt("spankys", DeadHunter.initial_spankys);
			SaveLoadData.saveInt("bullets_hollow", DeadHunter.initial_bullets_hollow);
			SaveLoadData.saveInt("radarcells", DeadHunter.initial_radarcells);
			SaveLoadData.saveInt("tutorial_status", INITIAL_CONTENT.TUTORIAL_STATUS);
			SaveLoadData.saveInt("show_improve_tutorial", INITIAL_CONTENT.IMPROVE_TUTORIAL);
			
			SaveLoadData.saveInt("status_weapon_0_zoom", INITIAL_CONTENT.STATUS_WEAPON_0_ZOOM);//0 LASER, 1 RADAR	
			SaveLoadData.saveFloat("last_scrollzoom", INITIAL_CONTENT.LAST_SCROLL_ZOOM);//0 M16,1 G17,2 M590, 3 CROSSBOW, 4 SNIPER, 5 MINIGUN, 6 RPG, 7 DB, 8 RIFLE, 9 LINTERNA
			
			#region LAST WEAPON_SELECTION NOS ASEGURAMOS -1 PARA QUE CARGUE LAS ARMAS:
			WeaponsManager.id_arma_selected = -1;
			#endregion
			
			EncryptedPlayerPrefs.SetInt("actual_hearts", INITIAL_CONTENT.ACTUAL_HEARTS);
			int actualdate = (int)convert_seconds(System.DateTime.Now);
			EncryptedPlayerPrefs.SetInt("install_date", actualdate);
			SaveLoadData.saveInt("lastday_reward", INITIAL_CONTENT.LASTDAY_REWARD);
			
			#region IDIOMA
			LoadLanguage.init_automatic_language();
			#endregion
			

			//POSICIÓN DE LOS BOTONES PERSONALIZADA PARA IPAD:
			if(Screen.width == 1024 || Screen.width == 2048)
			{
					SaveLoadData.saveFloat("btn_fire_x", 1.038f);	
					SaveLoadData.saveFloat("btn_fire_y", -0.036f);	

					SaveLoadData.saveFloat("btn_swap_x", 1.004f);	
					SaveLoadData.saveFloat("btn_swap_y", -0.0348f);	

					SaveLoadData.saveFloat("btn_zoom_x", 1.037f);	
					SaveLoadData.saveFloat("btn_zoom_y", -0.0157f);	

					SaveLoadData.saveFloat("btn_extras_x", 0.4847f);	
					SaveLoadData.saveFloat("btn_extras_y", -0.032f);

					SaveLoadData.saveFloat("ui_panelbalas_x", 1.035f);
					SaveLoadData.saveFloat("ui_panelbalas_y", -0.026f);
			}
			
		}


		DeadHunter.tutorial_status = SaveLoadData.loadInt("tutorial_status", 99);
		Debug.Log("TUTORIAL STATUS:"+DeadHunter.tutorial_status);

		int sesiones = PlayerPrefs.GetInt("sesiones");
		sesiones++;
		PlayerPrefs.SetInt("sesiones", sesiones);


		//CARGAMOS LAS ARMAS:
		if(!WeaponsManager.weapons_loaded || WeaponsManager.id_arma_selected == -1)
		{
			WeaponsManager.Load_armas();
			
			WeaponsManager.id_arma_selected = SaveLoadData.loadInt("id_arma_selected", 0);
			WeaponsManager.id_arma_primaria = SaveLoadData.loadInt("id_arma_primaria", 0);
			WeaponsManager.id_arma_secundaria = SaveLoadData.loadInt("id_arma_secundaria", 1);		
			
		}
		
		#region --TUTORIAL/MISIONES--
		
		if(resetvalues)
		{
            SaveMissions.checkpath();
            //COPIAMOS LOS ESCENARIOS:
            int scenes_copied = SaveLoadData.loadInt("isCopyScenes");
            if(scenes_copied != 1 && !DeadHunter.MODE_LEVEL_LOADFROMRESOURCES)
            {
                SaveMissions.copyResourcesToDocuments();
                SaveLoadData.saveInt("isCopyScenes", 1);
            }

			LoadMission.check_available_regions();
			
			LoadMission.load_regions_names();
			
			LoadMission.busca_misiones_existentes(1);
			LoadMission.last_type_mission_selected = 1;//MISION
			
			//CARGAR TUTORIAL
			Invoke("nexttutorial", 1.0f);	
			
		}
		else
		{
			Invoke("next", 1.0f);	
		}
		
		#endregion

		EtceteraAndroid.cancelAllNotifications();
	}

	void next() 
	{	
		CancelInvoke("forzarpasarnivel");		
		async = Application.LoadLevelAsync("main");
		Load();
	}
	
	void nextDownloadScene()
	{		
		if(!yapuedespasardenivel)
		{
			Invoke("nextDownloadScene",1.0f);
			return;
		}
		
		
		CancelInvoke("forzarpasarnivel");		
		async = Application.LoadLevelAsync("ServerMaps");
		Load();
	}
	
	
	void nexttutorial() 
	{	
		if(!yapuedespasardenivel)
		{
			Invoke("nexttutorial",1.0f);
			return;
		}
		
		CancelInvoke("forzarpasarnivel");	
		//cargamos la mision::
		LoadMission.actual_map_title = "JACKSONVILLE - 12 DAYS LATER";
		LoadMission.carga_mision("", 1, 1, 1);	
		DeadHunter.MODE_CUTSCENE=true;
		async = Application.LoadLevelAsync("room");
		Load();		
	}
	
	IEnumerator Load()
	{
		yield return async;
		// Level is loaded
	}
	
	
	void Update()
	{
		
		
		if(async != null)
		{
			int progress = Mathf.CeilToInt(async.progress * 100);
			
			loading_text.text = LoadLanguage.gettext("LOADING")+"... "+progress+"%";
			loading_text.Commit();
		}
	}
	
	long convert_seconds(DateTime mytime)
	{
		DateTime InitialDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		TimeSpan dif = mytime - InitialDate;
		
		long startinseconds = dif.Days * 24 * 60 * 60 + dif.Hours * 60 * 60 + dif.Minutes * 60 + dif.Seconds;
		return startinseconds;
	}
}
