using UnityEngine;
using System.Collections;

//This class will synchronize the one time offers from the server
// The version is at first 1 meaning that the game will start with the offers it has builtin
// After that, if the synchronization is successful, the game will start with the latest
// available offers from the server
public class ServerOffersLoader : MonoBehaviour
{
	//This is the built-in version
	//After the first run the version from server is saved and used instead
	private const int BUILT_IN_VERSION = 1;
	
	//When was the last check for updates
	private const string VERSION_LASTCHECK = "offers_last_sync";
	
	//Vars starting with VERSION refers to the version text file
	//Vars starting with BUNDLE refers to the one time offers asset bundle file
	[SerializeField] private bool useLocalServer = true;
	[SerializeField] private bool checkForUpdatesAutomatically = true;
	private const bool FIXED_URL = true;
	/// <summary>
	/// One tick is 100 ns, so 864,000,000,000 ticks is 86,400 s.
	/// </summary>
	public const long TICKS_PER_CHECK = 864000000000L; // == 1 day
	private const string VERSION_REMOTE_SERVER_URL = "http://downloads.example/zhunter/AssetBundles/offers/android/version.txt";
	/// <summary>
	/// The local server path includes the language code; the remote one does not. Versions are
	/// saved under these URLs, so a change of language or server reads a separate stored version.
	/// </summary>
	private static string VERSION_LOCAL_SERVER_URL { get { return string.Format("http://127.0.0.1/android/{0}/version.txt", getCountry()); } }
	private const string BUNDLE_REMOTE_SERVER_URL = "http://downloads.example/zhunter/AssetBundles/offers/android/OneTimeOffers.unity3d";
	private static string BUNDLE_LOCAL_SERVER_URL { get { return string.Format("http://127.0.0.1/android/{0}/OneTimeOffers.unity3d", getCountry()); } }
	private static string bundle_name = string.Empty;
	public static string BUNDLE_NAME
	{
		get {
			return bundle_name;
		}
	}
	/// <summary>
	/// Static so the flag set after a download reaches the next Awake, even on another instance or
	/// scene.
	/// </summary>
	private static bool sync = false;
	
	private static string getCountry()
	{
		return langToCode();
	}
		
	/// <summary>
	/// Languages not listed, and Unknown, fall back to "en".
	/// </summary>
	private static string langToCode()
	{
		switch (Application.systemLanguage) {
		case SystemLanguage.Afrikaans: return "af";
		case SystemLanguage.Arabic: return "ar";
		case SystemLanguage.Basque: return "eu";
		case SystemLanguage.Belarusian: return "be";
		case SystemLanguage.Bulgarian: return "bg";
		case SystemLanguage.Catalan: return "ca";
		case SystemLanguage.Chinese: return "zh";
		case SystemLanguage.Czech: return "cs";
		case SystemLanguage.Danish: return "da";
		case SystemLanguage.Dutch: return "nl";
		case SystemLanguage.English: return "en";
		case SystemLanguage.Estonian: return "et";
		case SystemLanguage.Faroese: return "fo";
		case SystemLanguage.Finnish: return "fi";
		case SystemLanguage.French: return "fr";
		case SystemLanguage.German: return "de";
		case SystemLanguage.Greek: return "el";
		case SystemLanguage.Hebrew: return "he";
		case SystemLanguage.Hungarian: return "hu";
		case SystemLanguage.Icelandic: return "is";
		case SystemLanguage.Indonesian: return "id";
		case SystemLanguage.Italian: return "it";
		case SystemLanguage.Japanese: return "ja";
		case SystemLanguage.Korean: return "ko";
		case SystemLanguage.Latvian: return "lv";
		case SystemLanguage.Lithuanian: return "lt";
		case SystemLanguage.Norwegian: return "no";
		case SystemLanguage.Polish: return "pl";
		case SystemLanguage.Portuguese: return "pt";
		case SystemLanguage.Romanian: return "ro";
		case SystemLanguage.Russian: return "ru";
		case SystemLanguage.SerboCroatian: return "sr";
		case SystemLanguage.Slovak: return "sk";
		case SystemLanguage.Slovenian: return "sl";
		case SystemLanguage.Spanish: return "es";
		case SystemLanguage.Swedish: return "sv";
		case SystemLanguage.Thai: return "th";
		case SystemLanguage.Turkish: return "tr";
		case SystemLanguage.Ukrainian: return "uk";
		case SystemLanguage.Unknown: return "en";
		case SystemLanguage.Vietnamese: return "vi";
		default: return "en";
			
		}
	}
	
	void Awake()
	{
		// If there is not a version in the registry we will assume this is the first run
		if (GetCurrentLocalVersion() < BUILT_IN_VERSION) {
			ResetToBuiltIn ();
		}
		if (useLocalServer) {
			bundle_name = BUNDLE_LOCAL_SERVER_URL;
		} else {
			bundle_name = BUNDLE_REMOTE_SERVER_URL;		
		}
		// Consumed once: offers reload on the first Awake after a successful download, not in the
		// coroutine that fetched them.
		if (sync) {
			sync = false;				
			Debug.Log("[ServerOffersLoader] Synchronizing offers");
			OffersManager.Load_Offers();
		}
	}
	
	void Start()
	{
		if(checkForUpdatesAutomatically)
			StartCoroutine(CheckForUpdatesCoroutine());
	}
	
	public bool ExistsBundle()
	{
		// Still on the built-in version means no bundle is needed.
		return GetCurrentLocalVersion() <= BUILT_IN_VERSION || AssetBundleLoaderManager.getAssetBundle(bundle_name) != null;
	}
	
	//Tells whether a day has passed since the last check for new offers
	public bool IsTimeToCheck()
	{
		// Defaulting to now means a missing timestamp waits a full day, while the 0 stored by
		// ResetToBuiltIn makes the next check run at once.
		long lastcheck = SaveLoadData.LoadLong (VERSION_LASTCHECK, System.DateTime.Now.Ticks);
		return System.DateTime.Now.Ticks - lastcheck >= TICKS_PER_CHECK;
	}
	
	public void CheckForUpdates()
	{
		Debug.Log("[ServerOffersLoader] Time to look for an update?");
		if (IsTimeToCheck()) {
			Debug.Log("[ServerOffersLoader] Looking for updates");
			// Saved before downloading, so a failed attempt also waits a day.
			SaveLoadData.SaveLong (VERSION_LASTCHECK, System.DateTime.Now.Ticks);
			StartCoroutine(updateOffersFromServer());		
		} else {
			Debug.Log("[ServerOffersLoader] Not yet!");		
		}		
	}
	
	public IEnumerator CheckForUpdatesCoroutine()
	{
		if (IsTimeToCheck()) {
			// Keeps this component's object alive across scene loads while downloading;
			// Destroy(this) later removes only the component.
			DontDestroyOnLoad(this);
			Debug.Log("[ServerOffersLoader] Looking for updates");
			SaveLoadData.SaveLong(VERSION_LASTCHECK, System.DateTime.Now.Ticks);
			yield return StartCoroutine(updateOffersFromServer());
			Destroy(this);
		}
		yield break;
	}
	
	//We are setting the version to built-in then unloading the asset bundle
	public void ResetToBuiltIn()
	{
		string real_url = useLocalServer ? VERSION_LOCAL_SERVER_URL : VERSION_REMOTE_SERVER_URL;
		AssetBundleLoaderManager.Unload(useLocalServer ? BUNDLE_LOCAL_SERVER_URL : BUNDLE_REMOTE_SERVER_URL, true);
		SaveLoadData.saveInt(real_url, BUILT_IN_VERSION, !FIXED_URL);
		SaveLoadData.SaveLong (VERSION_LASTCHECK, 0);
	}
	
	// We really don't need this because sooner or later the offers will be sync
	// The only case where this is useful is when downloading some free currency afterwards
	public IEnumerator DownloadOffersFromServer()
	{	
		SaveLoadData.SaveLong (VERSION_LASTCHECK, System.DateTime.Now.Ticks);				
		string real_url = useLocalServer ? VERSION_LOCAL_SERVER_URL : VERSION_REMOTE_SERVER_URL;
		WWW www = new WWW(real_url);
		yield return www;
		int server_version;
		if (string.IsNullOrEmpty(www.error) && int.TryParse(www.text, out server_version)) {
			// Compared with the built-in version, not the stored one, so any server version above
			// it is downloaded again, and sync is not set here.
			if (server_version > BUILT_IN_VERSION) {
				Debug.Log("[ServerOffersLoader] Server version: " + server_version);
				string bundle_url = useLocalServer ? BUNDLE_LOCAL_SERVER_URL : BUNDLE_REMOTE_SERVER_URL;
				CoroutineWrapper cw = new CoroutineWrapper(this, AssetBundleLoaderManager.downloadAssetBundle (bundle_url, server_version));
				yield return cw.coroutine;
				var result = (CoroutineResult)cw.result;
				if (result == CoroutineResult.SUCCESS) {
					Debug.Log("[ServerOffersLoader] New version from server");
					SaveLoadData.saveInt (real_url, server_version, !FIXED_URL);
				}				
			}
		}	
		www.Dispose();
	}
	
	//This coroutine will check the version from the server and try to download it automatically
	//After that it will start the synchronization
	private IEnumerator updateOffersFromServer()
	{			
		string real_url = useLocalServer ? VERSION_LOCAL_SERVER_URL : VERSION_REMOTE_SERVER_URL;
		// Read before the request so the comparison uses the version from before this run.
		int local_version = GetCurrentLocalVersion(real_url);
		WWW www = new WWW(real_url);
		yield return www;
		int server_version;
		// A request error or non-integer body leaves the stored version unchanged until the next
		// daily check.
		if (string.IsNullOrEmpty(www.error) && int.TryParse(www.text, out server_version)) {
			if (server_version > local_version) {
				Debug.Log("[ServerOffersLoader] Server version: " + server_version);
				string bundle_url = useLocalServer ? BUNDLE_LOCAL_SERVER_URL : BUNDLE_REMOTE_SERVER_URL;
				CoroutineWrapper cw = new CoroutineWrapper(this, AssetBundleLoaderManager.downloadAssetBundle (bundle_url, server_version));
				yield return cw.coroutine;
				var result = (CoroutineResult)cw.result;
				if (result == CoroutineResult.SUCCESS) {
					Debug.Log("[ServerOffersLoader] New version from server. Sync next time");
					// Stored only after the bundle downloads, so a failed download is retried at
					// the next check.
					SaveLoadData.saveInt (real_url, server_version, !FIXED_URL);
					sync = true;
				}				
			}
		}
		www.Dispose();
	}
	
	public int GetCurrentLocalVersion()
	{
		string real_url = useLocalServer ? VERSION_LOCAL_SERVER_URL : VERSION_REMOTE_SERVER_URL;
		int local_version = SaveLoadData.loadInt(real_url, BUILT_IN_VERSION);
		return local_version;
	}
	
	private int GetCurrentLocalVersion(string url)
	{
		int local_version = SaveLoadData.loadInt(url, BUILT_IN_VERSION);
		return local_version;
	}
}
