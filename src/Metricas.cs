/*
 * Collects play statistics in static fields and writes them to two files under the persistent data
 * path. estadisticas.txt holds four running totals joined by ';', and estadisticas_datos.txt gets
 * one line per finished mission. start_mission records the mission id and start time.
 * played_mission_completada, played_tiempousado and played_monedas_ganadas need their values
 * before add_datos_to_file folds them into the totals and appends the line. The flurry_ methods
 * only write a Debug.Log line of event name and data.
 */
using UnityEngine;
using System.IO;

public class Metricas {

	/// <summary>
	/// Set before the file is read, so a missing or short file still counts as loaded and
	/// add_datos_to_file won't read it again.
	/// </summary>
	public static bool estadisticas_fileloaded = false;
	public static int estadisticas_partidas = 0;
	public static int estadisticas_completadas = 0;
	public static int estadisticas_segundos = 0;
	public static int estadisticas_monedas = 0;

	public static int played_region;
	public static int played_type_mission;
	public static int played_mission_number;
	public static int played_mission_completada; // 1 completada, 2 humano disparado, 3 humano mordido, 4 abandonada
	public static int played_monedas_ganadas;
	public static float played_tiempo_inicial;
	public static float played_tiempo_final;
	public static float played_tiempousado;

	// A mission starts: its id, its start time, and no coins won yet.
	public static void start_mission(int region, int type, int number)
	{
		played_region = region; played_type_mission = type; played_mission_number = number;
		played_tiempo_inicial = Time.time; played_monedas_ganadas = 0;
	}

	static string path(string file)
	{
		return Application.persistentDataPath + "/" + file;
	}

	public static void estadisticas_load_from_file()
	{
		estadisticas_fileloaded = true;
		if(!File.Exists(path("estadisticas.txt"))) return;
		string[] v = File.ReadAllText(path("estadisticas.txt")).Trim().Split(';');
		// A file with fewer than four fields leaves the totals as they are; a field that doesn't
		// parse becomes 0, since TryParse writes 0 on failure.
		if(v.Length < 4) return;
		int.TryParse(v[0], out estadisticas_partidas);
		int.TryParse(v[1], out estadisticas_completadas);
		int.TryParse(v[2], out estadisticas_segundos);
		int.TryParse(v[3], out estadisticas_monedas);
	}

	public static void estadisticas_save_to_file()
	{
		File.WriteAllText(path("estadisticas.txt"), estadisticas_partidas + ";" + estadisticas_completadas + ";" + estadisticas_segundos + ";" + estadisticas_monedas);
	}

	public static void add_datos_to_file()
	{
		// Loads the totals once, so the increments add to the saved values rather than to zeros;
		// the totals change in memory only until estadisticas_save_to_file writes them.
		if(!estadisticas_fileloaded) estadisticas_load_from_file();
		estadisticas_partidas++;
		if(played_mission_completada == 1) estadisticas_completadas++;
		// Whole seconds only: 12.7 seconds adds 12.
		estadisticas_segundos += (int)played_tiempousado;
		estadisticas_monedas += played_monedas_ganadas;
		// A completed region 2, type 1, mission 5 run of 83 seconds and 40 coins appends the time
		// followed by ";R2_T1_M5;1;83;40".
		File.AppendAllText(path("estadisticas_datos.txt"), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ";" + formatMission(played_region, played_type_mission, played_mission_number) + ";" + played_mission_completada + ";" + (int)played_tiempousado + ";" + played_monedas_ganadas + "\n");
	}

	public static string formatMission(int region, int type, int number)
	{
		// Region 2, type 1, number 5 gives "R2_T1_M5".
		return "R" + region + "_T" + type + "_M" + number;
	}

	static void flurry_log(string evento, string datos)
	{
		Debug.Log("FLURRY " + evento + " " + datos);
	}

	public static void flurry_start_session() { flurry_log("StartSession", string.Empty); }

	public static void sendMissionToFlurry()
	{
		flurry_log("Mission", formatMission(played_region, played_type_mission, played_mission_number) + " result:" + played_mission_completada + " time:" + (int)played_tiempousado + " coins:" + played_monedas_ganadas);
	}

	public static void flurry_logCompraIAP(string iap, string pantalla) { flurry_log("CompraIAP", iap + " screen:" + pantalla); }
	public static void flurry_logDailyReward(int day) { flurry_log("DailyReward", "day:" + day); }
	public static void flurry_logScene(string scene) { flurry_log("Scene", scene); }
	public static void flurry_logRegionCompletada(string region) { flurry_log("RegionCompletada", region); }
	public static void flurry_logCreateLevelEditor(int map, int helicopter) { flurry_log("CreateLevelEditor", "map:" + map + " helicopter:" + helicopter); }
	public static void flurry_logDownloadLevelEditor(string level) { flurry_log("DownloadLevelEditor", level); }
	public static void flurry_logShareLevelEditor(string level) { flurry_log("ShareLevelEditor", level); }
	public static void flurry_logOfertaOneTime(string weapon, string percentage, string status, string extra)
	{
		flurry_log("OfertaOneTime", weapon + " " + percentage + "% " + status + " " + extra);
	}
}
