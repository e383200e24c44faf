/*
 * Copies the example levels named in the Resources index examplelevels/index into myLocalScenes
 * under the persistent data path, one .txt file per name.
 */
using UnityEngine;
using System.IO;

public class SaveMissions {

	public static string localpath()
	{
		return Application.persistentDataPath + "/myLocalScenes/";
	}

	public static void checkpath()
	{
		Directory.CreateDirectory(localpath());
	}

	public static void copyResourcesToDocuments()
	{
		checkpath();
		TextAsset index = Resources.Load("examplelevels/index", typeof(TextAsset)) as TextAsset;
		if(index == null) return;
		foreach(string line in index.text.Split('\n'))
		{
			// Trim drops a trailing '\r' and surrounding spaces, and blank names are skipped; an
			// existing file with the same name is overwritten.
			string name = line.Trim();
			TextAsset level = name.Length > 0 ? Resources.Load("examplelevels/" + name, typeof(TextAsset)) as TextAsset : null;
			if(level != null)
			{
				File.WriteAllText(localpath() + name + ".txt", level.text);
			}
		}
	}
}
