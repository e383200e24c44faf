/*
 * Exercises the in-game scripts through the Engine harness: mission loading and region unlocks,
 * pausing, the results screens and their payouts, zombie and person movement and deaths, link
 * triggers, the dog, car and wheels, cameras, weather and effects, the button configurator and
 * move sensitivity. Every test begins with Fresh, which resets the engine onto a new data
 * directory, so values saved through SaveLoadData, PlayerPrefs or EncryptedPlayerPrefs do not
 * carry between tests. Objects come from Engine.Build spec strings and are driven by Engine.Step,
 * Engine.Frame and Engine.Run, which advance simulated time. The static fields of DeadHunter and
 * LoadMission act as shared game state, and tests set them before building the objects that read
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InGameTests
{
	/// <summary>
	/// Shared start state. The engine is reset onto a new data directory and a game is marked in
	/// progress. Mission 3 of region 1, type 1 is loaded; the arguments follow region, type,
	/// mission order, which matches the R1_T1_M3 code the results screen logs later.
	/// </summary>
	static void Fresh()
	{
		Engine.Reset(TestData.NewDir());
		Engine.ThrowErrors = true;
		Engine.FillCount = 10;
		DeadHunter.status_game = 1; // a game in progress
		LoadMission.carga_mision("", 1, 1, 3);
	}

	/// <summary>
	/// Builds a spec and returns the component of type T on the built object, or null if the spec
	/// did not add one.
	/// </summary>
	static T Make<T>(string spec) where T : Component { return Engine.Build(spec).GetComponent<T>(); }

	[Fact]
	public void Missions_list_gives_the_mission_and_the_regions()
	{
		Fresh();
		// Region 3, type 1, mission 2: the scene, objective, reward and unblock value checked
		// below all come from that entry of the missions list.
		LoadMission.carga_mision("", 3, 1, 2);
		Assert.Equal("room3", LoadMission.scenename);
		Assert.Equal(6, LoadMission.mission_zombies_objetive);
		Assert.Equal(350f, LoadMission.mission_reward);
		Assert.Equal(99, LoadMission.unblock_next_type);
		Assert.Equal(3, LoadMission.last_map_played);
		// With region 2 recorded as the last one unblocked, check_available_regions unlocks region
		// 2 and leaves region 3 locked. Region 4 opens only through activar_mapa4_updates.
		SaveLoadData.saveInt("last_map_unblocked", 2);
		LoadMission.check_available_regions();
		Assert.Equal(1, SaveLoadData.loadInt("region_unlocked_2"));
		Assert.Equal(0, SaveLoadData.loadInt("region_unlocked_3"));
		LoadMission.activar_mapa4_updates();
		Assert.Equal(1, SaveLoadData.loadInt("region_unlocked_4"));
		LoadMission.load_regions_names();
		Assert.Equal(LoadLanguage.gettext("DALLAS"), LoadMission.regions_names[3]);
		LoadMission.busca_misiones_existentes(1);
		Assert.Equal(8, LoadMission.misiones_existentes[1]);
	}

	[Fact]
	public void Pause_stops_the_game_and_resume_or_leave()
	{
		Fresh();
		// The objective is 5 and zombies_objetivo is already 2, so the pause screen is expected to
		// report the difference: 3 left.
		LoadMission.mission_zombies_objetive = 5; DeadHunter.zombies_objetivo = 2;
		// Music and the helicopter sound play before pausing, so the test can see pause stop both
		// and resume start both again.
		AudioSource music = new GameObject("music").AddComponent<AudioSource>();
		music.Play();
		HelicopterController heli = Make<HelicopterController>("HelicopterController");
		heli.start_audio();
		GameObject game = Engine.Build("AutoFireCS");
		// Pausing sets status_game to 99 and the time scale to 0, and spawns a ControlPause that
		// is then found by type.
		Engine.Step("pause", game);
		ControlPause cp = Engine.Find<ControlPause>();
		Assert.Equal(99, DeadHunter.status_game);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(music.isPlaying || heli.myaudio.isPlaying);
		Assert.Equal("3 " + LoadLanguage.gettext("zombies left"), cp.zombieslefttext.text);
		Assert.Equal(LoadLanguage.gettext("Kill") + " 5 " + LoadLanguage.gettext("zombies") + " " + LoadLanguage.gettext("before") + " " + LoadLanguage.gettext("a human dies"), cp.mission_description.text);
		Engine.Step("ControlPause.reanudar", game);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, DeadHunter.status_game);
		Assert.True(music.isPlaying && heli.myaudio.isPlaying);
		// Resuming destroys the pause screen, so a later Find returns null.
		Assert.Null(Engine.Find<ControlPause>());
		AutoFireCS fire = game.GetComponent<AutoFireCS>();
		// The power-up offer is showing while time is frozen; no_activate_powerup must both hide
		// it and bring time back to scale 1.
		fire.ui_comprar_mas.SetActive(true);
		Time.timeScale = 0;
		Engine.Step("no_activate_powerup", game);
		Assert.False(fire.ui_comprar_mas.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Engine.Step("pause", game);
		// Leaving from the pause menu loads the main scene with time scale back at 1; a scale left
		// at 0 would freeze every time-based update in the menu.
		Engine.Step("ControlPause.menuprincipal", game);
		Assert.Equal("main", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(4, Metricas.played_mission_completada);
	}

	/// <summary>
	/// Sets up an end-of-mission state: 3 kills, 2 headshots and a coin multiplier of 2. A
	/// completed mission never has a shot human and a failed one always has. It then lets
	/// ui_resultado run for 2 seconds, which is enough for it to pay and fill its texts; shots
	/// decides whether the result counts as perfect.
	/// </summary>
	static ui_resultado Result(bool completed, int shots)
	{
		DeadHunter.iscompleted = completed; DeadHunter.has_disparado_humano = !completed;
		DeadHunter.zombies_died = 3; DeadHunter.headshots = 2; DeadHunter.disparos = shots; DeadHunter.multiplier_coins = 2;
		ui_resultado ui = Make<ui_resultado>("ui_resultado");
		// The perfect marker starts hidden, so a test can tell whether the screen turned it on.
		ui.ui_resultado_perfect.SetActive(false);
		Engine.Run(2f);
		return ui;
	}

	[Fact]
	public void Result_of_a_completed_mission_pays_ranks_and_offers_the_video()
	{
		Fresh();
		// A rank of 2.5 before the mission is expected to become 3, which the single rank counter
		// on screen also shows.
		SaveLoadData.saveFloat("rank", 2.5f);
		ui_resultado ui = Result(true, 3);
		// (140 reward + 3 x 10 + 2 x 25) x 2, perfect: 20 % more
		Assert.Equal(528, SaveLoadData.loadInt("money", 0));
		// 220 × 2 = 440 and 440 × 1.2 = 528; the total text shows the same figure that was saved.
		Assert.Equal("528", ui.total_text.text);
		Assert.True(ui.ui_resultado_perfect.activeSelf);
		// The log carries the mission code from Fresh and result 1 for a completed mission. The
		// time part varies, so only the prefix is matched.
		Assert.Contains(Engine.Log, l => l.StartsWith("FLURRY Mission R1_T1_M3 result:1 time:"));
		Assert.Equal(3f, SaveLoadData.loadFloat("rank", 0));
		Assert.Equal("3", Assert.Single(Object.FindObjectsOfType<rankcontrol>()).GetComponent<tk2dTextMesh>().text);
		Assert.Equal(1f, ui.btn_siguiente.color.a);
		Assert.True(ui.extra_premio_obj.activeSelf);
		// extra_coins is half of the 528 payout. The offer text has a leading sign that
		// Substring(1) skips, and the video reward adds exactly the amount shown.
		Assert.Equal(264, ui.extra_coins);
		int shown = int.Parse(ui.extra_premio_text.text.Substring(1));
		Engine.Step("go_video_reward", ui.gameObject);
		Assert.Equal(528 + shown, SaveLoadData.loadInt("money", 0));
		Assert.False(ui.extra_premio_obj.activeSelf);
	}

	/// <summary>
	/// Four shots for three kills is not perfect, so the payout stops at (140 + 30 + 50) × 2 = 440.
	/// A failure pays 160, which is (30 + 50) × 2 without the 140 mission reward.
	/// </summary>
	[Theory]
	[InlineData(true, 4, 440)]
	[InlineData(false, 3, 160)]
	public void Result_payout_formula_perfect_rule_and_failure(bool completed, int shots, int paid)
	{
		Fresh();
		ui_resultado ui = Result(completed, shots);
		Assert.Equal(paid, SaveLoadData.loadInt("money", 0));
		Assert.False(ui.ui_resultado_perfect.activeSelf);
		Assert.Equal(completed, ui.extra_premio_obj.activeSelf);
		// After a completed mission the retry button is dimmed to alpha 60/255; after a failure it
		// is fully opaque.
		Assert.Equal(completed ? 60f / 255f : 1f, ui.btn_reiniciar.color.a, 3);
		// Only a failure, which Result ties to a shot human, replaces the final text with the
		// human-shot message.
		if (!completed)
			Assert.Equal(LoadLanguage.gettext("HAS DISPARADO A UN HUMANO"), ui.final_text.text);
	}

	[Fact]
	public void Results_count_interstitial_chances_and_show_one_when_due()
	{
		Fresh();
		Engine.Build("admobScript");
		DeadHunter.show_admob = false;
		// Three results in a row raise show_admob. The fourth shows the interstitial, which clears
		// the flag and stores interstitial_counter as 0. The -1 default tells a stored 0 apart
		// from a missing key.
		for (int i = 0; i < 3; i++) Result(true, 3);
		Assert.True(DeadHunter.show_admob);
		Result(true, 3);
		Assert.False(DeadHunter.show_admob);
		Assert.Equal(0, PlayerPrefs.GetInt("interstitial_counter", -1));
	}

	[Fact]
	public void Result_of_a_local_level_test_marks_it_tested_and_pays_its_difficulty()
	{
		Fresh();
		// In local-mission test mode the payout is the selected map's difficulty, 100, and
		// localfilename keys the tested flag as lvl1_tested.
		DeadHunter.MODE_TEST_LOCALMISSION = true;
		ServerMaps.local_map_selected = new ServerMaps.mapainfo { difficult = 100 };
		LoadMission.localfilename = "lvl1";
		ui_resultado ui = Result(true, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("lvl1_tested", 0));
		Assert.Equal(100, SaveLoadData.loadInt("money", 0));
		Assert.Equal(LoadLanguage.gettext("MISION COMPLETADA"), ui.final_text.text);
		// Once the map is marked as tested OK, a second completion pays nothing and money stays at
		// 100.
		ServerMaps.local_map_selected.istestedOK = true;
		Result(true, 3);
		Assert.Equal(100, SaveLoadData.loadInt("money", 0));
	}

	[Fact]
	public void Retry_spends_a_heart_offers_power_ups_or_opens_the_energy_panel()
	{
		Fresh();
		EncryptedPlayerPrefs.SetInt("actual_hearts", 1);
		SaveLoadData.saveInt("last_map_unblocked", 2);
		ui_resultado ui = Result(false, 3);
		// With counter_show_offer_powerups at 2 and no spankys used, the first reiniciar keeps the
		// heart and dims the retry button. The second press spends the heart and loads the room
		// scene.
		DeadHunter.counter_show_offer_powerups = 2; DeadHunter.spankys_usados = 0;
		Engine.Step("reiniciar", ui.gameObject);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		Assert.Equal(60f / 255f, ui.btn_reiniciar.color.a, 3);
		Engine.Step("reiniciar", ui.gameObject);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		Assert.Equal("room", Application.loadedLevelName);

		// With no hearts left, retry opens the energy panel instead of loading a scene.
		ui = Result(false, 3);
		Engine.Step("reiniciar", ui.gameObject);
		Assert.True(ui.heartscontrol.btn_more_energy.activeSelf);
	}

	[Theory]
	[InlineData(0, 10, "YOU DIED")]
	[InlineData(50, 0, "TIME OUT")]
	[InlineData(50, 10, "COMPLETED")]
	public void Zombie_mode_result_titles_pays_and_offers_half_again(float life, float time, string title)
	{
		Fresh();
		ZombieMultiplayerControl zm = Make<ZombieMultiplayerControl>("ZombieMultiplayerControl");
		// Life 0 gives YOU DIED, a zero timer gives TIME OUT, and anything else gives COMPLETED.
		// Every case bites 6 of 6 humans and pays 400, with a video offer of half that, +200,
		// taking money to 600.
		zm.life = life; zm.TimerCounterDown = time; zm.humanos_maximo = 6; zm.humanos_mordidos = 6;
		ui_resultado_beZombie ui = Make<ui_resultado_beZombie>("ui_resultado_beZombie");
		// After 1.5 seconds the screen has chosen its title, hidden the zombie HUD and paid.
		Engine.Run(1.5f);
		Assert.Equal(LoadLanguage.gettext(title), ui.title_text.text);
		Assert.False(zm.beZombieUI.activeSelf);
		Assert.Equal(400, SaveLoadData.loadInt("money", 0));
		Assert.Equal("+200", ui.extra_premio_text.text);
		Engine.Step("go_video_reward", ui.gameObject);
		Assert.Equal(600, SaveLoadData.loadInt("money", 0));
		// Leaving clears the multiplayer flag as well as loading the main scene.
		DeadHunter.MODE_MULTIPLAYER = true;
		Engine.Step("salir", ui.gameObject);
		Assert.Equal("main", Application.loadedLevelName);
		Assert.False(DeadHunter.MODE_MULTIPLAYER);

		// Without the zombie control the screen still shows its total, and pays nothing.
		ui = Make<ui_resultado_beZombie>("ui_resultado_beZombie");
		Engine.Run(1.5f);
		Assert.Equal("0", ui.total_text.text);
		Assert.Equal(600, SaveLoadData.loadInt("money", 0));
	}

	[Fact]
	public void Zombies_and_people_walk_take_damage_and_fall()
	{
		Fresh();
		ZombieControl z = Make<ZombieControl>("ZombieControl");
		// The target is 5 units up, yet the zombie stays at y 0, so its movement is kept on the
		// ground plane.
		z.targetOftheZombie = new GameObject("t").transform;
		z.targetOftheZombie.position = new Vector3(0, 5, 10);
		PersonControl p = Make<PersonControl>("PersonControl+Animation");
		p.person_actual_type = 2;
		p.targetOfthePerson = z.targetOftheZombie;
		// After half a second the zombie has covered 1 unit and the type 2 person 0.25, about 2
		// and 0.5 units per second toward the shared target.
		Engine.Run(0.5f);
		Assert.Equal(0f, z.transform.position.y);
		Assert.Equal(1f, z.transform.position.z, 3);
		Assert.Equal(0.25f, p.transform.position.z, 3);
		// 40 damage at multiplier 0.5 removes 20 points, and the bar drops from 1 to 0.8, which
		// fits a 100-point life.
		z.activaBody(40, 0.5f, Vector3.forward, z.centro, Vector3.zero);
		Assert.True(z.progressBar.gameObject.activeSelf);
		Assert.Equal(0.8f, z.progressBar.Value, 3);
		// A 100-point hit kills. The body turns into a ragdoll whose joints connect each bone to
		// its parent: hip to centre, leg to hip.
		z.activaBody(100, 1, Vector3.forward, z.centro, Vector3.zero);
		Assert.True(z.isdead);
		Assert.Same(z.centro.rigidbody, z.cadera1.GetComponent<CharacterJoint>().connectedBody);
		Assert.Same(z.cadera1.rigidbody, z.pierna1.GetComponent<CharacterJoint>().connectedBody);
		// About 4 seconds after death the bones turn kinematic. A few seconds later the zombie is
		// destroyed, which Unity's overloaded == reports as equal to null.
		Engine.Run(4.1f);
		Assert.True(z.hombro2.rigidbody.isKinematic);
		Engine.Run(3f);
		Assert.True(z == null);
	}

	[Theory]
	[InlineData(1, 1f)]
	[InlineData(2, 0.5f)]
	[InlineData(3, 0.75f)]
	[InlineData(4, 0.3f)]
	[InlineData(7, 0.5f)]
	public void Body_zones_multiply_the_damage(int zone, float multiplier)
	{
		Fresh();
		ZombieBodyParameter part = Make<ZombieBodyParameter>("ZombieBodyParameter");
		part.zone_body = zone;
		// The part is instantiated after zone_body is set, so the multiplier read below is the one
		// the copy sets up from that zone.
		part = Object.Instantiate(part);
		Assert.Equal(multiplier, part.damage_multiplier, 3);
		ZombieControl z = Make<ZombieControl>("ZombieControl");
		Engine.Frame();
		// 50 damage is scaled by the zone; zone 4 at 0.3 removes 15 points and leaves the bar at
		// 0.85.
		z.activaBody(50, part.damage_multiplier, Vector3.zero, z.centro, Vector3.zero);
		Assert.Equal(1 - 0.5f * multiplier, z.progressBar.Value, 3);
	}

	[Fact]
	public void Link_triggers_attach_a_living_person_in_their_first_seconds()
	{
		Fresh();
		GameObject body = Engine.Build("PersonControl2+BoxCollider");
		body.layer = 13;
		PersonControl2 p = body.GetComponent<PersonControl2>();
		// There are two move triggers. One is used at once; the other is left alone to show that a
		// trigger switches its collider off after about 2 seconds.
		GameObject move = Engine.Build("TriggerLinkMove+BoxCollider"), late = Engine.Build("TriggerLinkMove+BoxCollider");
		TriggerLinkCar car = Make<TriggerLinkCar>("TriggerLinkCar+BoxCollider");
		car.linktoAICar = true;
		TriggerLinkBarco boat = Make<TriggerLinkBarco>("TriggerLinkBarco+BoxCollider");
		Engine.Frame();
		Assert.True(late.collider.enabled);
		move.SendMessage("OnTriggerEnter", body.collider);
		Assert.True(p.linkMovementBool);
		// Once the person is linked, moving the trigger carries the person with it on the next
		// frame.
		move.transform.position = new Vector3(2, 0, 0);
		Engine.Frame();
		Assert.Equal(2f, body.transform.position.x, 3);
		// The car link also adds the person to the AI car's zombies_subidos list, which is why
		// linktoAICar is set above.
		car.SendMessage("OnTriggerEnter", body.collider);
		Assert.Same(car.linkTransform, p.linkMovementTransform);
		Assert.Contains(p, car.myAICar.zombies_subidos);
		boat.SendMessage("OnTriggerEnter", body.collider);
		Assert.True(p.islinktobarco);
		Assert.Same(boat.linkTransform, p.barcotransf.parent);
		Engine.Run(2.1f);
		Assert.False(late.collider.enabled);
		TriggerBulletCam cams = Make<TriggerBulletCam>("TriggerBulletCam");
		// CameraFromSpawn finds the spawn id in spawns_with_camera and returns the camref entry at
		// the same index. 7 is at index 1; 5 is not listed, so it gives null.
		cams.spawns_with_camera = new List<int> { 4, 7 };
		Assert.Same(cams.camref[1], cams.CameraFromSpawn(7));
		Assert.Null(cams.CameraFromSpawn(5));
	}

	[Fact]
	public void Dog_runs_its_waypoints_bites_then_leaves()
	{
		Fresh();
		// With action_dog_time 1, the dog is expected to start leaving just over a second after it
		// bites.
		DeadHunter.action_dog_time = 1;
		dogControl dog = Make<dogControl>("dogControl");
		Transform wp = new GameObject("wp").transform, target = new GameObject("target").transform;
		wp.position = new Vector3(3, 0, 0);
		target.position = new Vector3(3, 0, 3);
		dog.waypoints_intermedios = new List<Transform> { wp };
		dog.targetOfthePerson = target;
		dog.isActive = true;
		// Three seconds are enough to pass the one waypoint and reach the target, after which both
		// the target and the waypoint list are cleared.
		Engine.Run(3f);
		Assert.Null(dog.targetOfthePerson);
		Assert.Empty(dog.waypoints_intermedios);
		Assert.True(Vector3.Distance(dog.transform.position, target.position) < 0.5f);
		dog.activatedog();
		Assert.True(dog.doganimation.IsPlaying("bite"));
		Engine.Run(1.1f);
		// While leaving, the dog's collider is off, and 3 seconds later the dog deactivates
		// itself.
		Assert.True(dog.irse);
		Assert.False(dog.dogcollider.enabled);
		Engine.Run(3f);
		Assert.False(dog.gameObject.activeSelf);
	}

	[Fact]
	public void Car_takes_its_path_slows_pauses_and_stops_and_wheels_turn_and_skid()
	{
		Fresh();
		// CarPathId counts from 1: path 2 is cars_path[1], which the car turns back on at start
		// even after every path has been switched off.
		LoadMission.CarPathId = 2;
		CarController car = Make<CarController>("CarController");
		foreach (CameraPathBezierAnimator a in car.cars_path) a.gameObject.SetActive(false);
		Engine.Frame();
		Assert.True(car.cars_path[1].gameObject.activeSelf);
		Assert.False(car.cars_path[0].gameObject.activeSelf);
		car.start_car_game();
		car.start_audio();
		// Slow motion stretches the target path time to 40 and halves the engine pitch; turning it
		// off puts the path time back at 10.
		car.slowmotion_ON();
		Assert.Equal(40f, car.cars_targets_path[1].pathTime);
		Assert.Equal(0.5f, car.myaudio.pitch);
		car.slowmotion_OFF();
		Assert.Equal(10f, car.cars_path[1].pathTime);
		// pause_car(true) stops the engine sound and pause_car(false) restarts it; stop_car also
		// stops it.
		car.pause_car(true);
		Assert.False(car.myaudio.isPlaying);
		car.pause_car(false);
		Assert.True(car.myaudio.isPlaying);
		car.stop_car();
		Assert.False(car.myaudio.isPlaying);

		WheelControl w = Make<WheelControl>("WheelControl");
		w.hasSkids = true;
		// The wheel collider is unparented, so only the mesh's own rotation is measured. 60 rpm is
		// 360 degrees a second, and 12 degrees fits two frames of 1/60 second.
		w.rueda.transform.parent = null;
		w.rueda.rpm = 60; w.rueda.sidewaysSlip = 3;
		Engine.Frame(); Engine.Frame();
		Assert.Equal(12f, w.transform.eulerAngles.x, 2);
		// A sideways slip of 3 turns skid emission on; dropping it to 1 turns it off again.
		Assert.True(w.slipemision.enableEmission);
		w.rueda.sidewaysSlip = 1;
		Engine.Frame();
		Assert.False(w.slipemision.enableEmission);
	}

	[Fact]
	public void Cameras_turn_slide_follow_and_fly_through()
	{
		Fresh();
		CameraMove cm = Make<CameraMove>("CameraMove+Camera");
		Engine.Frame();
		// A 10-pixel horizontal drag turns the camera 2 degrees. With zoom on, the same drag adds
		// only 0.25 degrees, one eighth of the rate.
		FingerMotionEvent drag = new FingerMotionEvent();
		drag.Finger.DeltaPosition = new Vector2(10, 0);
		cm.SendMessage("OnFingerMove", drag);
		Assert.Equal(2f, cm.transform.eulerAngles.y, 2);
		DeadHunter.iszoom = true;
		cm.SendMessage("OnFingerMove", drag);
		Assert.Equal(2.25f, cm.transform.eulerAngles.y, 2);
		// One frame of moving right shifts the camera 0.1 along x, and StopMove holds it there.
		cm.SendMessage("StartMoveRight");
		Engine.Frame();
		cm.SendMessage("StopMove");
		Engine.Frame();
		Assert.Equal(0.1f, cm.transform.position.x, 3);

		SmoothFollow sf = Make<SmoothFollow>("SmoothFollow");
		// With the target turned 90 degrees and a height of 2, the camera settles near (-3, 2, 0),
		// 3 units behind the target's facing.
		sf.height = 2;
		sf.target.parent = null;
		sf.target.rotation = Quaternion.Euler(0, 90, 0);
		Engine.Run(2f);
		Assert.True(Vector3.Distance(new Vector3(-3, 2, 0), sf.transform.position) < 0.05f);

		// With SpawnPlayerID 1 the path is expected to end near the spawn at x 100: its third
		// control point sits at (85, 6, 0).
		LoadMission.SpawnPlayerID = 1;
		createmutantes mut = Make<createmutantes>("createmutantes");
		Engine.Build("AutoFireCS");
		Transform spawns = new GameObject("SpawnsPlayer").transform;
		for (int i = 0; i < 2; i++)
		{
			GameObject s = new GameObject("spawn" + i);
			s.AddComponent<SpawnPlayerValues>();
			s.transform.parent = spawns;
			s.transform.position = new Vector3(100 * i, 0, 0);
		}
		Engine.FillCount = 6;
		ZombieCamPath path = Make<ZombieCamPath>("ZombieCamPath");
		Engine.Run(1f);
		Assert.Equal(3, path.camerapath.controlPoints.Count);
		Assert.Equal(new Vector3(85, 6, 0), path.camerapath.controlPoints[2].transform.position);
		// The path's target is one of the zombies that createmutantes has registered.
		Assert.Contains(path.camerapath.target.GetComponent<PersonControl2>(), mut.zombiesPersonControl);
		Assert.NotEqual(Vector3.zero, path.cameranimator.animationObject.position);
	}

	[Fact]
	public void Weather_light_and_effects_animate()
	{
		Fresh();
		// Night picks weathers_pos[1]. The light moves to that point and the shadow colour's alpha
		// becomes 0.2.
		LoadMission.weather = "night";
		LightVolumeWeather lw = Make<LightVolumeWeather>("LightVolumeWeather");
		lw.weathers_pos[1].position = new Vector3(1, 2, 3);
		Engine.Frame();
		Assert.Equal(new Vector3(1, 2, 3), lw.trlight.position);
		Assert.Equal(0.2f, lw.shadow_volume.ShadowColor.a, 3);

		cuttermove cut = Make<cuttermove>("cuttermove");
		Engine.Run(2.1f);
		// The cutter hides itself within 2.1 seconds.
		Assert.False(cut.cutter.gameObject.activeSelf);

		warning w = Make<warning>("warning+MeshRenderer");
		Engine.Frame();
		// An activated warning grows past scale 1.5 and fades below full alpha. Once status_game
		// is 99, the pause value, its renderer turns off.
		w.activate();
		Engine.Run(0.3f);
		Assert.True(w.alert.scale.x > 1.5f && w.alert.color.a < 1f);
		DeadHunter.status_game = 99;
		Engine.Run(0.1f);
		Assert.False(w.GetComponent<Renderer>().enabled);

		// A music volume of 0 mutes the MusicVolume source as soon as it starts.
		DeadHunter.music_volumen = 0;
		MusicVolume mv = Make<MusicVolume>("MusicVolume+AudioSource");
		Engine.Frame();
		Assert.True(mv.GetComponent<AudioSource>().mute);
		// The menu music object outlives a level load and is renamed MusicMenuClone.
		GameObject menu = Engine.Build("MusicMenuDontDestroy");
		Engine.Frame();
		Application.LoadLevel("missions");
		Engine.Frame();
		Assert.True(menu != null);
		Assert.Equal("MusicMenuClone", menu.name);
	}

	[Fact]
	public void Configurator_saves_resets_and_presets_button_places()
	{
		Fresh();
		// A fixed 1024x768 screen makes the viewport maths repeatable. The size is set to 1280x720
		// at the end because Screen is shared with later tests.
		Screen.width = 1024; Screen.height = 768;
		GameObject btn = Engine.Build("UIDragPosition+AdjustPos");
		btn.name = "btn_fire";
		UIDragPosition drag = btn.GetComponent<UIDragPosition>();
		drag.ui_name = "btn_fire";
		Camera cam = new GameObject("cam").AddComponent<Camera>();
		cam.orthographic = true;
		drag.CameraUI = btn.GetComponent<AdjustPos>().CameraUI = cam;
		UICONFIGURATOR conf = Make<UICONFIGURATOR>("UICONFIGURATOR");
		conf.uis = new[] { drag };
		Engine.Frame();
		// Opening the configurator hides othercam, and close shows it again.
		Assert.False(conf.othercam.activeSelf);
		btn.transform.position = new Vector3(1, 1, 0);
		// updatePos saves the button's viewport x under its ui_name followed by _x.
		btn.SendMessage("updatePos");
		Assert.Equal(cam.WorldToViewportPoint(btn.transform.position).x, SaveLoadData.loadFloat("btn_fire_x"), 3);
		// reset_positions deletes the saved key and puts the button back at the origin. config1
		// then applies a preset that places it at viewport x of about 1.009.
		conf.SendMessage("reset_positions");
		Assert.False(SaveLoadData.exist("btn_fire_x"));
		Assert.Equal(Vector3.zero, btn.transform.position);
		conf.SendMessage("config1");
		Assert.Equal(1.009f, cam.WorldToViewportPoint(btn.transform.position).x, 3);
		conf.SendMessage("close");
		Assert.True(conf.othercam.activeSelf);
		Screen.width = 1280; Screen.height = 720;
	}

	[Fact]
	public void Move_sensitivity_steps_within_ten_steps_and_reaches_the_game()
	{
		Fresh();
		AutoFireCS game = Make<AutoFireCS>("AutoFireCS");
		ui_sensiblidad_desp ui = Make<ui_sensiblidad_desp>("ui_sensiblidad_desp");
		Transform last = null;
		// Ten child renderers stand for the ten steps of the sensitivity bar; the last one is lit
		// only at the top step.
		for (int i = 0; i < 10; i++)
		{
			last = new GameObject("step" + i).AddComponent<MeshRenderer>().transform;
			last.parent = ui.sensibilidad_container;
		}
		Engine.Frame();
		Assert.Equal(DeadHunter.move_sensibilidad_default, game.move_sensibilidad, 3);
		// Twelve presses run past the top, which is clamped at min + 9 steps. The value is saved
		// and passed to AutoFireCS at once.
		for (int i = 0; i < 12; i++) ui.SendMessage("aumenta_sensibilidad");
		float max = DeadHunter.move_sensibilidad_min + DeadHunter.move_sensibilidad_scalon * 9;
		Assert.Equal(max, SaveLoadData.loadFloat("move_sensibilidad"), 3);
		Assert.Equal(max, game.move_sensibilidad, 3);
		Assert.True(last.renderer.enabled);
		// Twelve presses down stop at the minimum and turn the last step off.
		for (int i = 0; i < 12; i++) ui.SendMessage("reduce_sensiblidad");
		Assert.Equal(DeadHunter.move_sensibilidad_min, game.move_sensibilidad, 3);
		Assert.False(last.renderer.enabled);
	}
}
