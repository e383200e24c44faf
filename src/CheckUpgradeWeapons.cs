/*
 * Tracks weapon upgrades that finish at a saved future time and completes them. updateCheckings
 * scans saved data for every weapon and each of four upgrade kinds and fills six parallel lists,
 * one entry per pending upgrade. A once-a-second counterdown formats the time left, pushes it to
 * the upgrade menu's timers and completes entries whose time has run out. upgrade_completed saves
 * the new level, drops the entry, deletes its saved keys and opens a popup; no further upgrade
 * completes on its own until aceptar_mejora or cerrar closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckUpgradeWeapons : MonoBehaviour {
	
	MejoraArmaMenuControl mejorararma;
	
	void Start () {
		mejorararma = FindObjectOfType <MejoraArmaMenuControl>();
		uibtn.SetActive(false);
		updateCheckings();
	}
	/// <summary>
	/// Rebuilds every list from scratch, so it can be called again after a new upgrade starts;
	/// index i refers to the same pending upgrade in all six lists.
	/// </summary>
	public void updateCheckings(){
		weapon_id = new List<int>();
		weapon_mejora = new List<string>();
		weapon_mejora_texto = new List<string>();
		timestamp = new List<long>();
		weapon_future_status = new List<int>();
		formatted_counter_texto = new List<string>();
		for(int k=0;k < WeaponsManager.numWeapons; k++){
			for(int j=0;j < 4; j++){
				int futurestatus;
				string mejora = string.Empty;
				string mejoratexto = string.Empty;
				switch(j){
				case 0:
					mejora = "power";
					mejoratexto = LoadLanguage.gettext("POTENCIA");
					break;
				case 1:
					mejora = "stability";
					mejoratexto = LoadLanguage.gettext("ESTABILIDAD");
					break;
				case 2:
					mejora = "capacity";
					if(k != 5){
						mejoratexto = LoadLanguage.gettext("CAPACIDAD");
					}else{
						mejoratexto = LoadLanguage.gettext("RANGO");//rango weapon es capacidad
					}
				break;
				case 3:
					mejora = "zoom";
					mejoratexto = LoadLanguage.gettext("ZOOM");
					break;
				}
				// Only a nonzero saved future status puts this weapon and kind on the list; its
				// saved timestamp is the completion time in seconds.
				futurestatus = SaveLoadData.loadInt("future_weapon_"+k+"_"+mejora+"_futurestatus" ,0);
				if(futurestatus != 0){
					weapon_id.Add(k);
					weapon_mejora.Add(mejora);
					weapon_mejora_texto.Add(mejoratexto);
					long seconds_furute = SaveLoadData.loadInt("future_weapon_"+k+"_"+mejora+"_timestamp" ,0);
					timestamp.Add(seconds_furute);
					weapon_future_status.Add(futurestatus);
					formatted_counter_texto.Add(string.Empty);
				}
				
			}
		}
		
		// Cancelling first keeps repeated calls from stacking several once-a-second timers; none
		// is started when nothing is pending.
		CancelInvoke("counterdown");
		
		if(weapon_id.Count > 0){
			InvokeRepeating("counterdown",0,1f);
		}
		
	}
	
	/// <summary>
	/// Returns the saved completion time minus now in seconds, e.g. 600 with ten minutes left,
	/// negative once passed, and 0 when no entry matches.
	/// </summary>
	public long timeRemain(int selected_weapon_id,string selected_weapon_mejora){
		long iswaiting = 0;
		if(weapon_id.Count > 0){
			for(int i = 0; i < weapon_id.Count; i++){
				if(weapon_id[i] == selected_weapon_id && weapon_mejora[i] == selected_weapon_mejora){
					long ts_now = ConvertTime.convert_seconds(System.DateTime.Now);
					diference_inseconds = timestamp[i] - ts_now;
					iswaiting = diference_inseconds;
				}
				
			}
		}
		return iswaiting;
	}
	
	public void upgrade_now(int selected_weapon_id,string selected_weapon_mejora){
		if(weapon_id.Count > 0){
			for(int i = 0; i < weapon_id.Count; i++){
				if(weapon_id[i] == selected_weapon_id && weapon_mejora[i] == selected_weapon_mejora){
					upgrade_completed(i,selected_weapon_id,selected_weapon_mejora);
				}
				
			}
		}
	}
	
	/// <summary>
	/// positionID indexes the parallel lists; the saved future status becomes
	/// status_weapon_&lt;id&gt;_&lt;kind&gt;, and the popup shows it plus one, so status 2 reads
	/// LEVEL 3.
	/// </summary>
	void upgrade_completed(int positionID,int idweapon,string mejora){
		string key = "status_weapon_"+idweapon+"_"+mejora;
		SaveLoadData.saveInt(key ,weapon_future_status[positionID],true);
		ui_line1_text.text = WeaponsManager.arma_name[idweapon]+string.Empty;
		ui_line2_text.text = weapon_mejora_texto[positionID]+string.Empty;
		ui_line3_text.text = LoadLanguage.gettext("LEVEL") +" "+(weapon_future_status[positionID]+1);
		ui_line1_text.Commit();
		ui_line2_text.Commit();
		ui_line3_text.Commit();		
		// All six lists lose the same index together, or later entries would pair with the wrong
		// weapon.
		weapon_id.RemoveAt(positionID);
		weapon_mejora.RemoveAt(positionID);
		weapon_mejora_texto.RemoveAt(positionID);
		weapon_future_status.RemoveAt(positionID);				
		timestamp.RemoveAt(positionID);
		formatted_counter_texto.RemoveAt(positionID);
		SaveLoadData.deleteKey("future_weapon_"+idweapon+"_"+mejora+"_timestamp",false);
		SaveLoadData.deleteKey("future_weapon_"+idweapon+"_"+mejora+"_futurestatus",false);
		weapon_id_sms = idweapon;
		uibtn.SetActive(true);
		ui_open = true;
		icon_power.SetActive(false);
		icon_estabilidad.SetActive(false);
		icon_capacidad.SetActive(false);
		icon_zoom.SetActive(false);
		switch(mejora){
		case "power":
			icon_power.SetActive(true);
			break;
		case "stability":
			icon_estabilidad.SetActive(true);
			break;
		case "capacity":
			icon_capacidad.SetActive(true);
			break;
		case "zoom":
			icon_zoom.SetActive(true);
			break;
		}
		
		// In the main scene the popup offers close and show buttons; in any other scene only an OK
		// button.
		if(Application.loadedLevelName == "main"){
			btn_close.SetActive(true);
			btn_show.SetActive(true);
			btn_ok.SetActive(false);
		}else{
			btn_close.SetActive(false);
			btn_show.SetActive(false);
			btn_ok.SetActive(true);
		}
		DeadHunter.is_ui_window_opened = true;
		if(DeadHunter.effects_volumen > 0){
			sonido.volume = DeadHunter.effects_volumen;
			sonido.Play();
		}
		//remover notificacion
		string nombreweapon = WeaponsManager.arma_name[idweapon];
		// Notifications are keyed by weapon name followed by the kind, and the same index is
		// removed from all four notification lists.
		string modoweapon = nombreweapon+string.Empty +mejora;
		if(DeadHunter.notif_id.Contains(modoweapon)){
			int posmus = DeadHunter.notif_id.IndexOf(modoweapon);
			DeadHunter.notif_upgrade_weapon.RemoveAt(posmus);
			DeadHunter.notif_upgrade_mejoraname.RemoveAt(posmus);
			DeadHunter.notif_upgrade_mejoraarmaname.RemoveAt(posmus);
			DeadHunter.notif_id.RemoveAt(posmus);
		}
		if(DeadHunter.ALLOW_LOGGER) ScreenCapture.logger_add_line("HA LLEGADO LA MEJORA "+mejora+" DEL ARMA "+WeaponsManager.arma_name[idweapon]);
	}
	void counterdown(){
		if(weapon_id.Count > 0){
			for(int i = 0; i < weapon_id.Count; i++){
				long current_sec = ConvertTime.convert_seconds(System.DateTime.Now);
				diference_inseconds = timestamp[i] - current_sec;

				// With 3725 seconds left: horas 1, minutos 125/60 = 2, segundos 125%60 = 5, giving
				// "1:02:05"; with 125 seconds the hour is dropped, giving "02:05".
				int horas = (int)(diference_inseconds / 3600);
				int minutos = (int)(diference_inseconds % 3600)/60;
				int segundos = (int)(diference_inseconds % 3600) %60;
				string segundostr = ( segundos <= 9 ? "0"+(segundos)  :(string.Empty+segundos));
				string minutosr = (minutos <= 9 ? "0"+minutos  :(string.Empty+minutos));
				minutos = (minutos <= 0 ? 0:minutos);

				if(horas > 0){
					formatted_counter_texto[i] = horas +":"+ minutosr +":"+ segundostr;
				}else{
					formatted_counter_texto[i] = minutosr +":"+ segundostr;
				}
				// While the popup is open, finished upgrades wait and keep updating their
				// counters; completing one sets ui_open, so the rest wait for the popup to close.
				if(diference_inseconds <= 0 && ui_open == false){
					upgrade_completed(i,weapon_id[i],weapon_mejora[i]);
				}else{
					
					if(ui_open == false && mejorararma != null){
						
						// Only the weapon currently selected in the upgrade menu gets its timer
						// texts refreshed.
						if(weapon_id[i] == WeaponsManager.id_arma_selected){
							if(weapon_mejora[i] == "power"){
								mejorararma.txttime_power.text = formatted_counter_texto[i];
								mejorararma.txttime_power.Commit();
							}else if(weapon_mejora[i] == "stability"){
								mejorararma.txttime_stability.text = formatted_counter_texto[i];
								mejorararma.txttime_stability.Commit();
							}else if(weapon_mejora[i] == "zoom"){
								mejorararma.txttime_zoom.text = formatted_counter_texto[i];
								mejorararma.txttime_zoom.Commit();
							}else if(weapon_mejora[i] == "capacity"){
								mejorararma.txttime_capacity.text = formatted_counter_texto[i];
								mejorararma.txttime_capacity.Commit();
							}
						}
					}
					
				}
			}
		}
	}
	
	/// <summary>
	/// Closes the popup; with no upgrade menu in the scene it selects the upgraded weapon and loads
	/// the improveweapon scene.
	/// </summary>
	void aceptar_mejora(){
		DeadHunter.is_ui_window_opened = false;
		uibtn.SetActive(false);
		ui_open = false;
		if(mejorararma != null){
			mejorararma.update_show_hide_buttons();
			mejorararma.updateWeaponTexts();
		}else{
			WeaponsManager.id_arma_selected = weapon_id_sms;
			Application.LoadLevel("improveweapon");
		}
	}
	/// <summary>
	/// Closes the popup and refreshes the weapon texts of whichever menu the current scene holds.
	/// </summary>
	void cerrar(){
		DeadHunter.is_ui_window_opened = false;
		uibtn.SetActive(false);
		ui_open = false;
		if(Application.loadedLevelName == "main"){
			MenuControl controlmenu = FindObjectOfType <MenuControl>();
			if(controlmenu != null){
				controlmenu.updateWeaponTexts();
			}
		}else if(Application.loadedLevelName == "improveweapon"){
			MejoraArmaMenuControl controlmenu = FindObjectOfType <MejoraArmaMenuControl>();
			controlmenu.update_show_hide_buttons();
			controlmenu.updateWeaponTexts();
		}
	
	}
	public GameObject uibtn;
	bool ui_open = false;
	public tk2dTextMesh ui_line1_text;
	public tk2dTextMesh ui_line2_text;
	public tk2dTextMesh ui_line3_text;
	public GameObject icon_power;
	public GameObject icon_zoom;
	public GameObject icon_capacidad;
	public GameObject icon_estabilidad;
	
	/// <summary>
	/// Last remaining-time value written by timeRemain or counterdown.
	/// </summary>
	public long diference_inseconds;
	/// <summary>
	/// Weapon of the most recent completed upgrade, used by aceptar_mejora to open its menu.
	/// </summary>
	public int weapon_id_sms;
	public List<int> weapon_id;
	public List<string> weapon_mejora;
	public List<string> weapon_mejora_texto;
	public List<int> weapon_future_status;
	public List<long> timestamp;
	public List<string> formatted_counter_texto;
	public GameObject btn_close;
	public GameObject btn_show;
	public GameObject btn_ok;
	public AudioSource sonido;
}
