/*
 * Writes and reads local level-editor missions and derives their display info.
 * create_empty_local_mision writes a new file with no zombies. get_local_mission_info parses a
 * file into a mapainfo and checks its superzombies against those the unlocked regions permit.
 * carga_local_mision_inLoadMission feeds that info into the LoadMission statics and starts the
 * mission metrics. The permitted list is a shared static rebuilt on every parse.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Local missions of the level editor: one "key=value" text file per mission in
/// myLocalScenes/<code>.txt under the data path.
/// </summary>
public class ServerMaps {

	public class mapainfo
	{
		public string description = string.Empty;
		public string path = string.Empty;
		public int region = 1;
		public int difficult;
		public int helicopter;
		public int zombies;
		public int superzombies;
		public List<int> superzombies_included = new List<int>();
		public bool hasZombiesBlocked;
		public int tagtype;
		public string fb_friendname = string.Empty;
		public bool iscreatedbyuser;
		public bool istestedOK;
		public bool isdownloaded;
	}

	/// <summary>
	/// Shared selection, also set by ServerMapsRequest.
	/// </summary>
	public static mapainfo local_map_selected = new mapainfo();

	// Index 0 is the common zombie; superzombie N is permitted once region N is unlocked.
	public static List<int> list_zombies_id = new List<int>{0, 1, 2, 3, 4};
	public static List<string> list_zombies_names = new List<string>{"ZOMBIE", "SUPERZOMBIE 1", "SUPERZOMBIE 2", "SUPERZOMBIE 3", "SUPERZOMBIE 4"};
	public static List<int> superzombies_permitted = new List<int>();

	public static string local_path(string code)
	{
		return Application.persistentDataPath + "/myLocalScenes/" + code + ".txt";
	}

	public static void create_empty_local_mision(string code, string device, string name, int map, int difficult, int helicopter)
	{
		Directory.CreateDirectory(Application.persistentDataPath + "/myLocalScenes");
		File.WriteAllText(local_path(code), "name=" + name + "\ndevice=" + device + "\nmap=" + map + "\ndifficult=" + difficult
			+ "\nhelicopter=" + helicopter + "\nzombies=0\nsuperzombies=\n");
	}

	static void load_superzombies_permitted()
	{
		superzombies_permitted.Clear();
		// Starts at 1, so the common zombie never joins. Index 1 is always permitted: with region
		// 3 unlocked but not region 2, ids 1 and 3 are permitted.
		for(int i=1;i<list_zombies_id.Count;i++)
		{
			if(i == 1 || SaveLoadData.loadInt("region_unlocked_" + i, 0) == 1)
				superzombies_permitted.Add(list_zombies_id[i]);
		}
	}

	public static mapainfo get_local_mission_info(string code)
	{
		load_superzombies_permitted();
		mapainfo m = new mapainfo();
		m.path = code;
		string device = string.Empty;
		foreach(string line in File.ReadAllLines(local_path(code)))
		{
			int eq = line.IndexOf('=');
			// Lines without '=' and unknown keys are skipped; a number that doesn't parse makes
			// int.Parse throw.
			if(eq < 0) continue;
			string val = line.Substring(eq + 1);
			switch(line.Substring(0, eq))
			{
			case "name": m.description = val; break;
			case "device": device = val; break;
			case "map": m.region = int.Parse(val); break;
			case "difficult": m.difficult = int.Parse(val); break;
			case "helicopter": m.helicopter = int.Parse(val); break;
			case "zombies": m.zombies = int.Parse(val); break;
			case "superzombies":
				foreach(string z in val.Split(','))
				{
					// A new file saves an empty list as "superzombies=", so blank entries are
					// skipped.
					if(z == string.Empty) continue;
					int zID = int.Parse(z);
					// Counts every entry, duplicates too: "2,2,4" gives superzombies 3 and
					// superzombies_included [2, 4].
					m.superzombies++;
					if(!m.superzombies_included.Contains(zID)) m.superzombies_included.Add(zID);
					// Flags the mission when any listed id is outside those the unlocked regions
					// permit.
					if(!superzombies_permitted.Contains(zID)) m.hasZombiesBlocked = true;
				}
				break;
			}
		}
		string mydevice = SystemInfo.deviceUniqueIdentifier;
		// The device field is compared with the first five characters of this device's id.
		if(mydevice.Length > 5) mydevice = mydevice.Substring(0, 5);
		// 0 mine, 3 example, 2 downloaded from another device.
		m.iscreatedbyuser = device == mydevice;
		m.tagtype = m.iscreatedbyuser ? 0 : (device == "EXAMPLE" ? 3 : 2);
		m.isdownloaded = m.tagtype == 2;
		m.istestedOK = PlayerPrefs.GetInt(code + "_tested", 0) == 1;
		return m;
	}

	public static void carga_local_mision_inLoadMission(string code, int type)
	{
		mapainfo m = get_local_mission_info(code);
		// Map 1 loads the scene "room"; map N loads "roomN".
		LoadMission.scenename = m.region == 1 ? "room" : "room" + m.region;
		LoadMission.mission_map = m.region;
		LoadMission.mission_type = type;
		LoadMission.mission_description = m.description;
		LoadMission.mission_zombies_objetive = m.zombies;
		LoadMission.localfilename = code;
		// Local missions are logged as mission number 0.
		Metricas.start_mission(m.region, type, 0);
	}
}
