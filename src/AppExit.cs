/*
 * Reschedules local Android notifications each time the app goes to the background, from a
 * GameObject kept across scenes. When both DeadHunter switches allow it, all pending notifications
 * are cancelled first, so repeated pauses don't stack copies. Then the weapon-upgrade and daily
 * reminders are scheduled again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class AppExit : MonoBehaviour {

	public List<string> namesfromdogs;

	void Start () {
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
	
	}

	void OnApplicationPause(bool pauseStatus){
		
		if(pauseStatus){


			if(DeadHunter.allow_temp_notifications){





				EtceteraAndroid.cancelAllNotifications();

				if(DeadHunter.ALLOW_NOTIFICATIONS){

					#region NOTIFICATIONS IMPROVEWEAPON

					if(DeadHunter.notif_id.Count>0){

						// The same i indexes notif_upgrade_weapon and both name lists, so each
						// needs at least notif_id.Count entries.
						for(int i=0; i<DeadHunter.notif_id.Count;i++){
														
								int segundos = DeadHunter.notif_upgrade_weapon[i] - (int)Time.realtimeSinceStartup;
								
								DateTime date_notif = DateTime.Now;
								DateTime fecha = date_notif.AddSeconds(segundos);
								
								// Example: due 5000 s after start, now 3200, gives 1800 s; at
								// 21:40 it lands at 22:10 and is kept, but at 22:40 it lands at
								// 23:10 and is dropped.
								if(fecha.Hour <= 22 && fecha.Hour >= 8 && segundos>0){

									EtceteraAndroid.scheduleNotification(segundos, DeadHunter.notif_upgrade_mejoraarmaname[i]+" ( "+ DeadHunter.notif_upgrade_mejoraname[i] + " ): "+LoadLanguage.gettext("Your")+" "+LoadLanguage.gettext("upgrade has arrived!"), LoadLanguage.gettext("notif9"));
									Debug.Log("NOTIFICATION WEAPON:"+ fecha );
								} 

						}
					}

					#endregion

					#region  NOTIFICATIONS DAILY 

					DateTime tomorrow = DateTime.Now.AddDays(1.0);
					DateTime notificationDate = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, DeadHunter.hour_daily, DeadHunter.minutes_daily, 0);
					int seconds_to_notif = 0;
					TimeSpan timeDifference = notificationDate.Subtract(DateTime.Now);
					seconds_to_notif = (int)timeDifference.TotalSeconds;

					// The integer Range excludes its top value, so q runs from 1 to 9.
					int q = UnityEngine.Random.Range(1,10);
					string qr = "notif"+q;

					// A missing key reads as 0, so new players get the daily reminder.
					int session = PlayerPrefs.GetInt("sesiones");

					if(session < 5) {  // NOTIFICACION DIARIA CUANDO LLEVAS MENOS DE 5 SESIONES

						EtceteraAndroid.scheduleNotification( seconds_to_notif, LoadLanguage.gettext( "notif" + q), LoadLanguage.gettext("Play Z Hunter!"));
						
						
						DateTime fecha_daily = DateTime.Now.AddSeconds(seconds_to_notif);
						Debug.Log( "NOTIFICATION DAILY:" + fecha_daily );

					}
					
					#endregion


				} // END ALLOW NOTIFICATIONS


			} // END ALLOW TEMPORAL NOTIFICATIONS

		}


	}



}
