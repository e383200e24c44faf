/*
 * Counts interstitial chances in PlayerPrefs and raises DeadHunter.show_admob once the count
 * reaches interstitial_every; showing an ad, cached or not, resets both the count and the flag.
 */
using UnityEngine;

/// <summary>
/// Interstitials: every interstitial_every-th chance one is due (DeadHunter.show_admob), cached
/// on request and shown through GAdsLibManager.
/// </summary>
public class admobScript : MonoBehaviour {

	public int interstitial_every = 3;

	public void AddInterstitialCounter(){
		PlayerPrefs.SetInt("interstitial_counter", PlayerPrefs.GetInt("interstitial_counter", 0) + 1);
		check_if_show_instertitial();
	}

	public void check_if_show_instertitial(){
		// With the default 3, the third AddInterstitialCounter call makes the count 3 and sets the
		// flag.
		DeadHunter.show_admob = PlayerPrefs.GetInt("interstitial_counter", 0) >= interstitial_every;
	}

	public void request_instertitial(){
		GAdsLibManager.CacheInterstitial(gameObject.name);
	}

	public void show_instertitial(){
		if(GAdsLibManager.IsInterstitialCached())
			GAdsLibManager.ShowCachedInterstitial(gameObject.name);
		else
			GAdsLibManager.ShowInterstitial(gameObject.name);
		PlayerPrefs.SetInt("interstitial_counter", 0);
		DeadHunter.show_admob = false;
	}
}
