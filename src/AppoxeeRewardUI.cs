/*
 * Shows and grants one reward picked by DeadHunter.PUSH_GIFT when the panel starts, then clears
 * that gift so it is not granted twice. Timed rewards store an end time ten minutes ahead in
 * PlayerPrefs and refresh a countdown each second through counterdown. Coin and gold amounts are
 * only recorded in fields and are paid out when close runs. close also loads a scene for the
 * weapon rewards and hides the panel.
 */
using UnityEngine;
using System;

public class AppoxeeRewardUI : MonoBehaviour {

	public GameObject premio_type1;
	public GameObject premio_type2;
	public GameObject premio_type3;
	public GameObject premio_type4;
	public GameObject gold_icon;
	public GameObject money_icon;

	public tk2dTextMesh premio_type1_text;
	public tk2dTextMesh premio_type2_counter_text;
	public tk2dTextMesh premio_type4_counter_text;


	/// <summary>
	/// End time of the active timed reward, in the units counterdown subtracts the current
	/// converted time from and reads as seconds.
	/// </summary>
	int installappoxee_date = 0;

	int dineropremio = 0;
	int goldpremio = 0;

	bool m16free = false;
	bool firestormfree = false;

	void Start () {

		Debug.Log("OPEN APPOXEE REWARD");

		switch(DeadHunter.PUSH_GIFT){
			
			#region "doublecoins"
		case "doublecoins":
			
			premio_type1.SetActive(false);
			premio_type2.SetActive(true);
			// The end time goes both to appoxeedouble_datefin and to installappoxee_date for the
			// on-screen countdown.
			int time = (int)ConvertTime.convert_seconds(DateTime.Now.AddMinutes(10));
			PlayerPrefs.SetInt("appoxeedouble_datefin", time);
			DeadHunter.multiplier_coins = 2;
			
			installappoxee_date = time;
			// A zero delay shows the counter at once, then it refreshes every second.
			InvokeRepeating("counterdown", 0f, 1f);
			
			
			
			break;
			
			#endregion
			
			#region "1000coins"
		case "1000coins":
			
			premio_type1.SetActive(true);
			premio_type2.SetActive(false);
			// Only recorded here; the coins are added in close.
			dineropremio = 1000;
			gold_icon.SetActive(false);
			money_icon.SetActive(true);
			premio_type1_text.text ="1000";
			premio_type1_text.Commit();
			
			
			break;
			
			#endregion
			
			#region "2000coins"
		case "2000coins":
			
			premio_type1.SetActive(true);
			premio_type2.SetActive(false);
			dineropremio = 2000;
			gold_icon.SetActive(false);
			money_icon.SetActive(true);
			premio_type1_text.text ="2000";
			premio_type1_text.Commit();
			
			break;
			
			#endregion
			
			#region "5000coins"
		case "5000coins":
			
			premio_type1.SetActive(true);
			premio_type2.SetActive(false);
			dineropremio = 5000;
			gold_icon.SetActive(false);
			money_icon.SetActive(true);
			premio_type1_text.text ="5000";
			premio_type1_text.Commit();
			
			break;
			
			#endregion
			
			#region "10gold"
		case "10gold":
			
			premio_type1.SetActive(true);
			premio_type2.SetActive(false);
			
			goldpremio = 10;
			gold_icon.SetActive(true);
			money_icon.SetActive(false);
			premio_type1_text.text ="10";
			premio_type1_text.Commit();
			
			break;
			
			#endregion
			
			#region M16FREE
			
		case "m16free":
			
			premio_type1.SetActive(true);
			premio_type2.SetActive(false);
			premio_type3.SetActive(true);
			premio_type4.SetActive(false);
			
			
			// The weapon is unlocked and set as secondary at once, before the panel closes.
			SaveLoadData.saveInt("id_arma_secundaria", 2, false);
			SaveLoadData.saveInt("weapon_2_unlocked", 1, false);
			WeaponsManager.id_arma_secundaria = 2;
			
			m16free = true;
			
			break;
			
			#endregion
			
			#region "firestorm10min"
		
		case "firestorm10min":
			
			premio_type1.SetActive(false);
			premio_type2.SetActive(false);
			premio_type3.SetActive(false);
			premio_type4.SetActive(true);
			
			int time5 = (int)ConvertTime.convert_seconds(DateTime.Now.AddMinutes(10));
			PlayerPrefs.SetInt("appoxeefirestorm_datefin", time5);
			
			installappoxee_date = time5;
			
			// The current primary weapon and weapon 24's four upgrade levels are copied to
			// lastweaponprimaria and pre_ keys before being overwritten.
			int lastweaponprimaria = SaveLoadData.loadInt("id_arma_primaria", 0);
			SaveLoadData.saveInt("lastweaponprimaria", lastweaponprimaria, false);
			
			SaveLoadData.saveInt("id_arma_primaria", 24, false);
			
			
			SaveLoadData.saveInt("id_arma_selected", 24, false);
			WeaponsManager.id_arma_selected = -1;
			
			// MEJORAS ARMA FIRESTORM:
			
			SaveLoadData.saveInt("pre_status_weapon_24_power", SaveLoadData.loadInt("status_weapon_24_power", 0), false);
			SaveLoadData.saveInt("pre_status_weapon_24_stability", SaveLoadData.loadInt("status_weapon_24_stability", 0), false);
			SaveLoadData.saveInt("pre_status_weapon_24_capacity", SaveLoadData.loadInt("status_weapon_24_capacity", 0), false);
			SaveLoadData.saveInt("pre_status_weapon_24_zoom", SaveLoadData.loadInt("status_weapon_24_zoom", 0), false);
			
			
			string statuspower = "status_weapon_24_power";
			string statusstability = "status_weapon_24_stability";
			string statuscapacity = "status_weapon_24_capacity";
			string statuszoom = "status_weapon_24_zoom";
			
			
			// All four upgrade levels are set to 4, with the earlier values kept in the pre_ keys
			// above.
			SaveLoadData.saveInt(statuspower, 4, true);
			SaveLoadData.saveInt(statusstability, 4, true);
			SaveLoadData.saveInt(statuscapacity, 4, true);
			SaveLoadData.saveInt(statuszoom, 4, true);
			
			firestormfree = true;
			
			InvokeRepeating("counterdown", 0f, 1f);
			
			break;
			
			#endregion
			
		
				
				
		default:
			break;
			
		}

		// This runs for every gift, including unknown ones that reach default, so PUSH_GIFT is
		// cleared in each case.
		DeadHunter.PUSH_active = false;
		DeadHunter.PUSH_GIFT = string.Empty;

	}

	void counterdown(){
		
		
		
		// Seconds left; for example, 754 gives 0 h, 12 min and 34 s, shown as 0:12:34.
		int anterior_seg = installappoxee_date - (int)ConvertTime.convert_seconds(DateTime.Now); 

		
		int horas = (int)((anterior_seg/3600));
		int minutos = (int)(((anterior_seg%3600))/60);
		int segundos = (int)(((anterior_seg%3600))%60);
		// Single digits get a leading zero, and minutes below zero are shown as 00.
		string mostrar_segundos = (segundos<= 9)? "0" + segundos : "" + segundos;
		minutos = (minutos<= 0)? 0 : minutos;
		string mostrar_minutos = (minutos<= 9)? "0" + minutos : "" + minutos;
		
		// The double-coins panel has its own counter; any other case, here the firestorm panel,
		// writes to premio_type4's counter.
		if(premio_type2.activeSelf){
			
			premio_type2_counter_text.text = (horas) + ":" + mostrar_minutos + ":" + mostrar_segundos;
			premio_type2_counter_text.Commit();
		}
		else{
			
			premio_type4_counter_text.text = (horas) + ":" + mostrar_minutos + ":" + mostrar_segundos;
			premio_type4_counter_text.Commit();
		}
		
		
		
		
		
		
	}



	void Update () {
	
	}

	void close(){

		// Payouts happen only if the matching controller is found in the scene; with none, the
		// amount is not added.
		if(dineropremio>0){
			
			moneycontrol mControl = FindObjectOfType<moneycontrol>();
			
			if(mControl){
				mControl.sumacoins(dineropremio, true);
			}
			
		}
		
		if(goldpremio>0){
			
			goldcontrol mControl = FindObjectOfType<goldcontrol>();
			
			if(mControl){
				mControl.sumacoins(goldpremio, true);
			}
			
		}

		// Clears the open-window flag before opening the shop on weapon 2.
		if(m16free){

			DeadHunter.is_ui_window_opened = false;
			DeadHunter.shop_show_id_weapon = 2;
			Application.LoadLevel("tienda");


		}


		if(firestormfree){
			
			Application.LoadLevel("main");
			
			
		}
	
		// Runs even when a scene load was requested above.
		gameObject.SetActive(false);
	}


}
