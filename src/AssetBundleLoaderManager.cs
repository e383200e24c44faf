/*
 * Downloads an asset bundle once into a folder under persistentDataPath, naming each file by the
 * MD5 hex of its URL, then "_" and a version number, and loads the highest cached version on
 * request. Loaded bundles live in a static dictionary keyed by file path, which getAssetBundle
 * fills and Unload empties. downloadAssetBundle is a coroutine whose last yielded value is a
 * DownloadResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class AssetBundleLoaderManager {

	private static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

	static string cacheprefix(string url)
	{
		using(MD5 md5 = MD5.Create())
		{
			// BitConverter writes the 16 hash bytes as pairs joined by dashes; removing the dashes
			// leaves 32 hex characters.
			byte[] h = md5.ComputeHash(Encoding.UTF8.GetBytes(url));
			return System.BitConverter.ToString(h).Replace("-", string.Empty) + "_";
		}
	}

	static string cachefolder()
	{
		return Application.persistentDataPath + "/AssetBundles/";
	}

	public static IEnumerator downloadAssetBundle(string url, int version)
	{
		string path = cachefolder() + cacheprefix(url) + version;
		// A file already present for this URL and version skips the network entirely.
		if(!File.Exists(path))
		{
			WWW www = new WWW(url);
			yield return www;
			if(!string.IsNullOrEmpty(www.error))
			{
				Debug.Log("[AssetBundleLoaderManager] " + url + ": " + www.error);
				yield return DownloadResult.Failure;
				yield break;
			}
			// Unloading first deletes every older cached version of the URL and unloads their
			// bundles, so after the write only the new version is on disk.
			Unload(url, false);
			Directory.CreateDirectory(cachefolder());
			File.WriteAllBytes(path, www.bytes);
			www.Dispose();
		}
		AssetBundle bundle = getAssetBundle(url);
		// A file that will not load as a bundle is deleted with the rest of the URL's files, so
		// the next call downloads it again.
		if(bundle == null) Unload(url, false);
		yield return bundle != null ? DownloadResult.Success : DownloadResult.Failure;
	}

	public static AssetBundle getAssetBundle(string url)
	{
		if(!Directory.Exists(cachefolder())) return null;
		string newest = null;
		int newestversion = -1;
		foreach(string f in Directory.GetFiles(cachefolder(), cacheprefix(url) + "*"))
		{
			int v;
			// The version is the text after the last underscore: "…_12" gives 12; names that do
			// not parse are skipped.
			if(int.TryParse(f.Substring(f.LastIndexOf('_') + 1), out v) && v > newestversion)
			{
				newestversion = v;
				newest = f;
			}
		}
		if(newest == null) return null;
		AssetBundle bundle;
		// A cached entry that compares equal to null is loaded from the file again.
		if(!bundles.TryGetValue(newest, out bundle) || bundle == null)
		{
			bundle = AssetBundle.CreateFromFile(newest);
			bundles[newest] = bundle;
		}
		return bundle;
	}

	public static void Unload(string url, bool unloadAllLoadedObjects)
	{
		if(!Directory.Exists(cachefolder())) return;
		foreach(string f in Directory.GetFiles(cachefolder(), cacheprefix(url) + "*"))
		{
			AssetBundle bundle;
			if(bundles.TryGetValue(f, out bundle) && bundle != null) bundle.Unload(unloadAllLoadedObjects);
			bundles.Remove(f);
			File.Delete(f);
		}
	}
}
