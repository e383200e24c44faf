using UnityEngine;

/// <summary>
/// The mission being played, read from the missions list in Resources (see its header for the
/// columns), and the regions the player has open.
/// </summary>
public class LoadMission {

	public static string actual_map_title = string.Empty;
	public static string scenename = string.Empty;
	public static string localfilename = string.Empty;
	public static string mission_description = string.Empty;
	public static string weather = "sunny";
	public static int mission_map;
	public static int mission_type;
	public static int number_mission;
	public static int mission_zombies_objetive;
	public static int human_died_permitted;
	public static float mission_reward;
	public static float aumento_rank;
	public static int SpawnPlayerID;
	public static int CarPathId;
	public static int mission_recomended_weapon;
	public static int temporal_arma_cedida_id = -1;
	public static int unblock_next_map;
	public static int unblock_next_type;

	public static int last_map_played;
	public static int last_type_mission_played;
	public static int last_number_mission_played;
	public static int last_mission_completado_played;
	public static int last_type_mission_selected;

	public static string[] regions_names = new string[DeadHunter.numero_regiones + 1];
	/// <summary>
	/// Missions of the last searched type in each map (index = map).
	/// </summary>
	public static int[] misiones_existentes = new int[DeadHunter.numero_regiones + 1];

	static string[][] lee_lista(string lista){
		TextAsset txt = Resources.Load(lista == string.Empty ? "missions" : lista) as TextAsset;
		string[] lineas = txt.text.Split('\n');
		string[][] filas = new string[lineas.Length][];
		for(int i = 0; i < lineas.Length; i++)
			filas[i] = lineas[i].StartsWith("#") ? new string[0] : lineas[i].Trim().Split(';');
		return filas;
	}

	/// <summary>
	/// Loads mission map/type/number of the list (empty: the built-in one).
	/// </summary>
	public static void carga_mision(string lista, int map, int type, int number){
		foreach(string[] m in lee_lista(lista)){
			if(m.Length < 16 || m[0] != map.ToString() || m[1] != type.ToString() || m[2] != number.ToString())
				continue;
			mission_map = last_map_played = map;
			mission_type = last_type_mission_played = type;
			number_mission = last_number_mission_played = number;
			scenename = m[3];
			mission_description = m[4];
			mission_zombies_objetive = int.Parse(m[5]);
			human_died_permitted = int.Parse(m[6]);
			mission_reward = float.Parse(m[7], System.Globalization.CultureInfo.InvariantCulture);
			aumento_rank = float.Parse(m[8], System.Globalization.CultureInfo.InvariantCulture);
			weather = m[9];
			SpawnPlayerID = int.Parse(m[10]);
			CarPathId = int.Parse(m[11]);
			mission_recomended_weapon = int.Parse(m[12]);
			temporal_arma_cedida_id = int.Parse(m[13]);
			unblock_next_map = int.Parse(m[14]);
			unblock_next_type = int.Parse(m[15]);
			localfilename = string.Empty;
			Metricas.start_mission(map, type, number);
			return;
		}
		Debug.LogWarning("mission not found: " + map + type + number);
	}

	/// <summary>
	/// Region 1 and every region up to the last map unblocked are saved as unlocked.
	/// </summary>
	public static void check_available_regions(){
		int last_map = Mathf.Min(SaveLoadData.loadInt("last_map_unblocked", 1), DeadHunter.numero_regiones);
		for(int i = 1; i <= last_map; i++)
			SaveLoadData.saveInt("region_unlocked_" + i, 1, false);
	}

	public static void load_regions_names(){
		foreach(string[] m in lee_lista(string.Empty)){
			if(m.Length == 3 && m[0] == "region")
				regions_names[int.Parse(m[1])] = LoadLanguage.gettext(m[2]);
		}
	}

	public static void busca_misiones_existentes(int type){
		misiones_existentes = new int[DeadHunter.numero_regiones + 1];
		foreach(string[] m in lee_lista(string.Empty)){
			if(m.Length >= 16 && m[1] == type.ToString())
				misiones_existentes[int.Parse(m[0])]++;
		}
	}

	/// <summary>
	/// The extreme mode brings the missions of map 4: its region opens.
	/// </summary>
	public static void activar_mapa4_updates(){
		SaveLoadData.saveInt("region_unlocked_4", 1, false);
	}
}
