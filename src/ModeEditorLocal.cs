using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level editor scene: its controls, the spawn points and the points picked for the character
/// being placed.
/// </summary>
public class ModeEditorLocal : MonoBehaviour {

	public GameObject btn_addzombie;
	public GameObject btn_addhuman;
	public GameObject btn_savecharacter;
	public GameObject btn_cancelsavecharacter;
	public GameObject btn_savemission;
	public GameObject btn_back;
	public GameObject ui_infopanel;
	public GameObject ui_player_parameters;
	public GameObject ui_zombielist_parameters;
	public GameObject ui_character_parameters;

	public Transform spawn_container;
	public CamEditorTBPan CamEditorTBPan;

	public List<int> points_selected = new List<int>();

	/// <summary>
	/// Spawn children are named by their id; one whose collider is off cannot be picked.
	/// </summary>
	public void select_spawn(int spawnid)
	{
		Transform myspawn = spawn_container.Find(spawnid + "");
		if(myspawn && myspawn.collider.enabled && !points_selected.Contains(spawnid))
		{
			points_selected.Add(spawnid);
		}
	}
}
