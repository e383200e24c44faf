/*
 * Reads the store's packs from the IAPlist text in Resources into a static list and answers
 * lookups by index or product id; the items made by InstantiateSKPrefab keep that index. A pack is
 * shown while the seconds since install fall in its Start–End window and, for one-off packs, until
 * it is bought. NotifyPurchase records one-off purchases, raises the events and recounts the packs
 * that can still be shown. Load_IAPs has to run before any getter, since they index the list
 * directly.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class IAPManager : MonoBehaviour {

	public static bool IAPlist_PRE_loaded = false;
	public static bool IAPlist_loaded = false;
	public static event Action<int> OnNewPacks;
	public static event Action<string> OnPackPurchased;

	private static List<Pack> packs = new List<Pack>();

	public static int NumPacks {
		get { return packs.Count; }
	}

	/// <summary>
	/// One pack a line: id;type;title;weapon;weapon2;region;deal;percentage;start;end;prefab
	/// </summary>
	public static void Load_IAPs()
	{
		Debug.Log("LOAD IAPs");
		TextAsset text = (TextAsset)Resources.Load("IAPlist", typeof(TextAsset));
		// A new list means a reload replaces the earlier packs instead of adding to them.
		packs = new List<Pack>();
		using (StringReader reader = new StringReader(text.text)) {
			string linea;
			while ((linea = reader.ReadLine()) != null) {
				// Each line needs at least 11 fields; a blank or shorter line, or a non-numeric
				// number field, throws and leaves IAPlist_PRE_loaded unset.
				string[] c = linea.Split(';');
				Pack p = new Pack();
				p.IDProduct = c[0];
				p.PType = int.Parse(c[1]);
				p.Name = c[2];
				p.WeaponId = int.Parse(c[3]);
				p.Weapon2Id = int.Parse(c[4]);
				p.Region = int.Parse(c[5]);
				p.Deal = c[6] == "1";
				p.Percentage = int.Parse(c[7]);
				p.Start = long.Parse(c[8]);
				p.End = long.Parse(c[9]);
				p.Prefab = c[10];
				packs.Add(p);
			}
		}
		IAPlist_PRE_loaded = true;
	}

	public static Pack GetPack(int i) { return packs[i]; }
	public static string GetId(int i) { return packs[i].IDProduct; }
	public static int GetType(int i) { return packs[i].PType; }
	public static string GetTitle(int i) { return packs[i].Name; }
	public static int GetRegion(int i) { return packs[i].Region; }
	public static int GetPrimaryWeapon(int i) { return packs[i].WeaponId; }
	public static long StartIAP(int i) { return packs[i].Start; }
	public static long EndIAP(int i) { return packs[i].End; }

	public static bool CanBeShowed(int i)
	{
		Pack p = packs[i];
		// A bought one-off pack stays hidden for good.
		if (p.OneOff && PlayerPrefs.GetInt("pack_bought_" + p.IDProduct, 0) == 1) return false;
		long t = ConvertTime.convert_seconds(DateTime.Now) - EncryptedPlayerPrefs.GetInt("install_date");
		// With Start 0 and End 86400, a pack shows during the first day after install; an End of 0
		// or less means it never ends.
		return t >= p.Start && (p.End <= 0 || t < p.End);
	}

	public static Pack ObtainPackById(string id)
	{
		// Returns null when no pack has this id; NotifyPurchase checks for that.
		return packs.Find(p => p.IDProduct == id);
	}

	public static List<Pack> ObtainWeaponsPack()
	{
		List<Pack> lista = new List<Pack>();
		for (int i = 0; i < packs.Count; i++) {
			// Packs with a negative weapon id are left out.
			if (packs[i].WeaponId >= 0 && CanBeShowed(i)) lista.Add(packs[i]);
		}
		return lista;
	}

	public static GameObject InstantiateSKPrefab(int i)
	{
		Pack p = packs[i];
		GameObject go = Instantiate(Resources.Load("Prefabs/" + p.Prefab)) as GameObject;
		DHStoreKit_Item item = go.GetComponent<DHStoreKit_Item>();
		item.IAPProductsList_index = i;
		item.productidentifier = p.IDProduct;
		item.type_product = p.PType;
		item.isDeal = p.Deal ? 1 : 0;
		item.porcentaje = p.Percentage;
		item.updateText();
		return go;
	}

	public static void NotifyPurchase(string id)
	{
		Pack p = ObtainPackById(id);
		// An unknown id still raises OnPackPurchased but records nothing.
		if (p != null && p.OneOff) PlayerPrefs.SetInt("pack_bought_" + id, 1);
		if (OnPackPurchased != null) OnPackPurchased(id);
		if (p != null && p.OneOff && OnNewPacks != null) {
			int n = 0;
			for (int i = 0; i < packs.Count; i++) if (CanBeShowed(i)) n++;
			OnNewPacks(n);
		}
	}
}
