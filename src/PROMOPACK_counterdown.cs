/*
 * Shows a time-limited promo pack with a live countdown. On start the promo object is hidden. If
 * the IAP list is loaded, the code finds the first pack whose start/end window contains the time
 * since install, skipping the pack titled "STARTER PACK". It then shows the object and starts a
 * once-per-second countdown, which hides the object again when it reaches zero. show_starter_pack
 * hides the object and opens the coin shop through HeartsControl.
 */
using System;

using UnityEngine;

public class PROMOPACK_counterdown : MonoBehaviour {
	
	public GameObject starter_obj;
	public tk2dTextMesh countertext;
	public long diference_inseconds ;
	public long diference_inseconds_left ;
	int installdate;


	
	// Use this for initialization
	void Start () {
	
		starter_obj.SetActive(false);
		if(!IAPManager.IAPlist_PRE_loaded)return;

		
		installdate =  EncryptedPlayerPrefs.GetInt("install_date");
		long datenowinseconds = ConvertTime.convert_seconds(System.DateTime.Now);

		
		// Seconds since install; the loop compares it with StartIAP and EndIAP, so those act as
		// offsets from the install time, and both bounds are strict.
		diference_inseconds = datenowinseconds - installdate;

		
		for (int i = 0; i < IAPManager.NumPacks; i++) {
			
			
			if(IAPManager.StartIAP(i) < diference_inseconds && IAPManager.EndIAP(i) > diference_inseconds &&  IAPManager.GetTitle(i)!="STARTER PACK")
			{
				diference_inseconds_left = IAPManager.EndIAP(i) -diference_inseconds;
				
				
				Debug.Log("diference in seconds:"+diference_inseconds_left);

				
				if(diference_inseconds_left > 0)
				{
					Invoke("counterdown",0);
					starter_obj.SetActive(true);
					break;
				}
				
			}
		}
		

		
	}
	
	// Update is called once per frame
	void Update () {
	
		
	}
	
	
	void counterdown()
	{
		
		diference_inseconds_left = diference_inseconds_left -1;

		// Example: 3725 left drops to 3724, giving 1 hour, 124 % 60... minutes 124 / 60 = 2,
		// seconds 4, shown as "1:02:04"; hours are never zero-padded.
		int hours 	= 	(int)diference_inseconds_left/3600  ;
		int minutes =  	(int)diference_inseconds_left%3600/60 ;
		int seconds =	(int)diference_inseconds_left%3600%60;

		string secondsstr = seconds <= 9 ? "0" + seconds : ""+seconds;
		minutes = minutes <= 0 ? 0 : minutes;
		string minutesstr = minutes <= 9 ? "0" + minutes : ""+minutes;
		
		countertext.text = hours+":"+minutesstr+":"+secondsstr;
		countertext.Commit();
			
		if(diference_inseconds_left <= 0)
		{
			starter_obj.SetActive(false);
		}
		else
		{
			Invoke("counterdown",1.0f);
		}
		
	}
	
	
	void show_starter_pack(){
		
		starter_obj.SetActive(false);
		HeartsControl getcoin_script=FindObjectOfType(typeof(HeartsControl)) as HeartsControl;
		getcoin_script.show_coins_shop();
	}
}
