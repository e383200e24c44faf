using UnityEngine;
using System;

/// <summary>
/// Keeps the pack promoted in the news panel: the first pack with its own view that can be shown in the
/// player's region; checked every second so a closing window or a purchase replaces it.
/// </summary>
public class PacksManager : MonoBehaviour {

	public event Action OnNewPack;
	public GameObject CurrentOffer { get { return currentOffer; } }
	private GameObject currentOffer;
	private int current = -1;

	void Start()
	{
		if (!IAPManager.IAPlist_PRE_loaded) {
			IAPManager.Load_IAPs();
		}
		InvokeRepeating("check_pack", 0, 1f);
	}

	void check_pack()
	{
		int region = 0;
		for (int i = 1; i <= 5; i++) {
			if (SaveLoadData.loadInt("region_unlocked_" + i, 0) == 1) region = i;
		}
		int found = -1;
		for (int i = 0; i < IAPManager.NumPacks && found < 0; i++) {
			Pack p = IAPManager.GetPack(i);
			if (!string.IsNullOrEmpty(p.Prefab) && p.Region == region && IAPManager.CanBeShowed(i)) found = i;
		}
		if (found == current) return;
		if (currentOffer) Destroy(currentOffer);
		current = found;
		currentOffer = found >= 0 ? IAPManager.InstantiateSKPrefab(found) : null;
		if (OnNewPack != null) OnNewPack();
	}
}
