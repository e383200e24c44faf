/*
 * Restores a player's values from ServerData's local data: loading marks the backup usable only
 * when it has a "money" entry, sample_data shows its coins and gold in an alert, and
 * Recovering_data writes its entries to PlayerPrefs.
 */
using UnityEngine;

public class Backup {

	public static bool backup_loaded = false;

	public static void Backup_load_from_file()
	{
		ServerData.getLocalData();
		backup_loaded = ServerData.data.ContainsKey("money");
	}

	public static void sample_data()
	{
		string money, gold;
		ServerData.data.TryGetValue("money", out money);
		ServerData.data.TryGetValue("gold", out gold);
		EtceteraAndroid.showAlert(LoadLanguage.gettext("RESTORE PROCESS"), LoadLanguage.gettext("COINS") + ": " + money + "  " + LoadLanguage.gettext("GOLD") + ": " + gold, "RESTORE", "NO");
	}

	public static void Recovering_data()
	{
		foreach(var pair in ServerData.data)
		{
			int value;
			// Only values that parse as integers are restored; any other entry is skipped.
			if(int.TryParse(pair.Value, out value)) PlayerPrefs.SetInt(pair.Key, value);
		}
		PlayerPrefs.Save();
	}
}
