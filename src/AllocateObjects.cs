using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of the menu's weapon objects, kept across scenes; names and objects share their index.
/// </summary>
public class AllocateObjects : MonoBehaviour {

	public List<string> allocate_weapons_name = new List<string>();
	[System.NonSerialized]
	public List<GameObject> allocate_weapons = new List<GameObject>();

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	public void addobject (GameObject obj, string nombre) {
		allocate_weapons_name.Add(nombre);
		allocate_weapons.Add(obj);
	}
}
