/*
 * Builds and drives the end-of-mission results screen. Start registers rewarded-video plugin
 * events and chains timed Invoke steps: Start01 ensures the upper menu exists, and Start02 picks a
 * layout and computes totalmoney. Normal missions continue through paso1, paso2, paso4, paso5 and
 * paso6, which fill the breakdown, credit coins, show promos and finally enable the next button. A
 * completed local test mission takes a short branch of Start02 that returns before that chain. The
 * video-reward, retry and navigation handlers share totalmoney, extra_coins, offertoshow and the
 * button-state helpers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ui_resultado : MonoBehaviour {

	/// <summary>
	/// Sentinel for "no offer selected": offertoshow keeps it when no offer applies, and
	/// interstitials are only shown while it still holds this value.
	/// </summary>
	const int iAD_PROMO_DEFAULT_ID_OFFER = -1;
	public GameObject uiFINAL;
	public tk2dTextMesh final_text;
	public tk2dTextMesh description_mission_text;
	public tk2dTextMesh objetivo_text;
	public tk2dTextMesh zombiesdied_text;
	public tk2dTextMesh headshots_text;
	public tk2dTextMesh safehumans_text;
	public tk2dTextMesh total_text;
	public moneycontrol mymoneycontrol;
	public HeartsControl heartscontrol;
	private goldcontrol mygoldcontrol;
	private rankcontrol myrankcontrol;
	private bool activara_btn_reiniciar;
	public tk2dSlicedSprite btn_reiniciar;
	public tk2dTextMesh txt_reiniciar;
	public tk2dSlicedSprite btn_siguiente;
	public tk2dTextMesh txt_siguiente;
	/// <summary>
	/// Set on the first Start02 run so the results body is built only once.
	/// </summary>
	private bool unavez;
	/// <summary>
	/// Coins earned this round; set in Start02 and read by contarmoney, paso4, paso5 and paso6.
	/// </summary>
	private int totalmoney;
	public GameObject uiuppermenu_prefab;
	public GameObject panel_newmissiontypeunlocked_template;
	public GameObject panel_newregionunlocked_template;
	public GameObject ui_arma_cedida_prefab;
	private int id_weapon;
	public GameObject ui_doble_coins;
	private admobScript myadmob;
	public GameObject secretbox_obj;
	public tk2dTextMesh secretbox_text;
	public GameObject extra_premio_obj;
	public tk2dTextMesh extra_premio_text;
	public tk2dTextMesh extra_premio_title_text;
	/// <summary>
	/// Video reward amount, computed in paso6 from totalmoney and granted by OnMBEResultReceived or
	/// DoubleRewardCallback.
	/// </summary>
	public int extra_coins;
	private bool isperfect;
	public GameObject ui_resultado_perfect;
	public tk2dTextMesh ui_resultado_perfect_zombies;
	public tk2dTextMesh ui_resultado_perfect_total;
	public GameObject ui_resultado_normal;
	public GameObject ui_resultado_localmission;
	public tk2dTextMesh ui_levelname_txt;
	public tk2dTextMesh ui_zombies_txt;
	public tk2dTextMesh ui_dinerolocal_txt;
	public GameObject ui_dinerolocal_obj;
	public GameObject ui_result_icon_ok;
	public GameObject ui_result_icon_nook;
	public GameObject btn_comparte_fb;
	public GameObject replayvideo_obj;
	public GameObject ui_result_main_icon_ok;
	public GameObject ui_result_main_icon_nook;
	public tk2dTextMesh doble_coins_text;
	public GameObject promo_doblecoins_obj;
	public GameObject ui_weaponspack;
	private SponsorPay.SponsorPayPlugin sponsorPayPlugin;
	/// <summary>
	/// True from StartBrandEngage until its result arrives, so the result is processed once and a
	/// second engage is not started.
	/// </summary>
	private bool requestingvideo;
	/// <summary>
	/// Ensures the video-result path grants extra_coins at most once.
	/// </summary>
	private bool extra_premio_unavez;
	/// <summary>
	/// True from the player's video tap until the first plugin response; only then do error
	/// handlers change the reward label.
	/// </summary>
	private bool pressRequestVideo;
	private int offertoshow = iAD_PROMO_DEFAULT_ID_OFFER;
	/// <summary>
	/// When true, the video reward is shown and paid at four times extra_coins.
	/// </summary>
	private bool shouldShowX5Btn;
	private string fyber_credentialsToken = string.Empty;
	/// <summary>
	/// Guards startFYBERSDK so the SDK is started once per screen instance.
	/// </summary>
	private bool istartfyber;

	void Awake(){
		// The purchase event is accessed through the type, so this subscription must be removed in
		// OnDestroy or it will keep calling into a destroyed component.
		IAPManager.OnPackPurchased += HandleOnPackPurchased;
	}

	/// <summary>
	/// After any pack purchase, hides both purchase promos so they are not offered again on this
	/// screen.
	/// </summary>
	void  HandleOnPackPurchased (string obj)
	{
		if(ui_weaponspack  && ui_weaponspack.activeSelf){
			ui_weaponspack.SetActive(false);
		}
		if(promo_doblecoins_obj  && promo_doblecoins_obj.activeSelf){
			promo_doblecoins_obj.SetActive(false);
		}
	}

	/// <summary>
	/// Does nothing while another UI window is flagged open; otherwise spawns the purchase UI and
	/// preloads its store with argument 4.
	/// </summary>
	void go_double_pack(){
		if(DeadHunter.is_ui_window_opened)
			return;

		// The instance is used at once through GetComponent, so a missing prefab or component only
		// skips the preload.
		GameObject ui_tempdouble = Instantiate(Resources.Load("Prefabs/uiIAPurchases"),new Vector3(-412.6f,14.27f,86.14f),Quaternion.identity) as GameObject;
		DHStorekit dhstorekit = ui_tempdouble.GetComponent<DHStorekit>();
		if(dhstorekit){
			dhstorekit.pre_load_store(4);
		}
	}

	/// <summary>
	/// Ignored while another UI window is open. The SDK is started first, and the video is
	/// requested 0.1 seconds later through show_video.
	/// </summary>
	void go_video_reward(){
		Debug.Log("+++ ui_resultdao.go_video_reward");
				if(DeadHunter.is_ui_window_opened)
					return;

				startFYBERSDK();
				Invoke("show_video",0.1f);

				if(extra_premio_title_text){
					extra_premio_title_text.text = LoadLanguage.gettext("LOADING VIDEO...");
					extra_premio_title_text.Commit();
				}
				// Marks the request as player-initiated so failure callbacks may show "NO VIDEO
				// AVAILABLE".
				pressRequestVideo = true;
	}

	/// <summary>
	/// Starts the Fyber SDK at most once per screen, when its plugin is there. The token is set to
	/// empty when Start returns null or empty.
	/// </summary>
	private void startFYBERSDK() {
				if(istartfyber || sponsorPayPlugin == null) 
						return;
				string result = sponsorPayPlugin.Start(DeadHunter.fyber_appId, SystemInfo.deviceUniqueIdentifier,
				                                       DeadHunter.fyber_secret);
				fyber_credentialsToken = !string.IsNullOrEmpty(result) ? result : string.Empty;
				istartfyber = true;
		}

	/// <summary>
	/// Registers DoubleRewardCallback so the reward is paid when the ad plugin reports the video
	/// finished.
	/// </summary>
	private void show_video(){
		Debug.Log("+++ ui_resultdao.show_video");
				Adunion4Unity.Instance.ShowVideoAd("14");
				AdVedioCallBack.Instance.SetCallback(this.DoubleRewardCallback);
	}

	/// <summary>
	/// On a native SDK error after a tap, shows the no-video text and disables the reward collider
	/// so it can't be tapped again. The next button is enabled in every case.
	/// </summary>
	public void OnNativeExceptionReceivedFromSDK(string message) {
		Debug.Log ("ERROR EN FYBER:"+message);
		if(pressRequestVideo){
			extra_premio_title_text.text = LoadLanguage.gettext("NO VIDEO AVAILABLE");
			extra_premio_title_text.Commit();
			if(extra_premio_obj.collider)
				extra_premio_obj.collider.enabled = false;
		}
		pressRequestVideo = false;
		activar_boton_siguiente();
	}
	
	/// <summary>
	/// Credits extra_coins only when a brand-engage request is active and the message isn't
	/// "CLOSE_ABORTED", then hides the reward panel. extra_premio_unavez blocks a second payout.
	/// </summary>
	public void OnMBEResultReceived(string message) {
		if(requestingvideo){
			requestingvideo = false;
			Debug.Log ("OFERTA VISTA!:"+message);
				if(message != "CLOSE_ABORTED"){
					if(!extra_premio_unavez){
						extra_premio_unavez = true;
						if(mymoneycontrol){
							mymoneycontrol.sumacoins(extra_coins,false);
						}
						extra_premio_title_text.text = LoadLanguage.gettext("EXTRA REWARD!");
						extra_premio_title_text.Commit();
						extra_premio_obj.SetActive(false);
					}
				}
		}
		activar_boton_siguiente();
	}

	/// <summary>
	/// When offers exist and no engage is running, starts one and sets requestingvideo. Otherwise
	/// it shows the no-video text if the player asked.
	/// </summary>
	public void OnSPBrandEngageResponseReceived(bool offersAvailable) {
		// A response to the last offers request was received.
		if(offersAvailable) {
			if (!requestingvideo) {
				Debug.Log("VER VIDEO OFERTA");
				
				// Starts the video; its outcome comes back through OnMBEResultReceived.
				sponsorPayPlugin.StartBrandEngage();
				requestingvideo = true;
			}
		}else{
			Debug.Log("OFERTA NO VISTA!");
			if(pressRequestVideo){
				extra_premio_title_text.text = LoadLanguage.gettext("NO VIDEO AVAILABLE");
				extra_premio_title_text.Commit();
				if(extra_premio_obj.collider)
					extra_premio_obj.collider.enabled = false;
			}
		}
		// Cleared after any response so later errors do not overwrite the label.
		pressRequestVideo = false;
		activar_boton_siguiente();


	}
	
	/// <summary>
	/// Same failure handling as the native-exception handler; it also sets the notifications flag
	/// back on.
	/// </summary>
	public void OnSPBrandEngageErrorReceived(string message) {
		DeadHunter.allow_temp_notifications = true;
		Debug.Log("Error Al recibir el video de fyber : " + message);
		if(pressRequestVideo){
			extra_premio_title_text.text = LoadLanguage.gettext("NO VIDEO AVAILABLE");
			extra_premio_title_text.Commit();
			if(extra_premio_obj.collider)
				extra_premio_obj.collider.enabled = false;

		}
		pressRequestVideo = false;
		activar_boton_siguiente();
	}

	/// <summary>
	/// Promos start hidden and are shown later by paso5 or paso6. Plugin handlers are attached only
	/// if a plugin instance exists.
	/// </summary>
	void Start () 
	{
		Debug.Log ("+++ui_resultdao.Start");
		ui_weaponspack.SetActive(false);
		promo_doblecoins_obj.SetActive(false);
		extra_premio_obj.SetActive(false);
				// Results setup is deferred through Start01 and Start02, about 0.2 seconds in all.
				Invoke("Start01",0.1f);
				sponsorPayPlugin = SponsorPayPluginMonoBehaviour.PluginInstance;
				if(sponsorPayPlugin != null) {
						// Registers for Brand Engage events
						sponsorPayPlugin.OnBrandEngageRequestResponseReceived += OnSPBrandEngageResponseReceived;
						sponsorPayPlugin.OnBrandEngageRequestErrorReceived    += OnSPBrandEngageErrorReceived;
						sponsorPayPlugin.OnNativeExceptionReceived += OnNativeExceptionReceivedFromSDK;
						sponsorPayPlugin.OnBrandEngageResultReceived          += OnMBEResultReceived;
				}
	}

	/// <summary>
	/// Detaches the same four plugin handlers that Start attached.
	/// </summary>
	void OnDisable(){
				if(sponsorPayPlugin != null) {
						// Unregisters from Brand Engage events
						sponsorPayPlugin.OnBrandEngageRequestResponseReceived -= OnSPBrandEngageResponseReceived;
						sponsorPayPlugin.OnBrandEngageRequestErrorReceived    -= OnSPBrandEngageErrorReceived;
						sponsorPayPlugin.OnNativeExceptionReceived    -= OnNativeExceptionReceivedFromSDK;
						sponsorPayPlugin.OnBrandEngageResultReceived          -= OnMBEResultReceived;
				}
	}

	void Start01(){
		// Instantiates the upper menu only when no object named "UIUpperMenu" exists, so it is not
		// created twice.
		if(!GameObject.Find("UIUpperMenu")){
			Debug.Log("create menu upper");
			Instantiate(uiuppermenu_prefab);
		}

		Invoke("Start02",0.1f);


	}

	void Start02(){
		Adunion4Unity.Instance.ShowFullScreenAd("12");
		Debug.Log("+++ui_resultdao.Start2");
		// Random.Range with ints returns 0 to 9, so 0, 1 and 2 set the x4 reward: a 30% chance.
		if(UnityEngine.Random.Range(0,10) > 2)
			shouldShowX5Btn = false;
		else
			shouldShowX5Btn = true;

		if(!unavez){
			unavez = true;
			uiFINAL.SetActive(true);
		
			if(DeadHunter.MODE_CUTSCENE){
				if(DeadHunter.iscompleted){
					DeadHunter.MODE_CUTSCENE = false;
				}
			}
		myadmob = FindObjectOfType(typeof(admobScript)) as admobScript;
		// Local test mission: shows the compact layout and the zombie count as killed/objective.
		// The function returns before the animated chain and the usual counters run.
		if(DeadHunter.MODE_TEST_LOCALMISSION){
			ui_resultado_normal.SetActive(false);
			ui_resultado_localmission.SetActive(true);
			// Reset so no payout is made unless a valid difficulty sets it below.
			DeadHunter.money_objetivo = 0;
			ui_dinerolocal_obj.SetActive(false);
		ui_levelname_txt.text = LoadMission.mission_description;
		ui_levelname_txt.Commit();	
		ui_zombies_txt.text = DeadHunter.zombies_died+"/"+LoadMission.mission_zombies_objetive;
		ui_zombies_txt.Commit();
		activar_boton_siguiente();
		final_text.text = LoadMission.mission_description;

		if(DeadHunter.iscompleted){
			// isTested?
			if(!ServerMaps.local_map_selected.iscreatedbyuser)
				btn_comparte_fb.SetActive(true);
			else
				btn_comparte_fb.SetActive(false);
			Debug.Log("isTested?"+LoadMission.localfilename);
			// Stores "<localfilename>_tested" = 1 so the map is recorded as completed.
			if(LoadMission.localfilename!=string.Empty){
				PlayerPrefs.SetInt(LoadMission.localfilename+"_tested",1);
			}
			ui_result_icon_ok.SetActive(true);
			ui_result_icon_nook.SetActive(false);
			final_text.text = LoadLanguage.gettext("MISION COMPLETADA");		
			desactivar_boton_reiniciar();
			// Only maps not yet tested OK and not made by the user pay out coins.
			if(!ServerMaps.local_map_selected.istestedOK && !ServerMaps.local_map_selected.iscreatedbyuser){
				ui_dinerolocal_obj.SetActive(true);
				if(!mymoneycontrol)
					mymoneycontrol = FindObjectOfType(typeof(moneycontrol)) as moneycontrol;
				// Only a difficulty of 50, 100, 150 or 200 is used as the reward, e.g. 150 pays
				// 150 coins. Any other value leaves money_objetivo at 0.
				switch(ServerMaps.local_map_selected.difficult){
					case 50:
					case 100:
					case 150:
					case 200:
					DeadHunter.money_objetivo = ServerMaps.local_map_selected.difficult;
					break;
				}
				// contarmoney is scheduled here only when a moneycontrol was found, because it
				// dereferences it without a check.
				if(mymoneycontrol){
					ui_dinerolocal_obj.SetActive(true);
					ui_dinerolocal_txt.text = DeadHunter.money_objetivo+"";
					ui_dinerolocal_txt.Commit();
					totalmoney = DeadHunter.money_objetivo;
					Invoke("contarmoney",0.25f);
				}
			}else{
				ui_dinerolocal_obj.SetActive(false);
			}
			
		}else{
			if(DeadHunter.has_disparado_humano){
				btn_comparte_fb.SetActive(false);
				final_text.text = LoadLanguage.gettext("HAS DISPARADO A UN HUMANO");
				activar_boton_reiniciar();
				ui_result_icon_ok.SetActive(false);
				ui_result_icon_nook.SetActive(true);
			}else{
				btn_comparte_fb.SetActive(false);
				final_text.text = LoadLanguage.gettext("MISION FALLIDA");
				activar_boton_reiniciar();
				ui_result_icon_ok.SetActive(false);
				ui_result_icon_nook.SetActive(true);
			}
		}	
		final_text.Commit();

		// Interstitial logic runs only when no offer was selected. Otherwise it just counts toward
		// a later interstitial.
		if(myadmob && offertoshow == iAD_PROMO_DEFAULT_ID_OFFER){
				if(DeadHunter.show_admob)
					myadmob.show_instertitial();
				else
					myadmob.AddInterstitialCounter();
						
			}
		// Exits before the paso1/contarmoney Invokes at the end of Start02.
		return;
		}else{
		ui_resultado_normal.SetActive(true);
			
			if(!mymoneycontrol)
				mymoneycontrol = FindObjectOfType(typeof(moneycontrol)) as moneycontrol;
			if(!mygoldcontrol)
				mygoldcontrol = FindObjectOfType(typeof(goldcontrol)) as goldcontrol;
			if(!myrankcontrol)
				myrankcontrol = FindObjectOfType(typeof(rankcontrol)) as rankcontrol;
			if(!heartscontrol)
				heartscontrol = FindObjectOfType(typeof(HeartsControl)) as HeartsControl;
			
			// Play time is the difference of Time.time readings, in seconds.
			Metricas.played_tiempo_final = Time.time;
			Metricas.played_tiempousado = Metricas.played_tiempo_final - Metricas.played_tiempo_inicial;
			
			desactivar_boton_siguiente();
			desactivar_boton_reiniciar();
			// Increments the total games played and the count for this mission map.
			int playedCount = SaveLoadData.loadInt("partidasjugadas",0);
			SaveLoadData.saveInt("partidasjugadas",playedCount+1,false);
			int playedCountinmap = SaveLoadData.loadInt("partidasjugadas_"+LoadMission.mission_map,0);
			SaveLoadData.saveInt("partidasjugadas_"+LoadMission.mission_map,playedCountinmap+1,false);
			// Offers are loaded on demand. If loading fails, offertoshow stays at the sentinel and
			// no offer is used.
			if(!OffersManager.OffersLoaded){
				OffersManager.Load_Offers();
			}
			if(OffersManager.OffersLoaded){
				offertoshow = OffersManager.checkifShowOffers();						
			}

			ui_resultado_localmission.SetActive(false);
			
			// On a win the objective reward is the mission reward and the retry button stays
			// disabled.
			if(DeadHunter.iscompleted){
				DeadHunter.money_objetivo =(int)LoadMission.mission_reward;
				final_text.text = LoadLanguage.gettext("MISION COMPLETADA");

				if(ui_result_main_icon_ok){	
					ui_result_main_icon_ok.SetActive(true);
					iTween.ScaleFrom(ui_result_main_icon_ok.gameObject,iTween.Hash (
						"x", 1.2f,
						"y", 1.2f,
						"time", 0.45f,
						"delay", 0.05f,
						"easetype", iTween.EaseType.spring));	
				}
				activara_btn_reiniciar = false;	
				Metricas.played_mission_completada = 1;
				LoadMission.last_mission_completado_played = 1;
				// With es_arma_cedida, an active offer for that same weapon ID opens the
				// time-limited offer prefab. Otherwise the arma_cedida panel opens. The failure
				// branch repeats this.
				if(DeadHunter.es_arma_cedida){
					id_weapon = LoadMission.temporal_arma_cedida_id;
					if(offertoshow > iAD_PROMO_DEFAULT_ID_OFFER){
						if(OffersManager.GetOfferToShow().WeaponID == id_weapon){
							Instantiate(Resources.Load("Prefabs/ui_ontimeoffer") );
						}else{
							Instantiate(ui_arma_cedida_prefab);
						}
					}else{
							Instantiate(ui_arma_cedida_prefab);
					}
				}
			}else{
				activara_btn_reiniciar = true;	
				DeadHunter.money_objetivo = 0;
				
				if(ui_result_main_icon_nook){	
					ui_result_main_icon_nook.SetActive(true);				
					iTween.ScaleFrom(ui_result_main_icon_nook.gameObject,iTween.Hash (
						"x", 1.2f,
						"y", 1.2f,
						"time", 0.45f,
						"delay", 0.05f,
						"easetype", iTween.EaseType.spring));
				}
				// With es_arma_cedida, retry stays disabled even after a loss.
				if(DeadHunter.es_arma_cedida)
					activara_btn_reiniciar = false;
				if(DeadHunter.has_disparado_humano){
					final_text.text = LoadLanguage.gettext("HAS DISPARADO A UN HUMANO");
					Metricas.played_mission_completada = 2;
					LoadMission.last_mission_completado_played = 2;
				}else{
					final_text.text = LoadLanguage.gettext("MISION FALLIDA");
					Metricas.played_mission_completada = 3;
					LoadMission.last_mission_completado_played = 3;
				}
						if(DeadHunter.es_arma_cedida){
						id_weapon = LoadMission.temporal_arma_cedida_id;
						Adunion4Unity.Instance.pluseLog("ui_resultado.Start_02.(DeadHunter.es_arma_cedida),Weapon id== "+id_weapon);
						if(offertoshow > iAD_PROMO_DEFAULT_ID_OFFER){
							if(OffersManager.GetOfferToShow().WeaponID == id_weapon){
									Instantiate(Resources.Load("Prefabs/ui_ontimeoffer") );
							}else{
								Instantiate(ui_arma_cedida_prefab);
							}
						}else{
							Instantiate(ui_arma_cedida_prefab);
						}
					}
						
						

			}
			final_text.Commit();

			

			description_mission_text.text = LoadLanguage.gettext(LoadMission.mission_description);
			description_mission_text.Commit();
			objetivo_text.text = DeadHunter.money_objetivo+"";
			objetivo_text.Commit();
			zombiesdied_text.text = "";
			zombiesdied_text.Commit();
			headshots_text.text = "";
			headshots_text.Commit();
			safehumans_text.text = "";
			safehumans_text.Commit();
			// Example: objective 100, 10 zombies × money_for_each_extra 5, 3 headshots × 10 → 100
			// + 50 + 30 = 180. Safe-human money is not included.
			totalmoney = DeadHunter.money_objetivo + (DeadHunter.zombies_died*DeadHunter.money_for_each_extra) + (DeadHunter.headshots * DeadHunter.money_for_headshot);
		
			// The coin multiplier is applied before the perfect bonus, e.g. 180 × 2 = 360.
			totalmoney *=  DeadHunter.multiplier_coins;
			
			//Revisamos si es perfet
			if(DeadHunter.disparos <= LoadMission.mission_zombies_objetive && DeadHunter.iscompleted){
				isperfect = true;
				totalmoney = (int)((float)totalmoney * 1.2f);
				ui_resultado_perfect.SetActive(true);
				ui_resultado_perfect_zombies.text = (LoadMission.mission_zombies_objetive)+" "+LoadLanguage.gettext("zombies")+" "+DeadHunter.disparos+" "+LoadLanguage.gettext("shots")+"!";
				ui_resultado_perfect_zombies.Commit();
				ui_resultado_perfect_total.text = totalmoney+"";
				ui_resultado_perfect_total.Commit();
				
			}
			
			
			total_text.text = "";
			total_text.Commit();
			
			// Secret box money gets its own row and is added to the displayed total in paso4.
			if(DeadHunter.secretbox_dinero_conseguido != 0){
				if(secretbox_obj)
					secretbox_obj.SetActive(true);
				secretbox_text.text = DeadHunter.secretbox_dinero_conseguido+"";
				secretbox_text.Commit();
					
			}
			
			Metricas.played_monedas_ganadas = totalmoney;

			Metricas.sendMissionToFlurry();
			Metricas.add_datos_to_file();

			if(DeadHunter.sendGA){
					string _typeMission = Metricas.formatMission(Metricas.played_region,Metricas.played_type_mission,Metricas.played_mission_number);
						
						// Analytics bills value = stored "money" plus this round's totalmoney.
						int totalmoneyforsend = SaveLoadData.loadInt ("money",0) + totalmoney;
						if(DeadHunter.iscompleted){
							GameAnalyticsSDK.GA_Design.NewEvent ("MisionFinish:"+_typeMission+":win:Oro", SaveLoadData.loadInt ("gold",0));
							GameAnalyticsSDK.GA_Design.NewEvent ("MisionFinish:"+_typeMission+":win:Billetes", totalmoneyforsend);
							
							GameAnalyticsSDK.GA_Design.NewEvent ("MisionFinishedOnDay:byMission:"+_typeMission+":dayCompleted"+DeadHunter.actualday);
							GameAnalyticsSDK.GA_Design.NewEvent ("MisionFinishedOnDay:byday:"+DeadHunter.actualday+":"+_typeMission);
						}else{
							if(DeadHunter.has_disparado_humano){
								GameAnalyticsSDK.GA_Design.NewEvent ("MisionFinish:"+_typeMission+":lose:humanshot:"+DeadHunter.ultimo_humanodisparado+":Oro", SaveLoadData.loadInt ("gold",0));
								GameAnalyticsSDK.GA_Design.NewEvent ("MisionFinish:"+_typeMission+":lose:humanshot:"+DeadHunter.ultimo_humanodisparado+":Billetes", totalmoneyforsend);
							}else{
								GameAnalyticsSDK.GA_Design.NewEvent ("MisionFinish:"+_typeMission+":lose:humanbitted:"+DeadHunter.ultimo_zombie+":Oro", SaveLoadData.loadInt ("gold",0));
								GameAnalyticsSDK.GA_Design.NewEvent ("MisionFinish:"+_typeMission+":lose:humanbitted:"+DeadHunter.ultimo_zombie+":Billetes", totalmoneyforsend);
							}
						}
			}

			if(DeadHunter.ALLOW_LOGGER){
				if(DeadHunter.iscompleted){
					ScreenCapture.logger_add_line("MISION COMPLETADA "+Metricas.formatMission(Metricas.played_region,Metricas.played_type_mission,Metricas.played_mission_number));
				}else{
					if(DeadHunter.has_disparado_humano){
						ScreenCapture.logger_add_line("MISION NO COMPLETADA HUMANO DISPARADO "+Metricas.formatMission(Metricas.played_region,Metricas.played_type_mission,Metricas.played_mission_number));
					}else{
						ScreenCapture.logger_add_line("MISION NO COMPLETADA HUMANO MORDIDO "+Metricas.formatMission(Metricas.played_region,Metricas.played_type_mission,Metricas.played_mission_number));
					}
				}
			}

			if(heartscontrol)
				heartscontrol.check_energy_flurry();
		}
		}
		// Runs after the block on every Start02 call. paso1 starts the staggered breakdown, and
		// contarmoney credits coins 0.05 seconds later.
		Invoke ("paso1", 0.2f);	
		Invoke ("contarmoney",0.25f);
		
	}
	
	/// <summary>
	/// Adds rank only for real wins, then shows zombie money 0.2 seconds before headshot money.
	/// </summary>
	void paso1(){
		if(DeadHunter.iscompleted && !DeadHunter.MODE_TEST_LOCALMISSION){
			myrankcontrol.suma(LoadMission.aumento_rank,0.5f,false);
		}
		//animacion 1
		zombiesdied_text.text = (DeadHunter.zombies_died*DeadHunter.money_for_each_extra)+"";
		zombiesdied_text.Commit();
		Invoke ("paso2", 0.2f);	
	}
	
	void paso2(){
		//animacion 2
		headshots_text.text = (DeadHunter.headshots * DeadHunter.money_for_headshot)+"";
		headshots_text.Commit();
		Invoke ("paso4", 0.2f);	
	}
	void paso3(){
		//animacion 3
		safehumans_text.text = (DeadHunter.safehumans * DeadHunter.money_for_each_extra)+"";
		safehumans_text.Commit();
		Invoke ("paso4", 0.2f);	
	}
	/// <summary>
	/// Last step of the breakdown: shows the total, the multiplier badge, the interstitial, the
	/// retry state and progression events.
	/// </summary>
	void paso4(){
		//animacion 4
		total_text.text = (totalmoney + DeadHunter.secretbox_dinero_conseguido)+"";
		total_text.Commit();
		
		
		if(DeadHunter.multiplier_coins > 1){
			ui_doble_coins.SetActive(true);
		}

		
		
			Metricas.estadisticas_save_to_file();
		// Shows or counts an interstitial only when no offer was chosen, and records the first one
		// in the "firstInterstitial" pref.
		if(myadmob  && offertoshow == iAD_PROMO_DEFAULT_ID_OFFER){
				if(DeadHunter.show_admob)
					myadmob.show_instertitial();
				else
					myadmob.AddInterstitialCounter();
			if(PlayerPrefs.GetInt("firstInterstitial",0) == 0){
					PlayerPrefs.SetInt("firstInterstitial",1);
			}
			}
		// Applies the retry decision made in Start02, now that the breakdown is done.
		if(activara_btn_reiniciar)
						activar_boton_reiniciar();
		// Any nonzero unblock_next_map is logged as a completed region. An unblock_next_type of 99
		// logs the extreme-mode event.
		if(LoadMission.unblock_next_map != 0){
				Metricas.flurry_logRegionCompletada(LoadMission.mission_map.ToString());
			if(DeadHunter.sendGA){
					string sregion = (LoadMission.mission_map.ToString()+"_");
					GameAnalyticsSDK.GA_Design.NewEvent ("RegionCompletada"+sregion);
			}
						
		}
		if(LoadMission.unblock_next_type == 99 ){
				Metricas.flurry_logScene("ModoExtreme");
				if(DeadHunter.sendGA){
					GameAnalyticsSDK.GA_Design.NewEvent ("ModoExtreme");
				}
		}
		
		
		
		Invoke("paso5",0.2f);
		
	}
	
	/// <summary>
	/// Picks at most one purchase promo. A weapon pack for the current region takes priority.
	/// Otherwise double coins is shown, but only if no coin multiplier is active.
	/// </summary>
	void paso5(){
		bool DEBUG_SHOW_OFFER_ALLOW = true;
		// Promos are suppressed for map 1, type 1, missions 1 to 4.
		if(LoadMission.mission_map == 1 && LoadMission.mission_type == 1  && LoadMission.number_mission <= 4){
			DEBUG_SHOW_OFFER_ALLOW = false;
		}
		if(!IAPManager.IAPlist_PRE_loaded){
			IAPManager.Load_IAPs();
		}
		// Drops to 0 as soon as any weapon pack's Region matches GetCurrentRegion.
		int comprar_offer = 1;
		List<Pack> mylistWeaponPacks = IAPManager.ObtainWeaponsPack();
		int myregion = GetCurrentRegion();
		for(int i=0; i < mylistWeaponPacks.Count; i++){
			if(mylistWeaponPacks[i].Region == myregion){
				comprar_offer = 0;
			}
		}

		if(DEBUG_SHOW_OFFER_ALLOW){
						if(comprar_offer == 0){
				ui_weaponspack.SetActive(true);
						}else{
								if(DeadHunter.multiplier_coins <= 1)
										promo_doblecoins_obj.SetActive(true);
								
						}
				}

		// The promo shows doubled earnings, e.g. totalmoney 432 → "(864)".
		if(promo_doblecoins_obj.activeSelf){
			doble_coins_text.text = "("+(totalmoney*2).ToString()+")";
			doble_coins_text.Commit();

		}
			
		
		Invoke ("paso6",0.2f);
	}
	
	/// <summary>
	/// Returns the highest i in 1..5 whose "region_unlocked_i" is 1, or 0 if none is. Flags 1, 2
	/// and 4 give 4.
	/// </summary>
	public int GetCurrentRegion(){
		int current_region = 0;
		for(int i=1; i <= 5; i++){
			if(SaveLoadData.loadInt("region_unlocked_"+i ,0)  == 1){
				current_region = i;
			}
		}
		return current_region;
	}
	
	/// <summary>
	/// Offers the video reward only online, for a completed mission of type 1 or 3. The next button
	/// is enabled at the end either way.
	/// </summary>
	void paso6(){
		if(Application.internetReachability != NetworkReachability.NotReachable){
			if(LoadMission.mission_type == 1 || LoadMission.mission_type == 3 ){
				if(DeadHunter.iscompleted){
					extra_premio_obj.SetActive(true);
				}
			}
		}
		
		if(extra_premio_obj.activeSelf){
			// This doubled value is always overwritten below. A "nArm" of 1 gives totalmoney,
			// otherwise half: 432 → 216.
			extra_coins = (int)((float)totalmoney * 2.0f);
			if(PlayerPrefs.GetInt ("nArm",0) == 1){
				extra_coins = totalmoney;
			}else{
				extra_coins = (int)((float)totalmoney * 0.5f);
			}

			extra_premio_title_text.text = LoadLanguage.gettext("SEE VIDEO AND GET");
			extra_premio_title_text.Commit();

			// The label and DoubleRewardCallback use the same multiplier, so the shown amount
			// matches the payout: 216 ×4 shows "+864".
			if(!shouldShowX5Btn)
				extra_premio_text.text = "+"+extra_coins;
			else
				extra_premio_text.text = "+"+(extra_coins*4);

			extra_premio_text.Commit();
		}
		activar_boton_siguiente();
	}
	
	/// <summary>
	/// Needs mymoneycontrol set; the normal branch finds it in Start02.
	/// </summary>
	void contarmoney(){
		Debug.Log("+++ ui_resultdao.contarmoney");
		mymoneycontrol.sumacoins(totalmoney,false);
	}
	
	/// <summary>
	/// Alpha 60 of 255 greys out the retry button, and disabling its collider blocks taps. The
	/// other three helpers follow the same pattern.
	/// </summary>
	public void desactivar_boton_reiniciar(){
		btn_reiniciar.color = new Color32(255,255,255,60);
		txt_reiniciar.color = new Color32(255,255,255,60);
		BoxCollider mycollider = btn_reiniciar.GetComponent<BoxCollider>();
		if(mycollider)
			mycollider.enabled = false;
	}
	
	public void activar_boton_reiniciar(){
		btn_reiniciar.color = new Color32(255,255,255,255);
		txt_reiniciar.color = new Color32(255,255,255,255);
		BoxCollider mycollider = btn_reiniciar.GetComponent<BoxCollider>();
		if(mycollider)
			mycollider.enabled = true;
	}
	
	public void desactivar_boton_siguiente(){
		btn_siguiente.color = new Color32(255,255,255,60);
		txt_siguiente.color = new Color32(255,255,255,60);
		BoxCollider mycollider = btn_siguiente.GetComponent<BoxCollider>();
		if(mycollider)
			mycollider.enabled = false;
	}
	
	public void activar_boton_siguiente(){
		btn_siguiente.color = new Color32(255,255,255,255);
		txt_siguiente.color = new Color32(255,255,255,255);
		BoxCollider mycollider = btn_siguiente.GetComponent<BoxCollider>();
		if(mycollider)
			mycollider.enabled = true;
	}
	
	void Update () {
		
	}
	
	void comparte_en_facebook(){
	}
	
	/// <summary>
	/// Sets isFromResultUI on the ad plugin before leaving.
	/// </summary>
	void go_to_main_menu(){
		Adunion4Unity.Instance.pluseLog("ui_resultado.go_to_main_menu");
		Adunion4Unity.Instance.isFromResultUI = true;
		// Local test mode clears its flag and loads "ServerMaps". Execution then continues into
		// the checks below.
		if(DeadHunter.MODE_TEST_LOCALMISSION){
			DeadHunter.MODE_TEST_LOCALMISSION = false;
			Application.LoadLevel ("ServerMaps");
		}
		// Outside level-test mode, "main" loads after 0.3 seconds. Level-test mode switches back
		// to editor mode and reloads the mission scene.
		if(!DeadHunter.MODE_LEVEL_TEST){
			Adunion4Unity.Instance.pluseLog("ui_resultado.go_to_main_menu---!DeadHunter.MODE_LEVEL_TEST");
			Invoke("go_to_main_menu2",0.3f);
			return;
		}else{
			DeadHunter.MODE_LEVEL_TEST = false;
			DeadHunter.MODE_LEVEL_EDITOR = true;
			Application.LoadLevel(LoadMission.scenename);
		}
	}
	void go_to_main_menu2(){
		Application.LoadLevel ("main");
	}
	/// <summary>
	/// Stores id_weapon so the shop can focus it, then loads "tienda" after 0.3 seconds.
	/// </summary>
	void go_to_weapon_shop(){
		DeadHunter.shop_show_id_weapon = id_weapon;
		Invoke("go_to_weapon_shop2",0.3f);
		
	}
	void go_to_weapon_shop2(){
		Application.LoadLevel ("tienda");
	}
	
	void go_to_improve_weapon(){
		Application.LoadLevel ("improveweapon");
	}
	
	/// <summary>
	/// Retry. Every third press may show a power-up offer instead of replaying. Otherwise it spends
	/// a heart and reloads the mission scene.
	/// </summary>
	public void reiniciar(){
		
		DeadHunter.counter_show_offer_powerups++;
		// The counter goes 1, 2, 3 and then resets to 0, so offers are only considered on that
		// third press.
		if(DeadHunter.counter_show_offer_powerups > 2 ){
				DeadHunter.counter_show_offer_powerups = 0;
				// Offer IDs are weighted. Each unused power-up adds its ID, and any unused one
				// adds four 5s. Only the spankys unused gives [1,5,5,5,5], so the pack offer (5)
				// has a 4/5 chance.
				if(DeadHunter.spankys_usados == 0 || DeadHunter.hollowbullets_usados == 0 || DeadHunter.radarcells_usados == 0 || DeadHunter.not_recomended_requeriments_weapon > 0){
						List<int> mylistoffers = new List<int>();
						if(DeadHunter.spankys_usados == 0)
								mylistoffers.Add(1);
						if(DeadHunter.hollowbullets_usados == 0)
								mylistoffers.Add(2);
						if(DeadHunter.radarcells_usados == 0)
								mylistoffers.Add(3);

						if(DeadHunter.spankys_usados == 0 || DeadHunter.hollowbullets_usados == 0 || DeadHunter.radarcells_usados == 0){
								mylistoffers.Add(5);
								mylistoffers.Add(5);
								mylistoffers.Add(5);								
								mylistoffers.Add(5);
						}

						if(DeadHunter.not_recomended_requeriments_weapon > 0 && LoadMission.mission_recomended_weapon != 0)
								mylistoffers.Add(4);

				// Offers are withheld while the furthest unlock is map 1, type 1, below mission 6.
				int last_map_unblocked = SaveLoadData.loadInt("last_map_unblocked",1);
				int last_type_mission_unblocked = SaveLoadData.loadInt("last_type_mission_unblocked",1);
				int last_mission_number_unblocked = SaveLoadData.loadInt("last_mission_number_unblocked",1);

				bool DEBUG_SHOW_OFFER_ALLOW = true;
				if(last_map_unblocked == 1 && last_type_mission_unblocked == 1  && last_mission_number_unblocked < 6){
							DEBUG_SHOW_OFFER_ALLOW = false;
				}

						// Opening an offer greys out both buttons and returns without spending a
						// heart.
						if(mylistoffers.Count > 0 && DEBUG_SHOW_OFFER_ALLOW){
						int myrandomoffer = UnityEngine.Random.Range(0,mylistoffers.Count);
							int myidoffer = mylistoffers[myrandomoffer];
						bool showRetryInterstitial = true;
						switch(myidoffer){
							case 1:
								Instantiate(Resources.Load("Prefabs/ui_offer_powerups_spankys") );
								showRetryInterstitial = true;
							break;
							
							case 2:
								Instantiate(Resources.Load("Prefabs/ui_offer_powerups_bullets") );
								showRetryInterstitial = true;
							break;
							
							case 3:
								Instantiate(Resources.Load("Prefabs/ui_offer_powerups") );
								
							break;
							
							case 4:
								Instantiate(Resources.Load("Prefabs/ui_offer_powerups_weapon") );								
							break;

							case 5:
								Instantiate(Resources.Load("Prefabs/ui_offer_powerups_iappack") );
								showRetryInterstitial = true;
							break;
						}

													if(showRetryInterstitial){
														desactivar_boton_reiniciar();
														desactivar_boton_siguiente();

													}
							return;
						}
			}
		}
		
		
		// The result of FindObjectOfType is cast and dereferenced directly, so a HeartsControl
		// must exist in the scene.
		if(!heartscontrol)
			heartscontrol = ((HeartsControl)FindObjectOfType(typeof(HeartsControl))).GetComponent<HeartsControl>();
		
		// presstoplay blocks repeated presses while the scene is loading.
		if(!heartscontrol.presstoplay){	
			// With hearts left, one is consumed and the scene loads after 0.5 seconds. With none,
			// the energy prompt opens and both buttons are re-enabled.
			if(heartscontrol.actual_hearts > 0){
				heartscontrol.presstoplay = true;		
				heartscontrol.delete_heart();
				
				Invoke("load_game_scene",0.5f);
				
				if(myadmob){
					myadmob.check_if_show_instertitial();
					if(DeadHunter.show_admob){
						myadmob.request_instertitial();
					}
				}
			}else{
				
				heartscontrol.show_more_energy();
				activar_boton_reiniciar();
				activar_boton_siguiente();
				
			}	
		}
	}

	/// <summary>
	/// Falls back to "room" when no mission scene name is set.
	/// </summary>
	void load_game_scene(){
			string scenename = "room";

			if(LoadMission.scenename!=string.Empty && LoadMission.scenename!=null){
				scenename = LoadMission.scenename;
			}
			Application.LoadLevel (scenename);
	}
	
	
	void replay_video(){
	}
	
	void share_video(){
	}
	
	void  OnDestroy  (){
		IAPManager.OnPackPurchased -= HandleOnPackPurchased;
	}	

	/// <summary>
	/// Ad plugin callback. It pays extra_coins, or four times that with the x4 button, then hides
	/// the reward panel. Unlike OnMBEResultReceived, nothing here limits it to a single payout.
	/// </summary>
	public void DoubleRewardCallback(){
		if(!shouldShowX5Btn)
			mymoneycontrol.sumacoins(extra_coins,false);
		else
			mymoneycontrol.sumacoins(extra_coins*4,false);

		extra_premio_title_text.text = LoadLanguage.gettext("EXTRA REWARD!");
		extra_premio_title_text.Commit();
		
		extra_premio_obj.SetActive(false);
	}	

}
