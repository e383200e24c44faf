/*
 * Mirrors the iOS binding's public API for Android, but every member here has an empty body or
 * returns a default value. The Gravity properties all yield 0, both IsInterstitialCached methods
 * return false, and the binding-class and context lookups return null. As a result, calls routed
 * here have no effect, and a cache query always reports that nothing is cached.
 */
using UnityEngine;

//*********************************
// GAdsLibBindingAndroid
//*********************************

public class GAdsLibBindingAndroid : MonoBehaviour {

	//*********************************
	// Static
	//*********************************

	public class Gravity {
		/// <summary>
		/// Each gravity constant is computed through GetGravity on every read rather than being
		/// stored in a field.
		/// </summary>
		public  static int TOP      {
			get { return GetGravity("TOP");}
		}
		public  static int BOTTOM   {
			get { return GetGravity("BOTTOM");}
		}
		public  static int LEFT     {
			get { return GetGravity("LEFT");}
		}
		public  static int RIGHT    {
			get { return GetGravity("RIGHT");}
		}
		public  static int CENTER   {
			get { return GetGravity("CENTER");}
		}
	
		/// <summary>
		/// gravityName is ignored and 0 is returned. TOP, BOTTOM, LEFT, RIGHT and CENTER therefore
		/// all read as the same value.
		/// </summary>
		private static int GetGravity(string gravityName) {
			int answer = 0;
			return answer;
		}
	}

	//*********************************
	// Load
	//*********************************

	public static void LoadAdsConfig(string configUrl) {
	}

	public static void LoadAds(string jsonString) {
	}

	public static void LoadAdsTest(string jsonString) {
	}

	//*********************************
	// Banner
	//*********************************

	public static void StartServingAds(GAdsLibManager.AdPosition bannerPosition, GAdsLibManager.AdSize bannerSize) {
	}

	/// <summary>
	/// Takes the same arguments as the iOS overload, but the body does nothing with them.
	/// </summary>
	public static void StartServingAds(int x, int y, GAdsLibManager.AdSize bannerSize) {
	}

	public static void StopServingAds() {
	}

	//*********************************
	// Interstitial
	//*********************************

	public static void ShowInterstitial() {
	}

	public static void ShowInterstitial(string gameObjectName) {
	}

	public static void CacheInterstitial() {
	}

	public static void CacheInterstitial(string gameObjectName) {
	}

	/// <summary>
	/// Returns false unconditionally, so callers relying on this will never see a cached
	/// interstitial.
	/// </summary>
	public static bool IsInterstitialCached() {
		bool answer = false;
		return answer;
	}

	public static void ShowCachedInterstitial() {
	}

	public static void ShowCachedInterstitial(string gameObjectName) {
	}

	//*********************************
	// Banner private
	//*********************************

	private static void _startServingAds(int bannerPosition, int bannerSize) {
	}

	private static void _startServingAds(int x, int y, int bannerSize) {
	}

	private static void _stopServingAds() {
	}

	//*********************************
	// Interstitial private
	//*********************************

	private static void _showInterstitial() {
	}

	private static void _showInterstitial(string gameObjectName) {
	}

	private static void _cacheInterstitial() {
	}

	private static void _cacheInterstitial(string gameObjectName) {
	}

	private static bool _isInterstitialCached() {
		bool answer = false;
		return answer;
	}

	private static void _showCachedInterstitial() {
	}

	private static void _showCachedInterstitial(string gameObjectName) {
	}

	//*********************************
	// Load private
	//*********************************

	private static void _loadAds(string jsonString) {
	}

	private static void _loadAdsConfigCustom(string jsonString) {
	}

	private static void _loadAdsConfig(string configUrl) {
	}

	//*********************************
	// Private
	//*********************************

	private static AndroidJavaClass GetAdsLibBinding() {
		// AndroidJavaClass is Unity's wrapper for a Java class. This method always returns null,
		// so any caller must handle a null result.
		AndroidJavaClass answer = null;
		return answer;
	}

	private static AndroidJavaObject GetContext() {
		// Likewise returns null rather than an Android context object.
		AndroidJavaObject answer = null;
		return answer;
	}
}
