/*
 * Holds key/value settings fetched from the server, cached as a text file of "key=value" lines.
 * GetServerData is a coroutine that on success overwrites the cache and reloads data; getLocalData
 * rebuilds data from the cache alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ServerData {

	public static Dictionary<string, string> data = new Dictionary<string, string>();

	public static string localfile()
	{
		return Application.persistentDataPath + "/serverdata/data.txt";
	}

	public static void checkLocalPath()
	{
		Directory.CreateDirectory(Application.persistentDataPath + "/serverdata");
	}

	public static void getLocalData()
	{
		data.Clear();
		if(!File.Exists(localfile())) return;
		foreach(string line in File.ReadAllLines(localfile()))
		{
			int pos = line.IndexOf('=');
			// Splits at the first '=', so values may contain '='. Lines without one, or starting
			// with it, are skipped, and a later duplicate key wins.
			if(pos > 0) data[line.Substring(0, pos)] = line.Substring(pos + 1);
		}
	}

	public static IEnumerator GetServerData()
	{
		WWW www = new WWW(DeadHunter.ZHunterEditorURL + "serverdata.php?device=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier));
		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{
			checkLocalPath();
			File.WriteAllText(localfile(), www.text);
			getLocalData();
		}
		www.Dispose();
	}
}
