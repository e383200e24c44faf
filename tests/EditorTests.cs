/*
 * Drives the level editor, the share and download screens, the back key, ads and the Facebook
 * panels through the Engine harness, then checks files, PlayerPrefs, static state and on-screen
 * text. Most tests take their data directory from TestData.Fresh and write level files into its
 * myLocalScenes folder with Put, one file per code. A level whose device line equals the first
 * five characters of the device id is read as the player's own, and any other as downloaded.
 * Network tests start a StubServer on a folder and set Engine.ServerRedirect to its BaseUrl; that
 * folder's levels subfolder is where uploads land and where downloads are read from.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{

	/// <summary>
	/// First five characters of the device id. Own levels are written with it as their device, and
	/// the create screen names them 001 plus this, then 002 plus this.
	/// </summary>
	static string Device { get { return SystemInfo.deviceUniqueIdentifier.Substring(0, 5); } }
	/// <summary>
	/// True when any text on screen equals text exactly. Row titles are shown in upper case, so
	/// callers pass the upper-case form.
	/// </summary>
	static bool Shows(string text) { return Engine.ScreenTexts().Any(t => t.Value == text); }
	static string Level(string dir, string code) { return Path.Combine(dir, "myLocalScenes", code + ".txt"); }

	/// <summary>
	/// Writes a level in the key=value line format the game reads back: name Level plus the code,
	/// difficulty 100, 6 zombies, and superzombies as a comma list that may be empty.
	/// </summary>
	static void Put(string dir, string code, string device, int map, int helicopter, string superzombies)
	{
		Directory.CreateDirectory(Path.Combine(dir, "myLocalScenes"));
		File.WriteAllText(Level(dir, code), "name=Level " + code + "\ndevice=" + device + "\nmap=" + map + "\ndifficult=100\nhelicopter="
			+ helicopter + "\nzombies=6\nsuperzombies=" + superzombies + "\n");
	}

	/// <summary>
	/// Builds the level list screen; tests keep the component to read local_mapainfos, the
	/// selection and the tag filter.
	/// </summary>
	static ServerMapsRequest List()
	{
		return Engine.Build("ServerMapsRequest").GetComponent<ServerMapsRequest>();
	}

	/// <summary>
	/// Finds the list row whose level code matches. First throws when no such row was built, which
	/// fails the test.
	/// </summary>
	static localmission_info Row(string code)
	{
		return UnityEngine.Object.FindObjectsOfType<localmission_info>().First(r => r.mymapainfo != null && r.mymapainfo.path == code);
	}

	// ---- issue 10 ----

	[Fact]
	public void Create_level_writes_the_local_file_and_the_list_shows_it()
	{
		string dir = TestData.Fresh();
		ServerMapsRequest list = List();
		GameObject go = Engine.Build("ui_create_level");
		ui_create_level ui = go.GetComponent<ui_create_level>();
		// After one frame, map slot 1 shows its padlock and has its button collider off, while
		// slot 0 is open.
		Engine.Frame();
		Assert.True(ui.candados[1].activeSelf);
		Assert.False(ui.colliders_button_maps[1].enabled);
		Assert.False(ui.candados[0].activeSelf);

		// Toggle index 1 is written as map=2, one above the index. With the mode unchanged,
		// difficulty stays 100, and with no helicopter the file holds helicopter=0.
		Engine.Step("map_toggle.SelectedIndex=1", go);
		Engine.Step("update_map", go);
		Engine.Step("textinput.inputLabel.text=Night raid", go);
		// The first level created gets code 001 plus Device and raises localcountermap and
		// mapcreados to 1. The open list picks it up at once and shows its name in upper case.
		Engine.Step("create_level", go);
		string[] file = File.ReadAllLines(Level(dir, "001" + Device));
		Assert.Contains("map=2", file);
		Assert.Contains("difficult=100", file);
		Assert.Contains("helicopter=0", file);
		Assert.Equal(1, PlayerPrefs.GetInt("localcountermap"));
		Assert.Equal(1, PlayerPrefs.GetInt("mapcreados"));
		Assert.Equal("Night raid", list.local_mapainfos.Single().description);
		Assert.True(Shows("NIGHT RAID"));

		// With an empty name, the level takes the translated MY MISSION text; being the second
		// level, its code is 002 plus Device.
		Engine.Step("textinput.inputLabel.text=", go);
		Engine.Step("create_level", go);
		Assert.Equal(LoadLanguage.gettext("MY MISSION"), ServerMaps.get_local_mission_info("002" + Device).description);

		// Five presses up stop at mode 4, EXTREME, and five presses down stop at mode 1 rather
		// than 0, whose difficulty is 50, so the mode stays within 1 to 4.
		for (int i = 0; i < 5; i++) Engine.Step("mode_up", go);
		Assert.Equal(4, ui.mode_ID_selected);
		Assert.Equal(LoadLanguage.gettext("EXTREME"), ui.mode_text.text);
		for (int i = 0; i < 5; i++) Engine.Step("mode_down", go);
		Assert.Equal(1, ui.mode_ID_selected);
		Assert.Equal(50, ui.dificultadfinal);

		// Each call flips hidetutEditor, 1 then 0, and swaps the on and off markers.
		Engine.Step("update_show_tutorial", go);
		Assert.Equal(1, PlayerPrefs.GetInt("hidetutEditor"));
		Assert.True(ui.showtut_off.activeSelf && !ui.showtut_on.activeSelf);
		Engine.Step("update_show_tutorial", go);
		Assert.Equal(0, PlayerPrefs.GetInt("hidetutEditor"));
	}

	[Fact]
	public void Local_level_file_is_read_back_as_mapainfo()
	{
		string dir = TestData.Fresh();
		// Read back, the arguments give description Mine, region 3, difficulty 150 and helicopter
		// 1. As this device's level it has tag 0 and counts as created by the user, and it only
		// reads as tested once the code plus _tested is set.
		ServerMaps.create_empty_local_mision("007" + Device, Device, "Mine", 3, 150, 1);
		ServerMaps.mapainfo m = ServerMaps.get_local_mission_info("007" + Device);
		Assert.Equal("Mine", m.description);
		Assert.Equal("007" + Device, m.path);
		Assert.Equal(3, m.region);
		Assert.Equal(150, m.difficult);
		Assert.Equal(1, m.helicopter);
		Assert.Equal(0, m.tagtype);
		Assert.True(m.iscreatedbyuser && !m.isdownloaded && !m.istestedOK && !m.hasZombiesBlocked);
		PlayerPrefs.SetInt("007" + Device + "_tested", 1);
		Assert.True(ServerMaps.get_local_mission_info("007" + Device).istestedOK);

		// A level from another device is read as downloaded, with tag 2. The list 1,2,2 gives a
		// superzombie count of 3 but included ids 1 and 2, so a repeated id adds to the count yet
		// appears once.
		Put(dir, "abcd", "zzzzz", 2, 0, "1,2,2");
		m = ServerMaps.get_local_mission_info("abcd");
		Assert.Equal(2, m.tagtype);
		Assert.True(m.isdownloaded && !m.iscreatedbyuser);
		Assert.Equal(3, m.superzombies);
		Assert.Equal(new[] { 1, 2 }, m.superzombies_included);
		// This map 2 level is expected to stop being blocked once region_unlocked_2 is saved as 1.
		Assert.True(m.hasZombiesBlocked);
		SaveLoadData.saveInt("region_unlocked_2", 1, false);
		Assert.False(ServerMaps.get_local_mission_info("abcd").hasZombiesBlocked);

		// Loading the map 2 level into LoadMission is expected to pick scene room2, copy the name
		// and the zombie objective of 6 from the file, and keep the code as localfilename.
		ServerMaps.carga_local_mision_inLoadMission("abcd", 1);
		Assert.Equal("room2", LoadMission.scenename);
		Assert.Equal("Level abcd", LoadMission.mission_description);
		Assert.Equal(6, LoadMission.mission_zombies_objetive);
		Assert.Equal("abcd", LoadMission.localfilename);
	}

	[Fact]
	public void List_shows_rows_and_selects_deletes_and_filters()
	{
		string dir = TestData.Fresh();
		// Copies the example levels into the data dir. The non-blank lines of
		// Resources/examplelevels/index.txt give how many there are, and each is expected to carry
		// tag 3.
		SaveMissions.copyResourcesToDocuments();
		Put(dir, "001" + Device, Device, 1, 0, "");
		Put(dir, "abcd", "zzzzz", 3, 1, "");
		ServerMapsRequest list = List();
		Engine.Frame();
		int examples = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "examplelevels", "index.txt")).Count(l => l.Trim().Length > 0);
		Assert.Equal(examples + 2, list.local_mapainfos.Count);
		Assert.Equal(examples, list.local_mapainfos.Count(m => m.tagtype == 3));

		// The downloaded level on map 3 with a helicopter shows the region 3 background, the
		// helicopter icon, a padlock and the DOWNLOADED tag. The own level, with no helicopter,
		// shows the girl icon, no padlock and MY MISSION.
		localmission_info mine = Row("001" + Device), other = Row("abcd");
		Assert.Equal("LEVEL ABCD", other.ui_description.text);
		Assert.Equal(other.bg_region.GetSpriteIdByName("btn_editmissions_3"), other.bg_region.spriteId);
		Assert.True(other.ui_helic.activeSelf && !other.ui_girl.activeSelf);
		Assert.True(other.ui_candado.activeSelf);
		Assert.Equal(LoadLanguage.gettext("DOWNLOADED"), other.tagText.text);
		Assert.True(mine.ui_girl.activeSelf && !mine.ui_candado.activeSelf);
		Assert.Equal(LoadLanguage.gettext("MY MISSION"), mine.tagText.text);

		// Selecting a second row moves the selection, so only the last selected row shows its
		// highlight and becomes local_mapainfo_selected.
		mine.select_this_mission();
		other.select_this_mission();
		Assert.Same(other.mymapainfo, list.local_mapainfo_selected);
		Assert.True(other.bgbt.activeSelf && !mine.bgbt.activeSelf);

		// The first delete call opens the confirmation and cancel closes it. After it is opened
		// again, a second call confirms, and only after that and one frame are the file and its
		// list entry gone.
		other.delete_this_mission();
		other.cancel_delete();
		Assert.False(other.ui_sure_delete.activeSelf);
		other.delete_this_mission();
		Assert.True(File.Exists(Level(dir, "abcd")));
		other.delete_this_mission();
		Engine.Frame();
		Assert.False(File.Exists(Level(dir, "abcd")));
		Assert.Equal(examples + 1, list.local_mapainfos.Count);

		// Pressing a row's tag filters the list to that tag, 0 for own levels, leaving one row.
		// Pressing again sets the filter back to -1 and brings every row back. The row is looked
		// up again after each press because the rows are rebuilt.
		Row("001" + Device).pressTag();
		Engine.Frame();
		Assert.Equal(0, list.tagFiltered);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<localmission_info>());
		Row("001" + Device).pressTag();
		Engine.Frame();
		Assert.Equal(-1, list.tagFiltered);
		Assert.Equal(examples + 1, UnityEngine.Object.FindObjectsOfType<localmission_info>().Length);

		// Playing the selected own level, on map 1, turns on MODE_TEST_LOCALMISSION and loads
		// room.
		Row("001" + Device).select_this_mission();
		list.play_external_mission();
		Engine.Frame();
		Assert.True(DeadHunter.MODE_TEST_LOCALMISSION);
		Assert.Equal("room", Application.loadedLevelName);
	}

	[Fact]
	public void Share_uploads_a_tested_level_under_a_new_code()
	{
		string dir = TestData.Fresh();
		string served = TestData.NewDir();
		using var srv = new StubServer(served);
		Engine.ServerRedirect = srv.BaseUrl;
		string code = "001" + Device;
		Put(dir, code, Device, 1, 0, "");
		// The level is marked tested so the upload button is enabled; the next test covers a level
		// that is not tested.
		PlayerPrefs.SetInt(code + "_tested", 1);
		List();
		Engine.Frame();
		Row(code).select_this_mission();
		GameObject go = Engine.Build("ui_share_level");
		ui_share_level ui = go.GetComponent<ui_share_level>();
		Engine.Frame();
		Assert.True(ui.btn_upload_level.collider.enabled);

		// Within 4 s the upload goes through the stub server's uploader, which saves the posted
		// file as levels/<filename> under served. The new 4-character code is stored in
		// PlayerPrefs under the local code, and the served copy must have the same text as the
		// local file.
		Engine.Step("action_upload_level", go);
		Engine.Run(4f);
		string shared = PlayerPrefs.GetString(code);
		Assert.Equal(4, shared.Length);
		Assert.Equal(File.ReadAllText(Level(dir, code)), File.ReadAllText(Path.Combine(served, "levels", shared + ".txt")));
		Assert.True(Shows(shared));
		Assert.False(ui.btn_upload_level.activeSelf);

		Engine.Step("share_via_mail", go);
		Assert.Contains(Engine.Log, l => l.StartsWith("[Etcetera] mail") && l.Contains("zhunter://" + shared));
	}

	[Fact]
	public void Share_keeps_upload_off_untested_and_reports_a_down_server()
	{
		string dir = TestData.Fresh();
		string down;
		// The server is disposed at once, which closes its listener, so requests to this BaseUrl
		// fail as they would against a server that is down.
		using (var srv = new StubServer(TestData.NewDir())) down = srv.BaseUrl;
		Engine.ServerRedirect = down;
		Put(dir, "abcd", "zzzzz", 1, 0, "");
		List();
		Engine.Frame();
		Row("abcd").select_this_mission();
		GameObject go = Engine.Build("ui_share_level");
		ui_share_level ui = go.GetComponent<ui_share_level>();
		Engine.Frame();
		// A level from another device that was never marked tested gets a disabled upload button
		// drawn at 25% alpha.
		Assert.False(ui.btn_upload_level.collider.enabled);
		Assert.Equal(0.25f, ui.btn_upload_level.GetComponent<tk2dBaseSprite>().color.a);

		// Calling the upload action anyway must end with the cannot-upload message and store no
		// shared code for abcd.
		Engine.Step("action_upload_level", go);
		Engine.Run(3f);
		Assert.Equal(LoadLanguage.gettext("NO SE PUEDE SUBIR EN ESTE MOMENTO"), ui.uploading_text.text);
		Assert.False(PlayerPrefs.HasKey("abcd"));
	}

	/// <summary>
	/// Builds the list, the hearts control and the download screen, gives the player 3 hearts,
	/// enters code and presses download. Callers then check the screen text, hearts and files.
	/// </summary>
	static GameObject Download(string code)
	{
		List();
		Engine.Build("HeartsControl");
		GameObject go = Engine.Build("ui_download_level");
		Engine.Frame();
		Engine.Find<HeartsControl>().update_hearts(3);
		Engine.Step("textinput.Text=" + code, go);
		Engine.Step("update_codename", go);
		Engine.Step("press_download", go);
		return go;
	}

	[Fact]
	public void Download_fetches_the_level_spends_a_heart_and_plays_it()
	{
		string dir = TestData.Fresh();
		string served = TestData.NewDir();
		Directory.CreateDirectory(Path.Combine(served, "levels"));
		// The stub server serves files by path under its root; if a path is not found there, it
		// tries again with leading folders dropped. The download is expected to fetch topbest.txt
		// into the data dir as well.
		File.WriteAllText(Path.Combine(served, "levels", "abcd.txt"), "name=Shared\ndevice=zzzzz\nmap=1\ndifficult=50\nhelicopter=0\nzombies=4\nsuperzombies=\n");
		File.WriteAllText(Path.Combine(served, "levels", "topbest.txt"), "abcd;Shared;1;50;10\n");
		using var srv = new StubServer(served);
		Engine.ServerRedirect = srv.BaseUrl;
		// A good download saves the level locally, costs one of the 3 hearts, counts
		// mapdescargados and starts the level at once in test mode with its objective of 4
		// zombies.
		Download("abcd");
		Engine.Run(1f);
		Assert.Equal("name=Shared", File.ReadAllLines(Level(dir, "abcd"))[0]);
		Assert.True(File.Exists(Path.Combine(dir, "topbest.txt")));
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		Assert.Equal("room", Application.loadedLevelName);
		Assert.True(DeadHunter.MODE_TEST_LOCALMISSION);
		Assert.Equal(4, LoadMission.mission_zombies_objetive);
		Assert.Equal(1, PlayerPrefs.GetInt("mapdescargados"));

		// On a fresh data dir, a code that comes in through URLLevel with downloadFromURL set
		// makes the download screen fetch and start the level without a press.
		dir = TestData.Fresh(); Engine.ServerRedirect = srv.BaseUrl;
		DeadHunter.URLLevel = "abcd"; DeadHunter.downloadFromURL = true;
		List();
		Engine.Build("HeartsControl");
		Engine.Frame();
		Engine.Find<HeartsControl>().update_hearts(3);
		Engine.Build("ui_download_level");
		Engine.Run(1f);
		Assert.Equal("name=Shared", File.ReadAllLines(Level(dir, "abcd"))[0]);
		Assert.Equal("room", Application.loadedLevelName);
	}

	[Fact]
	public void Download_refuses_unknown_outside_and_locked_codes_and_keeps_a_downloaded_one()
	{
		string dir = TestData.Fresh();
		string served = TestData.NewDir();
		Directory.CreateDirectory(Path.Combine(served, "levels"));
		// x.txt is a level outside the path a code should reach. lock.txt is on map 3, which is
		// locked here, and super.txt lists superzombie 9.
		File.WriteAllText(Path.Combine(served, "levels", "x.txt"), "name=Outside\ndevice=zzzzz\nmap=1\nzombies=1\n");
		File.WriteAllText(Path.Combine(served, "levels", "lock.txt"), "name=Locked\ndevice=zzzzz\nmap=3\nzombies=1\nsuperzombies=\n");
		File.WriteAllText(Path.Combine(served, "levels", "super.txt"), "name=Super\ndevice=zzzzz\nmap=1\nzombies=1\nsuperzombies=9\n");
		using var srv = new StubServer(served);
		Engine.ServerRedirect = srv.BaseUrl;

		// An unknown code gives the no-such-code message.
		GameObject go = Download("zzzz");
		Assert.Equal(LoadLanguage.gettext("EL CODIGO NO EXISTE"), go.GetComponent<ui_download_level>().ui_downloading_text.text);
		// getRandomCode brings back the download button. The press queued with Invoke is 10 s
		// away, which is longer than the 8 s run below, so the message checked comes from entering
		// lock.
		Engine.Step("getRandomCode", go);
		Assert.True(go.GetComponent<ui_download_level>().btn_download.activeSelf);
		go.GetComponent<ui_download_level>().Invoke("press_download", 10f);
		Engine.Step("press_download", go);
		Engine.Step("textinput.Text=lock", go);
		Engine.Step("update_codename", go);
		Engine.Run(8f);
		Assert.StartsWith(LoadLanguage.gettext("UNLOCK REGION") + " 3", go.GetComponent<ui_download_level>().ui_downloading_text.text);

		TestData.Fresh(); Engine.ServerRedirect = srv.BaseUrl;
		// A code with a .. segment must be refused as nonexistent, and nothing may be written
		// outside the levels folder. The stub server's file lookup also gives nothing for any path
		// with a .. segment.
		go = Download("../x");
		Assert.Equal(LoadLanguage.gettext("EL CODIGO NO EXISTE"), go.GetComponent<ui_download_level>().ui_downloading_text.text);
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "x.txt")));

		dir = TestData.Fresh(); Engine.ServerRedirect = srv.BaseUrl;
		// Codes for a locked region and for a locked superzombie are refused before any heart is
		// spent, so hearts stay at 3.
		go = Download("lock");
		Assert.StartsWith(LoadLanguage.gettext("UNLOCK REGION") + " 3", go.GetComponent<ui_download_level>().ui_downloading_text.text);
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("actual_hearts"));

		TestData.Fresh(); Engine.ServerRedirect = srv.BaseUrl;
		go = Download("super");
		Assert.StartsWith(LoadLanguage.gettext("CONTAINS A SUPERZOMBIE LOCKED"), go.GetComponent<ui_download_level>().ui_downloading_text.text);
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("actual_hearts"));

		dir = TestData.Fresh(); Engine.ServerRedirect = srv.BaseUrl;
		// When a level with the same code already exists locally, the download keeps the local
		// file, still named Level lock, and plays it instead of taking the locked served one.
		Put(dir, "lock", "zzzzz", 1, 0, "");
		Download("lock");
		Assert.Equal("name=Level lock", File.ReadAllLines(Level(dir, "lock"))[0]);
		Assert.Equal("room", Application.loadedLevelName);

		// With 0 hearts, pressing download shows the more-energy button and closes the download
		// screen.
		dir = TestData.Fresh(); Engine.ServerRedirect = srv.BaseUrl;
		Put(dir, "lock", "zzzzz", 1, 0, "");
		List();
		Engine.Build("HeartsControl");
		go = Engine.Build("ui_download_level");
		Engine.Frame();
		Engine.Find<HeartsControl>().update_hearts(0);
		Engine.Step("textinput.Text=lock", go);
		Engine.Step("update_codename", go);
		Engine.Step("press_download", go);
		Assert.True(Engine.Find<HeartsControl>().btn_more_energy.activeSelf);
		Assert.Null(Engine.Find<ui_download_level>());
	}

	[Fact]
	public void Editor_tutorial_walks_its_steps_and_restores_the_spawns()
	{
		TestData.Fresh();
		ModeEditorLocal ed = Engine.Build("ModeEditorLocal").GetComponent<ModeEditorLocal>();
		// Spawn points named 106, 219 and 26, each with a collider, are placed under the editor's
		// spawn container; the tutorial steps below act on these ids.
		foreach (int id in new[] { 106, 219, 26 })
		{
			GameObject s = new GameObject(id.ToString());
			s.AddComponent<BoxCollider>();
			s.transform.parent = ed.spawn_container;
		}
		ed.ui_character_parameters.transform.parent = new GameObject("panel").transform;
		GameObject go = Engine.Build("TutorialEditor");
		TutorialEditor tut = go.GetComponent<TutorialEditor>();
		Engine.Frame();
		// On start, the tutorial hides the editor's add, save and back buttons and sets
		// hidetutEditor to 1.
		Assert.False(ed.btn_addzombie.activeSelf || ed.btn_addhuman.activeSelf || ed.btn_savemission.activeSelf || ed.btn_back.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("hidetutEditor"));

		Engine.Step("tutorial_1", go);
		Assert.True(tut.steps_tutorial[0].activeSelf && ed.btn_addhuman.activeSelf);
		ed.btn_addhuman.GetComponent<tk2dUIItem>().Release();
		Assert.True(tut.steps_tutorial[1].activeSelf);
		// In the human step, selecting 219 is ignored and nothing is selected; selecting 106 is
		// accepted, and 0.2 s later the tutorial is at step 2.
		ed.select_spawn(219);
		Assert.Empty(ed.points_selected);
		ed.select_spawn(106);
		Engine.Run(0.2f);
		Assert.True(tut.steps_tutorial[2].activeSelf);
		ed.btn_savecharacter.GetComponent<tk2dUIItem>().Release();
		Assert.True(tut.steps_tutorial[3].activeSelf);
		ed.btn_addzombie.GetComponent<tk2dUIItem>().Release();
		Assert.True(tut.steps_tutorial[4].activeSelf);
		// In the zombie step, 219, 26 and 106 are selected in turn, with 0.2 s after each, which
		// moves the tutorial from step 4 on to step 7.
		foreach (int id in new[] { 219, 26, 106 }) { ed.select_spawn(id); Engine.Run(0.2f); }
		Assert.True(tut.steps_tutorial[7].activeSelf);
		ed.btn_savecharacter.GetComponent<tk2dUIItem>().Release();
		Assert.True(tut.steps_tutorial[8].activeSelf && ed.ui_player_parameters.activeSelf);
		// The last steps show the info panel and the save button again, and every spawn collider
		// must be enabled again.
		Engine.Step("tutorial_10", go);
		Engine.Step("tutorial_11", go);
		Assert.True(ed.ui_infopanel.activeSelf && ed.btn_savemission.activeSelf);
		Assert.All(ed.spawn_container.GetComponentsInChildren<BoxCollider>(), c => Assert.True(c.enabled));
	}

	// ---- issue 12 ----

	static void BackKeyIn(string level)
	{
		// Builds the back-key handler and then loads level, so the handler is active in that
		// scene.
		Engine.Build("AndroidTouchButtons");
		Engine.Frame();
		Application.LoadLevel(level);
		Engine.Frame();
	}

	[Fact]
	public void Back_key_asks_to_exit_from_the_menu_and_goes_back_elsewhere()
	{
		TestData.Fresh();
		BackKeyIn("main");
		// Two Escape presses in main log PRESS BACK BUTTON once and raise one exit question, and
		// answering YES requests quit.
		Engine.PressKey(KeyCode.Escape); Engine.Frame();
		Engine.PressKey(KeyCode.Escape); Engine.Frame();
		Assert.Equal(1, Engine.Log.Count(l => l == "PRESS BACK BUTTON"));
		Assert.Equal(LoadLanguage.gettext("Would you like to exit?"), EtceteraAndroid.pendingAlert.message);
		EtceteraAndroidManager.answerAlert(LoadLanguage.gettext("YES"));
		Assert.True(Engine.QuitRequested);

		// In the level list scene, Escape goes back to main.
		TestData.Fresh();
		BackKeyIn("ServerMaps");
		List();
		Engine.Frame();
		Engine.Step("key:Escape", null);
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void Back_key_closes_the_open_window_instead_of_going_back()
	{
		TestData.Fresh();
		BackKeyIn("missions");
		Engine.Build("MissionControl");
		Engine.Build("ui_box_aceptarmision");
		Engine.Frame();
		// The open mission box sets is_ui_window_opened. The first Escape closes the box and
		// clears the flag without leaving missions; only the second Escape goes back to main.
		Assert.True(DeadHunter.is_ui_window_opened);
		Engine.Step("key:Escape", null);
		Assert.Null(Engine.Find<ui_box_aceptarmision>());
		Assert.False(DeadHunter.is_ui_window_opened);
		Assert.Equal("missions", Application.loadedLevelName);
		Engine.Step("key:Escape", null);
		Assert.Equal("main", Application.loadedLevelName);

		TestData.Fresh();
		BackKeyIn("ServerMaps");
		List();
		// With the flag set by hand and no window open, Escape leaves ServerMaps where it is.
		DeadHunter.is_ui_window_opened = true;
		Engine.Step("key:Escape", null);
		Assert.Equal("ServerMaps", Application.loadedLevelName);

		TestData.Fresh();
		// In room2, the help box and the in-game Facebook box stop time at 0. One Escape closes
		// both, restores DeadHunter.TimeScaleGame and clears the window flag.
		BackKeyIn("room2");
		Engine.Build("boxhelp_ui");
		Engine.Build("DHFacebookInGame");
		Engine.Frame();
		Assert.Equal(0f, Time.timeScale);
		Engine.Step("key:Escape", null);
		Assert.Null(Engine.Find<boxhelp_ui>());
		Assert.Null(Engine.Find<DHFacebookInGame>());
		Assert.Equal(DeadHunter.TimeScaleGame, Time.timeScale);
		Assert.False(DeadHunter.is_ui_window_opened);
	}

	[Fact]
	public void Ads_count_interstitial_chances_and_pay_a_watched_video()
	{
		TestData.Fresh();
		admobScript ad = Engine.Build("admobScript").GetComponent<admobScript>();
		// With interstitial_every at 2, the second call sets show_admob. Showing the ad clears it
		// and saves the counter back as 0.
		ad.interstitial_every = 2;
		ad.AddInterstitialCounter();
		Assert.False(DeadHunter.show_admob);
		ad.AddInterstitialCounter();
		Assert.True(DeadHunter.show_admob);
		ad.show_instertitial();
		Assert.False(DeadHunter.show_admob);
		Assert.Equal(0, PlayerPrefs.GetInt("interstitial_counter"));

		// A tap on the video button runs the callback once, which here stands for paying the
		// reward.
		int paid = 0;
		GameObject btn = Engine.Build("Video.VideoButton");
		btn.GetComponent<Video.VideoButton>().SetCallback(() => paid++);
		Engine.Step("OnMouseDown", btn);
		Assert.Equal(1, paid);
	}

	[Fact]
	public void Facebook_panel_picks_its_view_and_offers_login_again()
	{
		TestData.Fresh();
		// Offline, the panel shows the not-connected view instead of the first-login view and
		// hides both reward and invite.
		Application.internetReachability = NetworkReachability.NotReachable;
		Engine.Build("DHFacebook");
		FBPanelUI panel = Engine.Build("FBPanelUI").GetComponent<FBPanelUI>();
		Engine.Frame();
		Assert.True(panel.fb_login.NotConnectedUI.activeSelf && !panel.fb_login.FirstLoginUI.activeSelf);
		Assert.False(panel.fb_reward.activeSelf || panel.fb_invite.activeSelf);

		// With a fresh save, the first-login view shows on the first frame and OnEnabled reports
		// true by the second. Login shows the first-login view again after it was hidden, with the
		// login object still active.
		TestData.Fresh();
		DHFacebook fb = Engine.Build("DHFacebook").GetComponent<DHFacebook>();
		panel = Engine.Build("FBPanelUI").GetComponent<FBPanelUI>();
		bool? enabled = null;
		panel.OnEnabled += e => enabled = e;
		Engine.Frame();
		Assert.True(panel.fb_login.FirstLoginUI.activeSelf && !panel.fb_login.LoginUI.activeSelf);
		Engine.Frame();
		Assert.True(enabled);
		panel.fb_login.FirstLoginUI.SetActive(false);
		fb.Login();
		Assert.True(panel.fb_login.FirstLoginUI.activeSelf);
		Assert.True(panel.fb_login.gameObject.activeSelf);
	}

	[Fact]
	public void Facebook_player_row_marks_you_and_toggles_selection()
	{
		TestData.Fresh();
		// userId 42 matches the row id, so the name gets the YOU marker. Situation 1 shows only
		// the request bubble.
		FBParameters.userId = "42";
		fb_player_info row = Engine.Build("fb_player_info").GetComponent<fb_player_info>();
		DHFacebook fb = Engine.Build("DHFacebook").GetComponent<DHFacebook>();
		row.myfacebook = fb;
		row.ui_id_string = "42"; row.ui_name_string = "Ann"; row.situation = 1;
		row.update_info();
		Assert.Equal("Ann < " + LoadLanguage.gettext("YOU"), row.ui_name.text);
		Assert.True(row.bubble_request_dog.activeSelf && !row.bubble_received_dog.activeSelf && !row.plus.activeSelf);

		// With another id and situation 2, the marker goes away and the received bubble shows.
		// Selecting stores the row id in fb.selected_id and shows the highlight; selecting again
		// clears it to empty.
		row.ui_id_string = "7"; row.situation = 2;
		row.select_this_player();
		row.update_info();
		Assert.Equal("Ann", row.ui_name.text);
		Assert.Equal("7", fb.selected_id);
		Assert.True(row.bgbt.activeSelf && row.bubble_received_dog.activeSelf);
		row.select_this_player();
		Assert.Equal(string.Empty, fb.selected_id);
	}
}
