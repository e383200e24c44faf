/*
 * Turns the Android back key into a scene-specific close or back action, and asks before quitting
 * from the main scene. The component survives scene loads, and Update uses the loaded scene name
 * to choose which windows to close, mostly through SendMessage, so a missing receiver is ignored.
 * execute_action and a quarter-second real-time coroutine stop one press from acting on every
 * frame. question_kill stops a second exit alert until the alert's click or cancel event, or a
 * scene load, clears it.
 */
using UnityEngine;
using System.Collections;

public class AndroidTouchButtons : MonoBehaviour {
			
	/// <summary>
	/// True while the main scene's exit alert is up, so a further back press does not show another.
	/// </summary>
	bool question_kill;
	/// <summary>
	/// Set when a back press is handled; the Pause coroutine clears it, so the next action waits at
	/// least 0.25 s of real time.
	/// </summary>
	bool execute_action;


	/// <summary>
	/// OnDisable removes these same handlers, so the static events stop calling this component once
	/// it is disabled.
	/// </summary>
	void OnEnable() {
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent += alertCancelledEvent;
	}
	
	
	void OnDisable() {
		// Remove all event handlers
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent -= alertCancelledEvent;
	}

	// Use this for initialization
	void Start () {
		
		// Passing the component keeps its whole GameObject across scene loads, which is why
		// OnLevelWasLoaded resets the flags.
		DontDestroyOnLoad(this);
	}
	

	void OnLevelWasLoaded(int level){
			
		question_kill = false;
		execute_action = false;

	}

	void cancel_execute(){
		
		StartCoroutine(Pause (1));
	}

	IEnumerator Pause(int p){
		
		// Real time is used so the wait still ends while Time.timeScale is 0, as in a paused room
		// scene.
		float pauseEndTime = Time.realtimeSinceStartup + 0.25f;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		
		Debug.Log("BOTON BACK FALSE"); 
		execute_action = false;
	}
	
	// Update is called once per frame
	void Update () {



		if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) 
		{

			#region cancel_execute
			// A clearing coroutine starts on every frame the key is held, before the check, so a
			// held key repeats the action about every 0.25 s.
			cancel_execute();
			if(execute_action){
				return;
			}

			execute_action  = true;






			Debug.Log("PRESS BACK BUTTON");


			string scene_name = Application.loadedLevelName; 
			switch (scene_name){



			case "main":

				// With a window open, every window found here gets its close message in the same
				// press, and dailyreward is sent getReward whenever it exists.
				if(DeadHunter.is_ui_window_opened){


					MenuControl m = FindObjectOfType<MenuControl>();
					CheckUpgradeWeapons u = FindObjectOfType<CheckUpgradeWeapons>();
					dailyreward d = FindObjectOfType<dailyreward>();
					DHStorekit dh = FindObjectOfType<DHStorekit>();
					HeartsControl hz = FindObjectOfType<HeartsControl>();
					UICONFIGURATOR uic = FindObjectOfType<UICONFIGURATOR>();


					if(m &&  m.ui_options.activeSelf){
						m.open_options();
					}

					if(u &&  u.uibtn.activeSelf){
						u.SendMessage("cerrar", SendMessageOptions.DontRequireReceiver);
					}

					if(d){
						d.SendMessage("getReward", SendMessageOptions.DontRequireReceiver);
					}

					if(dh){
						if(dh.ui_purchasing_process.activeSelf){

							dh.SendMessage("close_ui_purchasing_info", SendMessageOptions.DontRequireReceiver);

						} else {

							dh.SendMessage("close_store", SendMessageOptions.DontRequireReceiver);

						}
					}

					if(hz && hz.btn_more_energy.activeSelf){
						hz.SendMessage("hide_more_energy", SendMessageOptions.DontRequireReceiver);
					}


					if(uic && uic.gameObject.activeSelf){
						uic.SendMessage("close", SendMessageOptions.DontRequireReceiver);
						break;
					}

					break;

				}

				// The alert is shown once until question_kill is cleared; the answer arrives
				// through alertButtonClickedEvent or alertCancelledEvent.
				if(!DeadHunter.is_ui_window_opened && !question_kill){

					
					question_kill = true;	

					EtceteraAndroid.showAlert(LoadLanguage.gettext("Z Hunter"), LoadLanguage.gettext("Would you like to exit?"), LoadLanguage.gettext("YES"), LoadLanguage.gettext("NO"));


					
					// Called at the moment the alert is shown, not after the player answers.
					Adunion4Unity.Instance.ExitGame();
					


					
				}

				break;

			case "missions":

				Debug.Log ("CASE MISSIONS");

				if(DeadHunter.is_ui_window_opened){



					DHStorekit dh = FindObjectOfType<DHStorekit>();
					HeartsControl hz = FindObjectOfType<HeartsControl>();
					ui_box_aceptarmision m = FindObjectOfType<ui_box_aceptarmision>();
					notes n = FindObjectOfType<notes>();

					if(dh) {

						if(dh.ui_purchasing_process.activeSelf){
							dh.SendMessage("close_ui_purchasing_info", SendMessageOptions.DontRequireReceiver);

						} else {

							dh.SendMessage("close_store", SendMessageOptions.DontRequireReceiver);

						}
					}

					if(hz){
						Debug.Log("CLOSE ENERGY");
						if(hz.btn_more_energy.activeSelf){
							hz.SendMessage("hide_more_energy", SendMessageOptions.DontRequireReceiver);
						}
					}

					if(m){
						m.SendMessage("press_close", SendMessageOptions.DontRequireReceiver);
					}

					if(n){
						n.SendMessage("close", SendMessageOptions.DontRequireReceiver);
						break;

					}

					break;
				}

				// Reached only with no window open; atras on MissionControl is this scene's back
				// action.
				MissionControl mc = FindObjectOfType<MissionControl>();

				if(mc){ 
					Debug.Log("BOTON ATRAS");
					mc.SendMessage("atras", SendMessageOptions.DontRequireReceiver);
				}


				break;


			case "tienda":

				WeaponShopControl ws = FindObjectOfType<WeaponShopControl>();

				// Unlike main, only the first match closes per press: the store, then the energy
				// offer, then the purchase question, each ending in break.
				if(DeadHunter.is_ui_window_opened){

					DHStorekit dh = FindObjectOfType<DHStorekit>();
					HeartsControl hz = FindObjectOfType<HeartsControl>();

					if(dh) {
						if(dh.ui_purchasing_process.activeSelf){
							dh.SendMessage("close_ui_purchasing_info",SendMessageOptions.DontRequireReceiver);
							break;
						}
						dh.SendMessage("close_store",SendMessageOptions.DontRequireReceiver);
						break;
					}

					if(hz){
						if(hz.btn_more_energy.activeSelf){
							hz.SendMessage("hide_more_energy", SendMessageOptions.DontRequireReceiver);
							break;
						}
					}



					if(ws &&  ws.ui_confirmar_compra.activeSelf){
						ws.SendMessage("close_purchase_question", SendMessageOptions.DontRequireReceiver);
						break;
					}
					break;
				}

				if(ws){
					ws.SendMessage("atras",SendMessageOptions.DontRequireReceiver);
				}
				break;


			case "improveweapon":

				if(DeadHunter.is_ui_window_opened){

					DHStorekit dh = FindObjectOfType<DHStorekit>();
					HeartsControl hz = FindObjectOfType<HeartsControl>();
					CheckUpgradeWeapons u = FindObjectOfType<CheckUpgradeWeapons>();

					if(dh) {
						if(dh.ui_purchasing_process.activeSelf){
							
							dh.SendMessage("close_ui_purchasing_info", SendMessageOptions.DontRequireReceiver);

						} else {

						    dh.SendMessage("close_store", SendMessageOptions.DontRequireReceiver);

						}
					}

					if(hz && hz.btn_more_energy.activeSelf){
						hz.SendMessage("hide_more_energy", SendMessageOptions.DontRequireReceiver);
					}

					if(u &&  u.uibtn.activeSelf){
						u.SendMessage("cerrar", SendMessageOptions.DontRequireReceiver); 
						break;
					}

					break;
				}

				MejoraArmaMenuControl mam = FindObjectOfType<MejoraArmaMenuControl>();

				if(mam) {
					mam.SendMessage("load_main_scene", SendMessageOptions.DontRequireReceiver);
				}
				
				break;
				

			case"ServerMaps":
				
				if(DeadHunter.is_ui_window_opened){
					break;
				}
				
				// Back does anything here only with no window open, and go_back is a direct call
				// rather than a message.
				ServerMapsRequest smr = FindObjectOfType<ServerMapsRequest>();

				if(smr) {
					
					smr.go_back();
					
				}
				
				break;


			case "room":
			case "room2":
			case "room3":
			case "room4":


				AutoFireCS a = FindObjectOfType<AutoFireCS>();

				// A timeScale above 0 means play is running: back pauses unless the power-up panel
				// is showing. At 0 it resumes play and closes overlays.
				if(Time.timeScale>0){

					if(a && !a.ui_aceptar_powerup.activeSelf){
						a.SendMessage("pause", SendMessageOptions.DontRequireReceiver);
						break;
					}

					break;

				} else { // else time scale

					ControlPause cp = FindObjectOfType<ControlPause>();

					if(cp) {
						cp.SendMessage("reanudar", SendMessageOptions.DontRequireReceiver);
					}

					DHStorekit dh = FindObjectOfType<DHStorekit>();

					// The store is closed only if AutoFireCS also exists; without a store, an open
					// power-up or buy-more panel gets no_activate_powerup.
					if(a &&  dh) {
						if(dh.ui_purchasing_process.activeSelf){
							dh.SendMessage("close_ui_purchasing_info", SendMessageOptions.DontRequireReceiver);

						} else {
							dh.SendMessage("close_store", SendMessageOptions.DontRequireReceiver);
						}

					} else if(a && !dh) {

						if(a.ui_aceptar_powerup.activeSelf || a.ui_comprar_mas.activeSelf){
							a.SendMessage("no_activate_powerup", SendMessageOptions.DontRequireReceiver);
						}

					}


					DHFacebookInGame dhf = FindObjectOfType<DHFacebookInGame>();

					if(dhf) {
						dhf.SendMessage("close", SendMessageOptions.DontRequireReceiver);
					}

				

					boxhelp_ui bhui = FindObjectOfType<boxhelp_ui>();

					if(bhui){
						bhui.SendMessage("close_box", SendMessageOptions.DontRequireReceiver);
					}

					break;


				}
			}

			#endregion




		}


	}



	/// <summary>
	/// The clicked label is compared with the same translated YES passed to showAlert, so the check
	/// works in any language; other buttons only clear question_kill.
	/// </summary>
	void alertButtonClickedEvent( string positiveButton ) {
		Debug.Log( "alertButtonClickedEvent: " + positiveButton );
		question_kill = false;

		if(positiveButton == LoadLanguage.gettext("YES")){

			Application.Quit();
		
		}


	}
	
	
	void alertCancelledEvent() {
		
		question_kill = false;
		Debug.Log( "alertCancelledEvent");

	}


}
