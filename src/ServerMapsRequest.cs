/*
 * Builds one row per mission file in myLocalScenes, sorted by path, by cloning the hidden template
 * row and stacking the clones downward by row_separation. Deletion, filtering and new missions
 * each destroy all rows and rebuild them from disk. local_mapainfos keeps every mission, while
 * rows holds only those the tag filter lets through. The selection is stored both here and in
 * ServerMaps.local_map_selected.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// List screen of the local missions: one localmission_info row per level file, selection,
/// deletion, filter by tag and play in test mode.
/// </summary>
public class ServerMapsRequest : MonoBehaviour {

	public List<ServerMaps.mapainfo> local_mapainfos = new List<ServerMaps.mapainfo>();
	public ServerMaps.mapainfo local_mapainfo_selected;
	/// <summary>
	/// -1 means no filter; otherwise a tagtype: 0 mine, 2 downloaded, 3 example.
	/// </summary>
	public int tagFiltered = -1;

	public localmission_info mission_row;
	public float row_separation = 40f;
	List<localmission_info> rows = new List<localmission_info>();

	void Start () {
		// The template stays hidden and only its clones are activated.
		mission_row.gameObject.SetActive(false);
		load_local_missions();
	}

	void load_local_missions()
	{
		foreach(localmission_info r in rows)
			Destroy(r.gameObject);
		rows.Clear();
		local_mapainfos.Clear();

		string folder = Application.persistentDataPath + "/myLocalScenes";
		Directory.CreateDirectory(folder);
		string[] files = Directory.GetFiles(folder, "*.txt");
		System.Array.Sort(files);
		foreach(string f in files)
		{
			ServerMaps.mapainfo m = ServerMaps.get_local_mission_info(Path.GetFileNameWithoutExtension(f));
			local_mapainfos.Add(m);
			if(tagFiltered != -1 && m.tagtype != tagFiltered)
				continue;

			GameObject row = Instantiate(mission_row.gameObject) as GameObject;
			row.transform.parent = mission_row.transform.parent;
			// With the default separation, the third visible row sits 2 × 40 = 80 units below the
			// template.
			row.transform.localPosition = mission_row.transform.localPosition - new Vector3(0, row_separation * rows.Count, 0);
			row.SetActive(true);
			localmission_info info = row.GetComponent<localmission_info>();
			info.myserverrequest = this;
			info.mymapainfo = m;
			// The highlight survives rebuilds by comparing paths, since the mapainfo objects are
			// new each time.
			info.isselected = local_mapainfo_selected != null && local_mapainfo_selected.path == m.path;
			info.update_info();
			rows.Add(info);
		}
	}

	public void select_local_map(ServerMaps.mapainfo m)
	{
		local_mapainfo_selected = m;
		ServerMaps.local_map_selected = m;
		foreach(localmission_info r in rows)
		{
			// Unmarks every other selected row and leaves the row for m as it is.
			if(r.isselected && r.mymapainfo != m)
			{
				r.isselected = false;
				r.update_info();
			}
		}
	}

	public void delete_local_mission(ServerMaps.mapainfo m)
	{
		File.Delete(ServerMaps.local_path(m.path));
		// Clears the selection when the deleted mission was the selected one.
		if(local_mapainfo_selected == m)
			local_mapainfo_selected = null;
		load_local_missions();
	}

	public void filterByTag(int tag)
	{
		// The same tag again removes the filter.
		tagFiltered = tagFiltered == tag ? -1 : tag;
		load_local_missions();
	}

	public void create_new_local_mission()
	{
		load_local_missions();
	}

	public void play_external_mission()
	{
		ServerMaps.local_map_selected = local_mapainfo_selected;
		// Reads local_mapainfo_selected directly, so a mission must be selected; type 1 goes into
		// LoadMission and the metrics.
		ServerMaps.carga_local_mision_inLoadMission(local_mapainfo_selected.path, 1);
		DeadHunter.MODE_TEST_LOCALMISSION = true;
		DeadHunter.MODE_LEVEL_LOCAL_EDITOR = false;
		DeadHunter.is_ui_window_opened = false;
		Application.LoadLevel(LoadMission.scenename);
	}

	public void go_back()
	{
		DeadHunter.is_ui_window_opened = false;
		Application.LoadLevel("main");
	}
}
