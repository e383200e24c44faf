/*
 * Downloads the game's asset bundle at the version set in DeadHunter, passing on each value the
 * loader yields so the caller sees the DownloadResult last, then logs that result.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleManager {

	public const string BUNDLE_URL = "http://downloads.example/zhunter/AssetBundles/android/ZHunterAssets.unity3d";

	public static IEnumerator GetAsset()
	{
		IEnumerator download = AssetBundleLoaderManager.downloadAssetBundle(BUNDLE_URL, DeadHunter.ZHunterAssetBundleVersion);
		object result = null;
		while(download.MoveNext())
		{
			result = download.Current;
			yield return result;
		}
		Debug.Log("ASSET BUNDLE " + DeadHunter.ZHunterAssetBundleVersion + ": " + result);
	}
}
