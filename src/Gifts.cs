using UnityEngine;
using System;

/// <summary>
/// Gifts handed out when the main menu starts, before the weapons are built.
/// </summary>
public class Gifts
{
	const int ID_UPM5 = 18;

	bool giftOpened;

	public bool GiftOpened
	{
		get { return giftOpened; }
	}

	/// <summary>
	/// The UPM5 (MP5 in the weapons list) is free once its region 4 is unlocked.
	/// </summary>
	public void UnlockUPM5ForFree()
	{
		if (SaveLoadData.loadInt("region_unlocked_4", 0) == 1 && SaveLoadData.loadInt("weapon_" + ID_UPM5 + "_unlocked", 0) == 0) {
			SaveLoadData.saveInt("weapon_" + ID_UPM5 + "_unlocked", 1, false);
		}
	}

	/// <summary>
	/// The welcome gift (M16) set up at install (gifm16) opens only once, while the gift campaign lasts and weapon 2 is locked.
	/// </summary>
	public void UnlockM16WelcomeGift()
	{
		giftOpened = false;
		if (DeadHunter.ALLOW_M16GIFT && PlayerPrefs.GetInt("gifm16", 0) == 1 && SaveLoadData.loadInt("weapon_2_unlocked", 0) == 0) {
			PlayerPrefs.SetInt("gifm16", 0);
			GameObject gift = MonoBehaviour.Instantiate(Resources.Load("Prefabs/ui_welcomegift")) as GameObject;
			gift.name = "ui_welcomegift";
			giftOpened = true;
		}
	}

	/// <summary>
	/// Ends the 10-minute firestorm trial: the previous primary weapon and weapon 24 levels come back.
	/// </summary>
	public void UnlockFireStorm()
	{
		if (!PlayerPrefs.HasKey("appoxeefirestorm_datefin") || ConvertTime.convert_seconds(DateTime.Now) < PlayerPrefs.GetInt("appoxeefirestorm_datefin")) {
			return;
		}
		PlayerPrefs.DeleteKey("appoxeefirestorm_datefin");

		int lastweaponprimaria = SaveLoadData.loadInt("lastweaponprimaria", 0);
		SaveLoadData.saveInt("id_arma_primaria", lastweaponprimaria, false);
		SaveLoadData.saveInt("id_arma_selected", lastweaponprimaria, false);
		foreach (string mejora in new string[] { "power", "stability", "capacity", "zoom" }) {
			SaveLoadData.saveInt("status_weapon_24_" + mejora, SaveLoadData.loadInt("pre_status_weapon_24_" + mejora, 0), false);
		}
		// create_weapons reads the saved choice again
		WeaponsManager.id_arma_selected = -1;
	}
}
