/*
 * Thin wrappers over PlayerPrefs. Each save method writes to disk at once unless save is false,
 * which lets several keys be set before a single later PlayerPrefs.Save. Longs are kept as
 * strings.
 */
using UnityEngine;

public class SaveLoadData {

	public static int loadInt(string key, int defaultvalue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultvalue);
	}

	public static void saveInt(string key, int value, bool save = true)
	{
		PlayerPrefs.SetInt(key, value);
		if(save) PlayerPrefs.Save();
	}

	public static float loadFloat(string key, float defaultvalue = 0f)
	{
		return PlayerPrefs.GetFloat(key, defaultvalue);
	}

	public static void saveFloat(string key, float value, bool save = true)
	{
		PlayerPrefs.SetFloat(key, value);
		if(save) PlayerPrefs.Save();
	}

	public static string loadString(string key, string defaultvalue = "")
	{
		return PlayerPrefs.GetString(key, defaultvalue);
	}

	public static void saveString(string key, string value, bool save = true)
	{
		PlayerPrefs.SetString(key, value);
		if(save) PlayerPrefs.Save();
	}

	public static long LoadLong(string key, long defaultvalue = 0)
	{
		long value;
		// A missing key reads as an empty string that fails to parse, so a missing value and a
		// malformed one both give defaultvalue.
		return long.TryParse(PlayerPrefs.GetString(key), out value) ? value : defaultvalue;
	}

	public static void SaveLong(string key, long value, bool save = true)
	{
		saveString(key, value.ToString(), save);
	}

	public static void deleteKey(string key, bool save = true)
	{
		PlayerPrefs.DeleteKey(key);
		if(save) PlayerPrefs.Save();
	}

	public static bool exist(string key)
	{
		return PlayerPrefs.HasKey(key);
	}
}
