/*
 * Keeps a timestamped text log in logger.txt and uploads it when asked. activaEnvioLogger arms the
 * upload with a countdown of 30, which each logged line lowers by one while armed. UploadLogger is
 * a coroutine that posts the device id, the stored identifier and the whole log; on success it
 * disarms and deletes the file.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ScreenCapture {

	static string logpath()
	{
		return Application.persistentDataPath + "/logger.txt";
	}

	public static void logger_add_line(string line)
	{
		File.AppendAllText(logpath(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + line + "\n");
		if(PlayerPrefs.GetInt("activoToSend", 0) == 1)
		{
			PlayerPrefs.SetInt("counterdownToSend", PlayerPrefs.GetInt("counterdownToSend", 30) - 1);
		}
	}

	public static void activaEnvioLogger(string identificador)
	{
		PlayerPrefs.SetInt("activoToSend", 1);
		PlayerPrefs.SetInt("counterdownToSend", 30);
		PlayerPrefs.SetString("loggerToSend", identificador);
		PlayerPrefs.Save();
	}

	public static IEnumerator UploadLogger()
	{
		// With no log file nothing is sent, and the armed flag stays set.
		if(!File.Exists(logpath())) yield break;
		WWWForm form = new WWWForm();
		form.AddField("device", SystemInfo.deviceUniqueIdentifier);
		form.AddField("iap", PlayerPrefs.GetString("loggerToSend"));
		form.AddField("log", File.ReadAllText(logpath()));
		WWW www = new WWW(DeadHunter.LoggerURL + "upload_logger.php", form);
		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{
			PlayerPrefs.SetInt("activoToSend", 0);
			PlayerPrefs.Save();
			File.Delete(logpath());
		}
		else
		{
			Debug.Log("LOGGER UPLOAD ERROR: " + www.error);
		}
	}
}
