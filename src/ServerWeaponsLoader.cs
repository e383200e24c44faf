/*
 * Keeps a downloadable weapons asset bundle in step with a version number published by a server.
 * Awake picks the bundle address and resets any stored version below the built-in one. Start may
 * then run a coroutine that, once a day has passed since the last stored check, fetches the
 * server's version text. If that number is higher, it downloads the bundle through
 * AssetBundleLoaderManager and stores the new number. The stored version is keyed by the version
 * address, and the static sync flag set after a successful download makes the next Awake call
 * WeaponsManager.Load_armas.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ServerWeaponsLoader : MonoBehaviour 
{

    /// <summary>
    /// Floor for the stored version: Awake resets anything lower, and it is the default whenever
    /// nothing is stored yet.
    /// </summary>
    private const int BUILT_IN_VERSION = 1;                     // Para que no baje de aqui
    /// <summary>
    /// Preference key holding the tick count of the last update check.
    /// </summary>
    private const string VERSION_LASTCHECK = "weapons_last_sync";
    private const bool FIXED_URL = true;
    /// <summary>
    /// DateTime ticks are 100 ns, so 864,000,000,000 ticks is 86,400 seconds, one day between
    /// checks.
    /// </summary>
    public const long TICKS_PER_CHECK = 864000000000L;

    private const string VERSION_REMOTE_SERVER_URL = "http://content.example/zhunter/AssetBundles/weapons/android/version.txt";
    /// <summary>
    /// The local addresses insert the two-letter code from getCountry, so a Spanish system gets an
    /// es path segment and therefore its own stored version key.
    /// </summary>
    private static string VERSION_LOCAL_SERVER_URL { get { return string.Format("http://127.0.0.1/android/weapons/{0}/version.txt", getCountry()); } }

    private const string BUNDLE_REMOTE_SERVER_URL = "http://content.example/zhunter/AssetBundles/weapons/android/WeaponsBundle.unity3d";
    private static string BUNDLE_LOCAL_SERVER_URL { get { return string.Format("http://127.0.0.1/android/weapons/{0}/WeaponsBundle.unity3d", getCountry()); } }

    /// <summary>
    /// Set in Awake from useLocalServer; it stays empty until some instance has run Awake.
    /// </summary>
    private static string bundle_name = string.Empty;

    /// <summary>
    /// Static so it outlives this component, which destroys itself after an automatic check; set
    /// after a download and consumed by the next Awake.
    /// </summary>
    private static bool sync = false; // Para saber si hay que sincronizar

    public static string BUNDLE_NAME {get { return bundle_name; }} 

    [SerializeField]
    private bool useLocalServer = true;

    [SerializeField]
    private bool checkForUpdatesAutomatically = true;

    /// <summary>
    /// Reads the stored version under the given key, falling back to BUILT_IN_VERSION.
    /// </summary>
    private int GetCurrentLocalVersion(string url)
    {
        int version = SaveLoadData.loadInt(url, BUILT_IN_VERSION);
        return version;
    }

    private static string getCountry()
    {
        return langToCode();
    }

    static private string langToCode()
    {
        // Unknown and any language not listed fall back to en; SerboCroatian maps to sr.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans:
                return "af";
            case SystemLanguage.Arabic:
                return "ar";
            case SystemLanguage.Basque:
                return "eu";
            case SystemLanguage.Belarusian:
                return "be";
            case SystemLanguage.Bulgarian:
                return "bg";
            case SystemLanguage.Catalan:
                return "ca";
            case SystemLanguage.Chinese:
                return "zh";
            case SystemLanguage.Czech:
                return "cs";
            case SystemLanguage.Danish:
                return "da";
            case SystemLanguage.Dutch:
                return "nl";
            case SystemLanguage.English:
                return "en";
            case SystemLanguage.Estonian:
                return "et";
            case SystemLanguage.Faroese:
                return "fo";
            case SystemLanguage.Finnish:
                return "fi";
            case SystemLanguage.French:
                return "fr";
            case SystemLanguage.German:
                return "de";
            case SystemLanguage.Greek:
                return "el";
            case SystemLanguage.Hebrew:
                return "he";
            case SystemLanguage.Hungarian:
                return "hu";
            case SystemLanguage.Icelandic:
                return "is";
            case SystemLanguage.Indonesian:
                return "id";
            case SystemLanguage.Italian:
                return "it";
            case SystemLanguage.Japanese:
                return "ja";
            case SystemLanguage.Korean:
                return "ko";
            case SystemLanguage.Latvian:
                return "lv";
            case SystemLanguage.Lithuanian:
                return "lt";
            case SystemLanguage.Norwegian:
                return "no";
            case SystemLanguage.Polish:
                return "pl";
            case SystemLanguage.Portuguese:
                return "pt";
            case SystemLanguage.Romanian:
                return "ro";
            case SystemLanguage.Russian:
                return "ru";
            case SystemLanguage.SerboCroatian:
                return "sr";
            case SystemLanguage.Slovak:
                return "sk";
            case SystemLanguage.Slovenian:
                return "sl";
            case SystemLanguage.Spanish:
                return "es";
            case SystemLanguage.Swedish:
                return "sv";
            case SystemLanguage.Thai:
                return "th";
            case SystemLanguage.Turkish:
                return "tr";
            case SystemLanguage.Ukrainian:
                return "uk";
            case SystemLanguage.Unknown:
                return "en";
            case SystemLanguage.Vietnamese:
                return "vi";
            default:
                return "en";
        }
    }
    void Awake()
    {
        // A stored version below the floor, for example 0, unloads the bundle and rewrites both
        // the stored version and the last-check time.
        if (GetCurrentLocalVersion() < BUILT_IN_VERSION)
        {
            ResetToBuiltIn();
        }
        
        if (useLocalServer)
        {
            bundle_name = BUNDLE_LOCAL_SERVER_URL;
        }
        else
        {
            bundle_name = BUNDLE_REMOTE_SERVER_URL;
        }

        // The flag is cleared before loading, so each successful download triggers exactly one
        // reload.
        if (sync)
        {
            sync = false;
            Debug.Log("[ServerWeaponsLoader] Synchronizing weapons");
            WeaponsManager.Load_armas();
        }
    }

    void Start()
    {
        if (checkForUpdatesAutomatically)
        {
            StartCoroutine(CheckForUpdatesCoroutine());   
        }   
        
    }

    public bool ExistsBundle()
    {
        // True when no newer version was ever stored, since the built-in weapons then suffice, or
        // when the bundle manager holds a bundle under bundle_name.
        return GetCurrentLocalVersion() <= BUILT_IN_VERSION || AssetBundleLoaderManager.getAssetBundle(bundle_name) != null;
    }

    public bool IsTimeToCheck()
    {
        // With no stored time the default is now, so the difference is about zero and the first
        // call returns false.
        long lastCheck = SaveLoadData.LoadLong(VERSION_LASTCHECK, DateTime.Now.Ticks);

        return DateTime.Now.Ticks - lastCheck >= TICKS_PER_CHECK;
    }

    public void CheckForUpdates()
    {
        Debug.Log("[ServerWeaponsLoader] Time to look for an update?");

        if (IsTimeToCheck())
        {
            Debug.Log("[ServerWeaponsLoader] Looking for updates");

            // The time is saved before the download starts, so a failed download still waits a
            // full interval before the next attempt.
            SaveLoadData.SaveLong(VERSION_LASTCHECK, DateTime.Now.Ticks);
            StartCoroutine(updateWeaponsFromServer());
        }
        else
        {
            Debug.Log("[ServerWeaponsLoader] Not yet!");
        }

    }

    public IEnumerator CheckForUpdatesCoroutine()
    {
        if (IsTimeToCheck())
        {
            // Keeps the object alive across scene loads while the download runs; the component
            // removes itself once it finishes.
            DontDestroyOnLoad(this);

            Debug.Log("[ServerWeaponsLoader] Looking for updates");

            SaveLoadData.SaveLong(VERSION_LASTCHECK, DateTime.Now.Ticks);
            yield return StartCoroutine(updateWeaponsFromServer());

            Destroy(this);
        }
    }

    public void ResetToBuiltIn()
    {
        string url = useLocalServer ? VERSION_LOCAL_SERVER_URL : VERSION_REMOTE_SERVER_URL;
        // Unloads the bundle for the current server choice, then stores the built-in version and a
        // last check of 0, which makes IsTimeToCheck true on its next call.
        AssetBundleLoaderManager.Unload(useLocalServer ? BUNDLE_LOCAL_SERVER_URL : BUNDLE_REMOTE_SERVER_URL, true);
        SaveLoadData.saveInt(url, BUILT_IN_VERSION, false);
        SaveLoadData.SaveLong(VERSION_LASTCHECK, 0);
    }


    public IEnumerator DownloadWeaponsFromServer() // Para iniciar la descarga al principiode juego 
    {
        // Unlike updateWeaponsFromServer, this path is not gated by IsTimeToCheck, compares
        // against BUILT_IN_VERSION rather than the stored version, and never sets sync.
        SaveLoadData.SaveLong(VERSION_LASTCHECK, DateTime.Now.Ticks);

        string url = useLocalServer ? VERSION_LOCAL_SERVER_URL : VERSION_REMOTE_SERVER_URL;


        WWW www = new WWW(url);

        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            // A body that is not an integer makes int.Parse throw and ends the coroutine without
            // storing anything.
            int serverVersion = int.Parse(www.text);
            if (serverVersion > BUILT_IN_VERSION)
            {
                Debug.Log("[ServerWeaponsLoader] Server version: " + serverVersion);

                string bundleUrl = useLocalServer ? BUNDLE_LOCAL_SERVER_URL : BUNDLE_REMOTE_SERVER_URL;

                CoroutineWrapper downloadCoroutine = new CoroutineWrapper(this, AssetBundleLoaderManager.downloadAssetBundle(bundleUrl, serverVersion));

                yield return downloadCoroutine.coroutine;

                if ((DownloadResult)downloadCoroutine.result == DownloadResult.Success)
                {
                    Debug.Log("[ServerWeaponsLoader] New version from server");

                    SaveLoadData.saveInt(url, serverVersion, false);
                }
            }
        }

    }


    private IEnumerator updateWeaponsFromServer() // Para iniciar la descarga al principiode juego 
    {
        string url = useLocalServer ? VERSION_LOCAL_SERVER_URL : VERSION_REMOTE_SERVER_URL;
        int localVersion = GetCurrentLocalVersion(url);

        WWW www = new WWW(url);

        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            int serverVersion = int.Parse(www.text);
            // Equal or lower server numbers download nothing; for example, stored 2 and server 3
            // downloads version 3.
            if (serverVersion > localVersion)
            {
                Debug.Log("[ServerWeaponsLoader] Server version: " + serverVersion);

                string bundleUrl = useLocalServer ? BUNDLE_LOCAL_SERVER_URL : BUNDLE_REMOTE_SERVER_URL;

                CoroutineWrapper downloadCoroutine = new CoroutineWrapper(this, AssetBundleLoaderManager.downloadAssetBundle(bundleUrl, serverVersion));

                yield return downloadCoroutine.coroutine;

                if ((DownloadResult)downloadCoroutine.result == DownloadResult.Success)
                {
                    Debug.Log("[ServerWeaponsLoader] New version from server. Sync next time");

                    // The new version is recorded only on success, so a failed download is retried
                    // on a later check.
                    SaveLoadData.saveInt(url, serverVersion, false);
                    // The weapons are not reloaded now; the next Awake does it.
                    sync = true;
                }
            }
        }

    }

    /// <summary>
    /// Stored version for the current server choice, keyed by its version address; defaults to
    /// BUILT_IN_VERSION.
    /// </summary>
    public int GetCurrentLocalVersion()
    {
        string url = useLocalServer ? VERSION_LOCAL_SERVER_URL : VERSION_REMOTE_SERVER_URL;
        int version = SaveLoadData.loadInt(url, BUILT_IN_VERSION);
        return version;
    }

}
