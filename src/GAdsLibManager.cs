/*
 * Defines the ad enums shared by both bindings, the static ad entry points, and a lazily created
 * singleton that holds configuration URLs. Only LoadAndroidAdsConfig does any work: it logs the
 * URL and hands it to GAdsLibBindingAndroid.LoadAdsConfig. The other static methods have empty
 * bodies, and IsInterstitialCached returns false.
 */
using UnityEngine;

//*********************************
// GAdsLibManager
//*********************************

public class GAdsLibManager : MonoBehaviour {

	//*********************************
	//  Enums
	//*********************************

	public enum AdPosition {
		/// <summary>
		/// Positions are numbered by tens for the vertical band (0 top, 10 bottom, 20 center), plus
		/// 0, 1 or 2 for centred, left or right. For example, CenterRight is 20 + 2 = 22. Default
		/// sits outside this scheme at 99.
		/// </summary>
		Top = 0, TopLeft = 1, TopRight = 2,
		Bottom = 10, BottomLeft = 11, BottomRight = 12,
		Center = 20, CenterLeft = 21, CenterRight = 22,
		Default = 99
	}

	public enum AdSize {
		/// <summary>
		/// GAdsLibBinding casts these values to int for native code, so renumbering them changes
		/// what the iOS side receives.
		/// </summary>
		iPhonePortrait = 0,
		iPhoneLandscape = 1,
		iPadPortrait = 2,
		iPadLandscape = 3,
		Android = 4
	}

	//*********************************
	// Singleton
	//*********************************

	private static GAdsLibManager _instance;

	//*********************************
	// Static
	//*********************************

	private string configUrl;

	public static void LoadAndroidAdsConfig(string configUrl) {
		Debug.Log("[GAdsLibManager] Configuring ads in Android with URL: " + configUrl);
		// Forwards the parameter, not the instance's configUrl field.
		GAdsLibBindingAndroid.LoadAdsConfig(configUrl);
	}

	public static void LoadiOSAdsManager(string gameObjectName) {
	}

	public static void LoadAds(string jsonString) {
	}

	public static void LoadAdsTest(string jsonString) {
	}

	//*********************************
	// Static Banner
	//*********************************

	public static void StartServingAds(GAdsLibManager.AdPosition bannerPosition, GAdsLibManager.AdSize bannerSize) {
	}

	public static void StartServingAds(int x, int y, GAdsLibManager.AdSize bannerSize) {
	}
	
	public static void StopServingAds() {
	}

	//*********************************
	// Static Interstitial
	//*********************************

	public static void ShowInterstitial() {
	}

	public static void ShowInterstitial(string gameObjectName) {
	}

	public static void ShowInterstitialWithoutLoading(string adMobUnitId) {
	}

	public static void ShowInterstitialWithoutLoading(string adMobUnitId, string gameObjectName) {
	}

	public static void CacheInterstitial() {
	}

	public static void CacheInterstitial(string gameObjectName) {
	}

	public static bool IsInterstitialCached() {
		bool result = false;
		return result;
	}

	public static void ShowCachedInterstitial() {
	}

	public static void ShowCachedInterstitial(string gameObjectName) {
	}

	//*********************************
	// Singleton private methods
	//*********************************

	private GAdsLibManager() {
		// Init runs once for each construction, and Init's body is empty.
		Init();
	}

	private static GAdsLibManager GetInstance() {
		// Casting to object makes this a plain reference test, bypassing UnityEngine.Object's
		// overloaded == that treats destroyed objects as null.
		if ((object)_instance == null) {
			_instance = new GAdsLibManager();
		}
		return _instance;
	}

	private void Init() {
	}

	//*********************************
	// Accessors instance methods
 	//*********************************

	public static GAdsLibManager Instance {
		get {
			return GetInstance();
		}
	}

	public string ConfigUrl {
		set {
			// Every assignment is logged. The value is kept only on this instance, and no static
			// method here reads it.
			Debug.Log("[GAdsLibManager] Setting custom URL to: " + value);
			this.configUrl = value;
		}
		get {
			return this.configUrl;
		}
	}

	/// <summary>
	/// As public fields on a MonoBehaviour, these are serialized by Unity and editable in the
	/// Inspector; nothing in this class reads them.
	/// </summary>
	public string configUrlIphone;
	public string configUrlIpad;
	public string configUrlAndroid;
	public string configUrlAmazon;

}
