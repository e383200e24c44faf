using UnityEngine;
using System;

/// <summary>
/// Reward popups of the main menu; RewardShown reports whether one opened on this visit.
/// </summary>
public class Rewards
{
	bool rewardShown;

	public bool RewardShown
	{
		get { return rewardShown; }
	}

	/// <summary>
	/// The explorer window opens on its own (MenuControl.crear_explorer) and counts as a reward shown.
	/// </summary>
	public void DoExplorerRewardLogic()
	{
		rewardShown = PlayerPrefs.HasKey("ExplorerAvailable1");
	}

	public void DoDailyRewardLogic(bool giftOpened)
	{
		if (DeadHunter.show_daily_reward && !giftOpened) {
			GameObject daily = MonoBehaviour.Instantiate(Resources.Load("Prefabs/ui_dailyreward")) as GameObject;
			daily.name = "ui_dailyreward";
			rewardShown = true;
		}
	}

	/// <summary>
	/// Opens the push gift; a double coins gift whose 10 minutes are over gives back the usual multiplier.
	/// </summary>
	public void DoAppoxeeRewardLogic()
	{
		if (PlayerPrefs.HasKey("appoxeedouble_datefin") && ConvertTime.convert_seconds(DateTime.Now) >= PlayerPrefs.GetInt("appoxeedouble_datefin")) {
			PlayerPrefs.DeleteKey("appoxeedouble_datefin");
			DeadHunter.multiplier_coins = SaveLoadData.loadInt("multiplier_coins", 1);
		}
		if (DeadHunter.PUSH_active) {
			GameObject push = MonoBehaviour.Instantiate(Resources.Load("Prefabs/ui_appoxeereward")) as GameObject;
			push.name = "ui_appoxeereward";
			rewardShown = true;
		}
	}
}
