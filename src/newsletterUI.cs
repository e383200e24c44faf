/*
 * Popup that collects an email address for a newsletter. Accepting sends the typed text as an
 * escaped query parameter in a GET request, stores the address, and unlocks and equips secondary
 * weapon 2. The request coroutine then opens the shop scene showing that weapon. sendOne keeps
 * repeated accepts from sending more than once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Mail;

public class newsletterUI : MonoBehaviour {
	
	public tk2dUITextInput textinput;
	private string emailtext;
	private bool sendOne = false;
	private WWW w;
	
	void Start () 
	{
		DeadHunter.is_ui_window_opened = true;
	}
	
	void Update () 
	{
	
	}
	
	private void aceptar()
	{
		StartCoroutine(SendEmail());
		
		PlayerPrefs.SetString("emailnews",emailtext);
		SaveLoadData.saveInt ("id_arma_secundaria", 2,false);
		SaveLoadData.saveInt ("weapon_2_unlocked", 1,false);
		WeaponsManager.id_arma_secundaria = 2;
		
		DeadHunter.is_ui_window_opened = false;
	}
	
	private void rechazar()
	{
		DeadHunter.is_ui_window_opened = false;
		gameObject.SetActive (false);
	}
	private void update_levelname()
	{
		emailtext = textinput.Text;
		Debug.Log ("textinput:"+textinput.inputLabel.text+" is valid?"+IsEmail(emailtext));
	}
	
	bool IsEmail( string text)
	{
		bool ret = false;
		try
		{
			// MailAddress throws on text it cannot parse, and the catch turns that into false.
			MailAddress m = new MailAddress(text);
		     ret=  true;
		}
		catch
		{
			ret= false;
		}
		return ret;
	}
	
	public IEnumerator SendEmail()
    {
		if(!sendOne)
		{
			sendOne = true;
			
			string url = "http://newsletter.example/saveEmail.php?e="+WWW.EscapeURL(textinput.Text);
			Debug.Log("email newsletter url:"+url);
		    w = new WWW(url); 
			yield return w;
			// The shop scene loads whether or not the request failed; the result is only logged.
			cargaescena();
			if (w.error != null) 
			{
		        Debug.Log ("Error attempting to load email server txt: " + w.error);
		    } 
			else 
			{
				Debug.Log ("Hay respuesta! email server txt: " + w.text);
		    }
		}
    }
	
	private void cargaescena()
	{
		DeadHunter.shop_show_id_weapon=2;
		Application.LoadLevel ("tienda");
	}
}
