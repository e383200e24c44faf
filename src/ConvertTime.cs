/*
 * Turns times into seconds since 1970 and compares them with the encrypted install date to count
 * consecutive days of play and to space out the review popup.
 */
using UnityEngine;
using System;

public class ConvertTime {

	public static int convert_seconds(DateTime mytime)
	{
		DateTime InitialDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		TimeSpan dif = mytime - InitialDate;
		
		// Adding the span's parts gives its whole seconds, dropping fractions; times before 1970
		// give a negative count.
		int startinseconds = dif.Days * 24 * 60 * 60 + dif.Hours * 60 * 60 + dif.Minutes * 60 + dif.Seconds;
		return startinseconds;
	}

	static int days_since_install()
	{
		// With no install date saved, today counts as the install day, so the result is 0.
		DateTime install = new DateTime(1970, 1, 1).AddSeconds(EncryptedPlayerPrefs.GetInt("install_date", convert_seconds(DateTime.Now)));
		return (DateTime.Now.Date - install.Date).Days;
	}

	public static void CalculateisNextDay()
	{
		int today = days_since_install();
		int lastday = SaveLoadData.loadInt("lastday_reward", -1);
		// With lastday 4, today 5 continues the streak (dayslogged + 1); today 7 starts it over at
		// 1; a day not greater than lastday changes nothing.
		if(today > lastday)
		{
			// Dias consecutivos: se reinicia si falta un dia
			int dayslogged = today == lastday + 1 ? SaveLoadData.loadInt("dayslogged", 0) + 1 : 1;
			SaveLoadData.saveInt("dayslogged", dayslogged, false);
			SaveLoadData.saveInt("lastday_reward", today);
			DeadHunter.show_daily_reward = true;
		}
		DeadHunter.actualday = today;
		DeadHunter.dayslogged = SaveLoadData.loadInt("dayslogged", 0);
	}

	public static bool ShowReviewPopup(int hours_from_install, int hours_from_last)
	{
		int now = convert_seconds(DateTime.Now);
		int install = EncryptedPlayerPrefs.GetInt("install_date", now);
		int last = SaveLoadData.loadInt("last_review_popup", 0);
		// A saved value of 0 means the popup was never shown, so only the time since install is
		// checked; both hour limits are turned into seconds.
		if(now - install < hours_from_install * 3600 || (last != 0 && now - last < hours_from_last * 3600))
		{
			return false;
		}
		SaveLoadData.saveInt("last_review_popup", now);
		return true;
	}
}
