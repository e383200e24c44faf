/*
 * Loads the weapon table and works out the values of the selected weapon. Load_armas prefers the
 * table in a cached asset bundle and falls back to the built-in resource when the bundle has none
 * or it is empty; if parsing fails, it loads the built-in table and unloads the bundle.
 * LoadWeapons fills weapons and the parallel lists id_arma, arma_name, arma_prefab_name,
 * is_primary and time_infrared_max, all indexed alike, and replaces them only after the whole text
 * parses. update_parameters_selected turns the saved upgrade levels of id_arma_selected into the
 * selected_ values the upgrade screen shows.
 */
using UnityEngine;
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

public class WeaponsManager : MonoBehaviour {

	/// <summary>
	/// The index equals the weapon ID, since LoadWeapons rejects any other order.
	/// </summary>
	public static List<ZHunterWeapon> weapons = new List<ZHunterWeapon>();
	public static List<int> id_arma = new List<int>();
	public static List<string> arma_name = new List<string>();
	public static List<string> arma_prefab_name = new List<string>();
	// 1 primary, 0 secondary, 2 utility
	public static List<int> is_primary = new List<int>();
	public static List<float> time_infrared_max = new List<float>();
	public static int numWeapons = 0;
	public static bool weapons_loaded = false;

	public static int id_arma_selected = 0;
	public static int id_arma_primaria = 0;
	public static int id_arma_secundaria = 1;

	public static int selected_status_upgrade_power;
	public static int selected_status_upgrade_stability;
	public static int selected_status_upgrade_capacity;
	public static int selected_status_upgrade_zoom;
	public static float selected_actual_power;
	public static float selected_actual_stability;
	public static float selected_actual_zoom;
	/// <summary>
	/// Capacity is the level value truncated to an int.
	/// </summary>
	public static int selected_actual_capacity;

	public static void Load_armas()
	{
		string fileName = "Weapons";
		TextAsset text = null;
		AssetBundle bundle = AssetBundleLoaderManager.getAssetBundle(ServerWeaponsLoader.BUNDLE_NAME);
		if (bundle) {
			text = bundle.Load(fileName, typeof(TextAsset)) as TextAsset;
			Debug.Log("LOAD Weapons, CACHE ASSET BUNDLE:" + fileName);
		}
		// A missing or empty table from the bundle falls back to the resource.
		if (!text || text.text.Length == 0) {
			text = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
		}
		try {
			LoadWeapons(text);
		}
		catch (ParsingWeaponException) {
			Debug.LogError("Error while parsing weapons. Rolling back to built in version");
			// This load is outside the try, so a ParsingWeaponException from the built-in table
			// reaches the caller and weapons_loaded stays false.
			LoadWeapons((TextAsset)Resources.Load(fileName, typeof(TextAsset)));
			AssetBundleLoaderManager.Unload(ServerWeaponsLoader.BUNDLE_NAME, true);
		}
		weapons_loaded = true;
	}

	/// <summary>
	/// One weapon a line, ids in order from 0: "weaponID;id;name;..;prefab;..;type;..;region;..;price;..;
	/// moneyOrGold;..;infrared;..;power;..;stability;..;capacity;..;zoom;.." where each upgrade list is five
	/// "value/time/gold" levels joined by ','.
	/// </summary>
	public static void LoadWeapons(TextAsset data)
	{
		List<ZHunterWeapon> lista = new List<ZHunterWeapon>();
		List<int> tipos = new List<int>();
		try {
			// Values sit at the odd field indexes 1 to 23; field 0 and the even fields between
			// them are not read.
			using (StringReader reader = new StringReader(data.text)) {
				string linea;
				while ((linea = reader.ReadLine()) != null) {
					string[] campos = linea.Split(';');
					ZHunterWeapon w = new ZHunterWeapon();
					w.ID = int.Parse(campos[1]);
					// IDs must run 0, 1, 2 and so on, so a table starting at 1 fails on its first
					// line.
					if (w.ID != lista.Count) throw new ParsingWeaponException("Weapon out of order: " + w.ID);
					w.Order = w.ID;
					w.WeaponName = campos[3];
					w.PrefabName = campos[5];
					// The raw type goes into is_primary, while IsPrimary is true only for type 1,
					// so types 0 and 2 both give false.
					int tipo = int.Parse(campos[7]);
					w.IsPrimary = tipo == 1;
					w.Region = campos[9];
					w.Price = int.Parse(campos[11]);
					w.MoneyOrGold = int.Parse(campos[13]);
					w.InfraredTimeMax = float.Parse(campos[15], CultureInfo.InvariantCulture);
					w.PowerUpgrades = parseUpgrades(campos[17]);
					w.StabilityUpgrades = parseUpgrades(campos[19]);
					w.CapacityUpgrades = parseUpgrades(campos[21]);
					w.ZoomUpgrades = parseUpgrades(campos[23]);
					lista.Add(w);
					tipos.Add(tipo);
				}
			}
		}
		catch (Exception) {
			// Any failure, such as a short or blank line, a bad number or null data, becomes a
			// ParsingWeaponException, which Load_armas catches; the previous lists stay as they
			// were.
			throw new ParsingWeaponException("Error while parsing weapons");
		}
		weapons = lista;
		is_primary = tipos;
		id_arma = new List<int>();
		arma_name = new List<string>();
		arma_prefab_name = new List<string>();
		time_infrared_max = new List<float>();
		foreach (ZHunterWeapon w in lista) {
			id_arma.Add(w.ID);
			arma_name.Add(w.WeaponName);
			arma_prefab_name.Add(w.PrefabName);
			time_infrared_max.Add(w.InfraredTimeMax);
		}
		numWeapons = lista.Count;
	}

	static List<WeaponUpgrade> parseUpgrades(string campo)
	{
		List<WeaponUpgrade> niveles = new List<WeaponUpgrade>();
		foreach (string nivel in campo.Split(',')) {
			string[] v = nivel.Split('/');
			WeaponUpgrade u = new WeaponUpgrade();
			// Parsed with the invariant culture, so "1.5" reads as one and a half whatever the
			// device locale.
			u.UpgradeValue = float.Parse(v[0], CultureInfo.InvariantCulture);
			u.UpgradeTime = int.Parse(v[1]);
			u.UpgradeGold = int.Parse(v[2]);
			niveles.Add(u);
		}
		// A field such as "10/60/5,12/120/10,14/180/15,16/240/20,18/300/25" must give exactly five
		// levels.
		if (niveles.Count != 5) throw new ParsingWeaponException("Five levels expected");
		return niveles;
	}

	/// <summary>
	/// Listed, and its region is 1 (always open) or unlocked.
	/// </summary>
	public static bool IsWeaponAvailable(int id)
	{
		int index = id_arma.IndexOf(id);
		if (index < 0) return false;
		int region;
		// A region that isn't a number reads as 0 and so counts as open.
		int.TryParse(weapons[index].Region, out region);
		return region <= 1 || SaveLoadData.loadInt("region_unlocked_" + region, 0) == 1;
	}

	public static void update_parameters_selected()
	{
		// Looked up by id; an id that isn't listed gives index -1 and an out-of-range error.
		ZHunterWeapon w = weapons[id_arma.IndexOf(id_arma_selected)];
		string key = "status_weapon_" + id_arma_selected + "_";
		selected_status_upgrade_power = SaveLoadData.loadInt(key + "power", 0);
		selected_status_upgrade_stability = SaveLoadData.loadInt(key + "stability", 0);
		selected_status_upgrade_capacity = SaveLoadData.loadInt(key + "capacity", 0);
		selected_status_upgrade_zoom = SaveLoadData.loadInt(key + "zoom", 0);
		selected_actual_power = valor(w.PowerUpgrades, selected_status_upgrade_power);
		selected_actual_stability = valor(w.StabilityUpgrades, selected_status_upgrade_stability);
		selected_actual_capacity = (int)valor(w.CapacityUpgrades, selected_status_upgrade_capacity);
		selected_actual_zoom = valor(w.ZoomUpgrades, selected_status_upgrade_zoom);
	}

	static float valor(List<WeaponUpgrade> niveles, int nivel)
	{
		// Clamped to the list: level 7 reads the last level at index 4, and a negative level reads
		// index 0.
		return niveles[Mathf.Clamp(nivel, 0, niveles.Count - 1)].UpgradeValue;
	}
}
