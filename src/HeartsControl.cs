/*
 * Keeps the heart count encrypted under "actual_hearts" and the time of the last refill, in
 * seconds, under "last_heart_time". ForceRefreshHearts runs every second, credits whole intervals
 * that have passed and shows the countdown; within this class update_hearts is the only method
 * that writes the saved count. The more-energy window sets the shared is_ui_window_opened flag and
 * can open the store.
 */
using UnityEngine;
using System;

/// <summary>
/// Energy: playing spends a heart; below the maximum one heart comes back every
/// DeadHunter.heart_every_minutes, counted from the saved time of the last refill.
/// </summary>
public class HeartsControl : MonoBehaviour {

	public int actual_hearts;
	public int maxHearts = 10;
	public bool presstoplay = false;
	public GameObject btn_more_energy;
	public tk2dTextMesh hearts_text;
	public tk2dTextMesh time_text;

	void Start () {
		DeadHunter.heart_every_minutes = SaveLoadData.loadInt("heart_every_minutes", DeadHunter.heart_every_minutes);
		btn_more_energy.SetActive(false);
		// Runs at once and then every second, so the countdown updates live.
		InvokeRepeating("ForceRefreshHearts", 0f, 1f);
	}

	/// <summary>
	/// Adds the hearts earned since the last refill and shows the count and the time to the next one.
	/// </summary>
	public void ForceRefreshHearts () {
		actual_hearts = EncryptedPlayerPrefs.GetInt("actual_hearts");
		int now = ConvertTime.convert_seconds(DateTime.Now);
		int every = DeadHunter.heart_every_minutes * 60;
		// With nothing saved, last equals now, so no heart is earned on this call.
		int last = SaveLoadData.loadInt("last_heart_time", now);
		string left = string.Empty;

		if (actual_hearts < maxHearts) {
			if (!SaveLoadData.exist("last_heart_time")) SaveLoadData.saveInt("last_heart_time", now, false);
			// With every = 600 and 1450 s passed, earned is 2 and last moves on by 1200, so the
			// 250 s left over count toward the next heart; the countdown then shows 350 s as
			// "5:50".
			int earned = (now - last) / every;
			if (earned > 0) {
				last += earned * every;
				SaveLoadData.saveInt("last_heart_time", last, false);
				// Mathf.Min stops the refill at maxHearts.
				update_hearts(Mathf.Min(maxHearts, actual_hearts + earned));
			}
			int secs = every - (now - last);
			left = (secs / 60) + ":" + (secs % 60).ToString("00");
		}
		else {
			// While full, the timer keeps resetting to now, so after a heart is spent the next one
			// takes a full interval.
			SaveLoadData.saveInt("last_heart_time", now, false);
		}
		show_hearts(left);
	}

	public void update_hearts (int hearts) {
		actual_hearts = hearts;
		EncryptedPlayerPrefs.SetInt("actual_hearts", hearts);
		show_hearts(string.Empty);
	}

	public void delete_heart () {
		// Reads the saved count rather than the field, and never goes below 0.
		update_hearts(Mathf.Max(0, EncryptedPlayerPrefs.GetInt("actual_hearts") - 1));
		PlayerPrefs.Save();
	}

	void show_hearts (string left) {
		hearts_text.text = actual_hearts + "";
		hearts_text.Commit();
		time_text.text = left;
		time_text.Commit();
	}

	public void show_more_energy () {
		DeadHunter.is_ui_window_opened = true;
		btn_more_energy.SetActive(true);
	}

	public void hide_more_energy () {
		DeadHunter.is_ui_window_opened = false;
		btn_more_energy.SetActive(false);
	}

	public void check_energy_flurry () {
		if (actual_hearts == 0 && DeadHunter.sendGA) {
			GameAnalyticsSDK.GA_Design.NewEvent("Energy:NoHearts");
		}
	}

	public void show_coins_shop () {
		hide_more_energy();
		GameObject ia = GameObject.Find("uiIAPurchases");
		if (!ia) {
			ia = Instantiate(Resources.Load("Prefabs/uiIAPurchases")) as GameObject;
			ia.name = "uiIAPurchases";
		}
		ia.GetComponent<DHStorekit>().pre_load_store(3, null);
	}
}
