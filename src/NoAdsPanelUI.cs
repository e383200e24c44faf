/*
 * A news panel that hides itself and notifies a state change when a pack is purchased or the saved
 * "usuarioPago" value is 1. Clicking it opens the purchase store, reusing an existing
 * "uiIAPurchases" object or instantiating its prefab.
 */
using UnityEngine;

public class NoAdsPanelUI : NewsPanelUI {
	protected override void OnStart ()
	{
		base.OnStart();
		IAPManager.OnPackPurchased += HandleOnPackPurchased;			

		if(SaveLoadData.loadInt("usuarioPago", 0) == 1)
		{
			gameObject.SetActive(false);
			notifyStateChange();
		}
	}

	void HandleOnPackPurchased (string obj)
	{
		gameObject.SetActive(false);
		notifyStateChange();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		IAPManager.OnPackPurchased -= HandleOnPackPurchased;			
	}

	
	public void NoAds_OnClick () {
		GameObject dh = GameObject.Find("uiIAPurchases");
		if(!dh) {
			dh = Instantiate(Resources.Load("Prefabs/uiIAPurchases")) as GameObject;
			dh.name = "uiIAPurchases";
		}
		DHStorekit store = dh.GetComponent<DHStorekit>();
		if(store) {
			store.pre_load_store(3, null);
		}
	}
}
