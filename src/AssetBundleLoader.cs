/*
 * Starts AssetBundleManager.GetAsset as a coroutine once the cache is ready, unless the
 * loadAssetBundle preference is 0. The stored bundle version and a missing key both default to 1.
 */
using UnityEngine;

public class AssetBundleLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {

		if( !Caching.ready ) {
			Debug.Log("NO Caching READY");
			return;
		}

		if(PlayerPrefs.GetInt("loadAssetBundle", 1) == 0) {
			
			Debug.Log("NO LOAD ASSET BUNDLE");
			return; // DESACTIVAMOS CARGA ASSETBUNDLE PARA TEST
		}
		
		DeadHunter.ZHunterAssetBundleVersion = PlayerPrefs.GetInt("AssetBundleVersion", 1);
		
		StartCoroutine(AssetBundleManager.GetAsset());



	}
	


}
