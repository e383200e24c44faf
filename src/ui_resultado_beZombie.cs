/*
 * Shows the result screen after a zombie-mode round and pays the player for it. Start shows a
 * full-screen ad, subscribes four SponsorPay plugin events, hides the in-game zombie UI, picks a
 * title from the round outcome and computes the coin total. One second later cobrar credits those
 * coins and offers a video for half as many extra coins. That bonus arrives either through the
 * plugin result event, guarded by requestingvideo and extra_premio_unavez, or through the ad
 * callback set in go_video_reward. OnDisable removes the same four handlers that Start adds.
 */
using UnityEngine;

public class ui_resultado_beZombie : MonoBehaviour {
	
	private ZombieMultiplayerControl myzombieControl;
	public tk2dTextMesh title_text;
	
	
	public moneycontrol mymoneycontrol;
	public tk2dTextMesh humans_text;
	public tk2dTextMesh time_text;
	public tk2dTextMesh total_text;
	/// <summary>
	/// Round reward: 50 coins per bitten human plus 100 when every human was bitten; set in Start,
	/// credited in cobrar.
	/// </summary>
	int dinerototal;
	public GameObject perfect_obj;
	
	public GameObject extra_premio_obj;
	public tk2dTextMesh extra_premio_text;
	public tk2dTextMesh extra_premio_title_text;
	/// <summary>
	/// Half the round reward rounded down, set in cobrar and paid once a video result or ad
	/// callback arrives.
	/// </summary>
	public int extra_coins;
	
	private SponsorPay.SponsorPayPlugin _sponsorpay;
	
	private string fyber_credentialsToken = string.Empty;
	
	void go_video_reward()
	{

		
		Adunion4Unity.Instance.ShowVideoAd("14");

		// This callback credits extra_coins directly, without the requestingvideo and
		// extra_premio_unavez checks of the plugin path.
		AdVedioCallBack.Instance.SetCallback(DoubleReawrdZomieCallback);
	}
	
	private void startFYBERSDK()
	{
		string token = _sponsorpay.Start( DeadHunter.fyber_appId, SystemInfo.deviceUniqueIdentifier, DeadHunter.fyber_secret );
		fyber_credentialsToken = !string.IsNullOrEmpty( token ) ? fyber_credentialsToken : string.Empty;
		
	}
	
	
	/// <summary>
	/// True from the moment the plugin is asked to start a video until its result arrives; stops a
	/// second offer response from starting another video and makes OnMBEResultReceived ignore
	/// unrequested results.
	/// </summary>
	bool requestingvideo = false;
	
	void show_video()
	{
		// Acts only while requestingvideo is true; otherwise this call does nothing.
		OnMBEResultReceived ("Success");
	}
	
	#region SPONSORPAY
	public void OnSPBrandEngageResponseReceived(bool offersAvailable)
	{
		if(offersAvailable)
		{
			if(!requestingvideo)
			{
				
				Debug.Log("VER VIDEO OFERTA");
				_sponsorpay.StartBrandEngage();
				
				requestingvideo = true;

			}
			
		}
		else{
			Debug.Log("OFERTA NO VISTA!");

			// No offer: relabel the panel and disable its collider so the offer can no longer be
			// tapped.
			extra_premio_title_text.text = LoadLanguage.gettext("NO VIDEO AVAILABLE");
			extra_premio_title_text.Commit();

			if(extra_premio_obj.collider)
			{
				extra_premio_obj.collider.enabled = false;
			}
		}
	}
	
	public void OnSPBrandEngageErrorReceived(string message)
	{
		// Re-allows temporary notifications, then shows the same unavailable state as the no-offer
		// case.
		DeadHunter.allow_temp_notifications = true;
		Debug.Log("Error Al recibir el video de fyber : " + message);

		extra_premio_title_text.text = LoadLanguage.gettext("NO VIDEO AVAILABLE");
		extra_premio_title_text.Commit();
			
		if(extra_premio_obj.collider)
		{
			extra_premio_obj.collider.enabled = false;
		}
	}
	
	
	public void OnNativeExceptionReceivedFromSDK(string message)
	{
		Debug.Log("ERROR EN FYBER:" + message);

		extra_premio_title_text.text = LoadLanguage.gettext("NO VIDEO AVAILABLE");
		extra_premio_title_text.Commit();
			
		if(extra_premio_obj.collider)
		{
			extra_premio_obj.collider.enabled = false;
		}
			
	}
	
	public void OnMBEResultReceived(string message)
	{
		if(requestingvideo)
		{
			requestingvideo=false;
			Debug.Log("OFERTA VISTA!:" + message);
			
			// An aborted video earns nothing; any other message counts as watched.
			if(message != "CLOSE_ABORTED")
			{

				// Pays the bonus at most once per screen even if several results arrive.
				if(!extra_premio_unavez)
				{
					extra_premio_unavez = true;
					if(mymoneycontrol)
					{
						mymoneycontrol.sumacoins(extra_coins,false);
					}
					
					extra_premio_title_text.text = LoadLanguage.gettext("EXTRA REWARD!");
					extra_premio_title_text.Commit();
					
					extra_premio_obj.SetActive(false);
					
				}
			}
		}
	}
	
	private bool extra_premio_unavez = false;
	
	void OnDisable()
	{
		_sponsorpay.OnBrandEngageRequestResponseReceived -= OnSPBrandEngageResponseReceived;
		_sponsorpay.OnBrandEngageRequestErrorReceived -= OnSPBrandEngageErrorReceived;
		_sponsorpay.OnNativeExceptionReceived -= OnNativeExceptionReceivedFromSDK;
		_sponsorpay.OnBrandEngageResultReceived -= OnMBEResultReceived;
	}
	#endregion
	
	// Use this for initialization
	void Start () {

		
		Adunion4Unity.Instance.ShowFullScreenAd("12");
		
		_sponsorpay = SponsorPayPluginMonoBehaviour.PluginInstance;
		_sponsorpay.OnBrandEngageRequestResponseReceived += OnSPBrandEngageResponseReceived;
		_sponsorpay.OnBrandEngageRequestErrorReceived += OnSPBrandEngageErrorReceived;
		_sponsorpay.OnNativeExceptionReceived += OnNativeExceptionReceivedFromSDK;
		_sponsorpay.OnBrandEngageResultReceived += OnMBEResultReceived;
		
		// Found by scene search; when absent, the title keeps its existing text and dinerototal
		// stays 0, so no video is offered.
		myzombieControl = (ZombieMultiplayerControl)GameObject.FindObjectOfType(typeof(ZombieMultiplayerControl));
		
		if(myzombieControl)
		{
			myzombieControl.beZombieUI.SetActive(false);
		}
		
		if(!mymoneycontrol)
		{
			mymoneycontrol = (moneycontrol)GameObject.FindObjectOfType(typeof(moneycontrol));
		}
		
		
		if(myzombieControl)
		{
			// Checked in this order, so a round where life and time both ran out reads YOU DIED;
			// if none holds, title_text keeps its prior text.
			if(myzombieControl.life<= 0 )
			{
				title_text.text = LoadLanguage.gettext("YOU DIED");
			}
			else
			if(myzombieControl.TimerCounterDown<=0 )
			{
				title_text.text = LoadLanguage.gettext("TIME OUT");
			}
			else
			if(myzombieControl.humanos_maximo <= myzombieControl.humanos_mordidos )
			{
				title_text.text = LoadLanguage.gettext("COMPLETED");
			}
		
			title_text.Commit();
		
			humans_text.text = myzombieControl.humanos_mordidos +" x 50";
			humans_text.Commit();
		
			// Example: 8 of 10 humans bitten gives 400 coins; 10 of 10 gives 500 plus the 100
			// perfect bonus, 600.
			dinerototal = (myzombieControl.humanos_mordidos * 50 );
		
			if(myzombieControl.humanos_mordidos>=myzombieControl.humanos_maximo)
			{
				dinerototal = dinerototal + 100 ;
				perfect_obj.SetActive(true);
			}
		}
		
		if(DeadHunter.sendGA)
		{
			DeadHunter.counter_playbeZombie++;
			// The event name is built from the localized title text, so it varies with the
			// language.
			GameAnalyticsSDK.GA_Design.NewEvent("BeZombie:Result:"+title_text.text);
		}
		
		total_text.text = dinerototal+"";
		total_text.Commit();
		
		// Payment and the video offer wait one second after the screen appears.
		Invoke("cobrar",1);
	}
	
	void cobrar()
	{
		if(mymoneycontrol){
			mymoneycontrol.sumacoins(dinerototal,false);
		}
		
		#region OFRECER VER VIDEO
		if(dinerototal>0)
		{
			extra_premio_obj.SetActive(true);
			
			extra_premio_title_text.text = LoadLanguage.gettext("SEE VIDEO AND GET");
			extra_premio_title_text.Commit();
			
			// Example: a 600 total offers FloorToInt(300) = 300 extra coins; a 50 total offers 25.
			extra_coins = Mathf.FloorToInt(dinerototal*0.5f);
			extra_premio_text.text = "+"+extra_coins+"";
			extra_premio_text.Commit();
		}
		#endregion
		
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void salir()
	{
		
		// Both multiplayer flags are cleared before loading so the main scene does not find zombie
		// multiplayer mode still set.
		DeadHunter.MODE_MULTIPLAYER = false;
		DeadHunter.MODE_MULTIPLAYER_ISZOMBIE = false;
		
		Application.LoadLevel("main");
	}

	public void DoubleReawrdZomieCallback()
	{
		mymoneycontrol.sumacoins(extra_coins,false);
		
		extra_premio_title_text.text = LoadLanguage.gettext("EXTRA REWARD!");
		extra_premio_title_text.Commit();
		
		extra_premio_obj.SetActive(false);
	}
}
