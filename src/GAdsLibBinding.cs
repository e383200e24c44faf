/*
 * Forwards ad requests from C# to native functions linked into the iOS player through P/Invoke.
 * Every public wrapper first checks that the app is running as an iPhone player and otherwise does
 * nothing, so the same calls can run in the editor or on other platforms without touching the
 * native symbols. Enum arguments are cast to their int values before they reach native code.
 * String arguments such as a GameObject name or an ad unit id are passed through unchanged.
 */
using UnityEngine;
using System.Runtime.InteropServices;

//*********************************
// GAdsLibBinding
//*********************************

public class GAdsLibBinding : MonoBehaviour {

	/// <summary>
	/// "__Internal" makes Unity resolve these functions against code statically linked into the iOS
	/// app rather than a separate library. Each extern name must match the native symbol exactly,
	/// spelling included.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void _loadAdManager(string gameObjectName);

	[DllImport ("__Internal")]
	private static extern void _startServingAdsWithPosition(int bannerPosition, int bannerSize);

	[DllImport ("__Internal")]
	private static extern void _startServingAds(int x, int y, int bannerSize);

	[DllImport ("__Internal")]
	private static extern void _stopServingAds();

	[DllImport ("__Internal")]
	private static extern void _showIntersital();

	[DllImport ("__Internal")]
	private static extern void _showIntersitalWithCallBack(string gameObjectName);

	[DllImport ("__Internal")]
	private static extern void _showIntersitalNOLoading(string adMobId);

	[DllImport ("__Internal")]
	private static extern void _showIntersitalNOLoadingWithCallBack(string adMobId, string gameObjectName);

	[DllImport ("__Internal")]
	private static extern void _cacheIntersital();

	[DllImport ("__Internal")]
	private static extern void _cacheIntersitalWithCallBack(string gameObjectName);

	[DllImport ("__Internal")]
	private static extern bool _isInterstitialCached();

	[DllImport ("__Internal")]
	private static extern void _showCachedIntersital();

	[DllImport ("__Internal")]
	private static extern void _showCachedIntersitalWithCallBack(string gameObjectName);

	//*********************************
	// Load
	//*********************************

	public static void LoadAdManager(string gameObjectName) {
		// The platform check matters because the native entry points exist only in the iOS build.
		// Calling them anywhere else would fail at runtime instead of silently doing nothing.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_loadAdManager(gameObjectName);
		}
	}

	//*********************************
	// Banner
	//*********************************

	public static void StartServingAds(GAdsLibManager.AdPosition bannerPosition, GAdsLibManager.AdSize bannerSize) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// Enums cross the boundary as raw ints, so AdPosition.BottomRight arrives as 12 and
			// AdSize.iPadLandscape as 3. The native side must use the same numbering.
			_startServingAdsWithPosition((int)bannerPosition, (int)bannerSize);
		}
	}

	public static void StartServingAds(int x, int y, GAdsLibManager.AdSize bannerSize) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// x and y are forwarded as given; their unit and origin are whatever the native
			// function takes them to be.
			_startServingAds(x, y, (int)bannerSize);
		}
	}

	public static void StopServingAds() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_stopServingAds();
		}
	}

	//*********************************
	// Interstitial
	//*********************************

	public static void ShowInterstitial() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_showIntersital();
		}
	}

	public static void ShowInterstitial(string gameObjectName) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_showIntersitalWithCallBack(gameObjectName);
		}
	}

	public static void ShowInterstitialWithoutLoading(string adMobId) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// The ad unit id is handed over as-is, with no check for null or empty.
			_showIntersitalNOLoading(adMobId);
		}
	}

	public static void ShowInterstitialWithoutLoading(string adMobId, string gameObjectName) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_showIntersitalNOLoadingWithCallBack(adMobId, gameObjectName);
		}
	}

	public static void CacheInterstitial() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_cacheIntersital();
		}
	}

	public static void CacheInterstitial(string gameObjectName) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_cacheIntersitalWithCallBack(gameObjectName);
		}
	}

	public static bool IsInterstitialCached() {
		bool answer = false;
		// Off iOS the native query is skipped and the default false is returned. Callers therefore
		// see "nothing cached" rather than an error.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			answer = _isInterstitialCached();
		}
		return answer;
	}

	public static void ShowCachedInterstitial() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_showCachedIntersital();
		}
	}

	public static void ShowCachedInterstitial(string gameObjectName) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_showCachedIntersitalWithCallBack(gameObjectName);
		}
	}

}
