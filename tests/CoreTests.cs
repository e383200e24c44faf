/*
 * Exercises start-up, play-time counting, pause-time notifications, asset bundle loading,
 * encrypted prefs, daily-login counting, translation lookup and the coroutine wrapper through the
 * Engine harness. Each test begins with Engine.Reset on a directory from TestData.NewDir, then
 * builds components by name and advances time with Engine.Run or fires messages with Engine.Step.
 * It then checks PlayerPrefs, files, static DeadHunter fields or Engine.Log. Several tests put
 * static game state back at the end so later tests start from known values. The asset bundle test
 * points the game at a StubServer through Engine.ServerRedirect and clears it in a finally block.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Empty component; the coroutine test attaches one to a new GameObject and passes it to
/// CoroutineWrapper as the owner.
/// </summary>
public class CoreOwner : MonoBehaviour { }

public class CoreTests
{
	/// <summary>
	/// Resets the harness onto dir, builds IntroControl, runs two seconds of game time and reports
	/// which level got loaded. Calling it twice on the same dir acts as a second launch: the second
	/// boot in the first test sees the money value saved after the first.
	/// </summary>
	static string Boot(string dir)
	{
		Engine.Reset(dir);
		Engine.Build("IntroControl");
		Engine.Run(2f);
		return Application.loadedLevelName;
	}

	[Fact]
	public void Boot_FirstRun_WritesValues_CopiesLevels_LoadsTutorial_SecondRunKeepsThem()
	{
		string dir = TestData.NewDir();
		// A first launch is expected to land in the tutorial scene room, set the session counter
		// to 1 and seed money, gold, tutorial status and hearts from INITIAL_CONTENT.
		Assert.Equal("room", Boot(dir));
		Assert.Equal(1, PlayerPrefs.GetInt("sesiones"));
		Assert.Equal(INITIAL_CONTENT.MONEY, SaveLoadData.loadInt("money"));
		Assert.Equal(INITIAL_CONTENT.GOLD, SaveLoadData.loadInt("gold"));
		Assert.Equal(INITIAL_CONTENT.TUTORIAL_STATUS, SaveLoadData.loadInt("tutorial_status", 99));
		Assert.Equal(INITIAL_CONTENT.ACTUAL_HEARTS, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		// install_date is kept in seconds as given by ConvertTime.convert_seconds; the difference
		// from now must lie between 0 and 60, which allows for the time the boot took.
		Assert.InRange(ConvertTime.convert_seconds(DateTime.Now) - EncryptedPlayerPrefs.GetInt("install_date"), 0, 60);
		// ex01.txt under myLocalScenes shows that the example levels were copied into the data
		// directory on first launch.
		Assert.True(File.Exists(Path.Combine(dir, "myLocalScenes", "ex01.txt")));
		Assert.Equal(1, LoadMission.mission_map);
		Assert.Equal(1, LoadMission.mission_type);
		Assert.Equal(1, LoadMission.number_mission);

		// Money is changed before the second boot so the test can check that a later launch keeps
		// existing values instead of seeding them again, and that it goes to main rather than the
		// tutorial.
		PlayerPrefs.SetInt("money", 777);
		PlayerPrefs.Save();
		Assert.Equal("main", Boot(dir));
		Assert.Equal(2, PlayerPrefs.GetInt("sesiones"));
		Assert.Equal(777, SaveLoadData.loadInt("money"));
	}

	[Fact]
	public void PlayTime_PauseSavesSeconds_ResumeCountsAgain_NoPauseStatusSavesNothing()
	{
		Engine.Reset(TestData.NewDir());
		// The static flag and counter are set here so counting starts from zero whatever earlier
		// tests left behind.
		DeadHunter.nopausestatus = false;
		DeadHunter.contadorsegundosjugados = 0;
		GameObject go = Engine.Build("ContadorSegundos");
		// After 3.1 s of play, the pause is expected to save the whole seconds, 3, into timeplayed
		// and zero the running counter.
		Engine.Run(3.1f);
		Engine.Step("*OnApplicationPause:true", go);
		Assert.Equal(3, PlayerPrefs.GetInt("timeplayed"));
		Assert.Equal(0, DeadHunter.contadorsegundosjugados);

		// Resuming starts the counter again; after 1.5 s more it is expected to read 2.
		Engine.Step("*OnApplicationPause:false", go);
		Engine.Run(1.5f);
		Assert.Equal(2, DeadHunter.contadorsegundosjugados);

		// With nopausestatus set, a pause must leave timeplayed at 3, so the seconds counted since
		// resuming are not added. The flag is cleared straight after so other tests are not
		// affected.
		DeadHunter.nopausestatus = true;
		Engine.Step("*OnApplicationPause:true", go);
		DeadHunter.nopausestatus = false;
		Assert.Equal(3, PlayerPrefs.GetInt("timeplayed"));
	}

	[Fact]
	public void Notifications_OnPause_ScheduleDaytimeUpgradesAndDailyWhileFewSessions()
	{
		Engine.Reset(TestData.NewDir());
		// The creator is given the AppExit prefab by hand. After a short run, exactly one AppExit
		// must exist and the creator object must be destroyed, which Unity's overloaded == reports
		// as null.
		GameObject creator = Engine.Build("AppExitCreator");
		creator.GetComponent<AppExitCreator>().AppExitPrefab = (GameObject)Resources.Load("Prefabs/AppExit");
		Engine.Run(0.1f);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<AppExit>());
		Assert.True(creator == null);

		DeadHunter.allow_temp_notifications = true;
		DeadHunter.ALLOW_NOTIFICATIONS = true;
		DeadHunter.notif_id.Clear(); DeadHunter.notif_upgrade_weapon.Clear();
		DeadHunter.notif_upgrade_mejoraname.Clear(); DeadHunter.notif_upgrade_mejoraarmaname.Clear();
		// Due times use the realtimeSinceStartup clock: now plus the seconds until 12:00 and 03:00
		// tomorrow. Two upgrades are queued for M16 power, but the expected count with sesiones at
		// 1 leaves room for only one of them beside the daily reminder.
		int now = (int)Time.realtimeSinceStartup;
		foreach (int hour in new[] { 12, 3 })
		{
			DeadHunter.notif_id.Add("M16power" + hour);
			DeadHunter.notif_upgrade_weapon.Add(now + (int)(DateTime.Today.AddDays(1).AddHours(hour) - DateTime.Now).TotalSeconds);
			DeadHunter.notif_upgrade_mejoraname.Add("power");
			DeadHunter.notif_upgrade_mejoraarmaname.Add("M16");
		}
		// A notification scheduled before the pause must not survive it: afterwards the list holds
		// only the two new entries, and neither carries the old text.
		EtceteraAndroid.scheduleNotification(5, "old", "old");
		PlayerPrefs.SetInt("sesiones", 1);
		Engine.Step("*OnApplicationPause:true", null);
		Assert.Equal(2, EtceteraAndroid.notifications.Count);
		Assert.Equal("M16 ( power ): Your upgrade has arrived!", EtceteraAndroid.notifications[0].title);
		Assert.Equal("Play Z Hunter!", EtceteraAndroid.notifications[1].subtitle);

		// At five sessions the daily reminder is no longer added, so a single notification
		// remains.
		PlayerPrefs.SetInt("sesiones", 5);
		Engine.Step("*OnApplicationPause:true", null);
		Assert.Single(EtceteraAndroid.notifications);
		// The static flag and queues are cleared so later tests see no pending upgrades.
		DeadHunter.allow_temp_notifications = false;
		DeadHunter.notif_id.Clear(); DeadHunter.notif_upgrade_weapon.Clear();
		DeadHunter.notif_upgrade_mejoraname.Clear(); DeadHunter.notif_upgrade_mejoraarmaname.Clear();
	}

	[Fact]
	public void AssetBundles_OffStops_OnDownloadsAndCachesTheVersion()
	{
		string dir = TestData.NewDir();
		Engine.Reset(dir);
		// With loadAssetBundle at 0, the loader is only expected to log that it skips loading.
		PlayerPrefs.SetInt("loadAssetBundle", 0);
		Engine.Build("AssetBundleLoader");
		Engine.Run(0.1f);
		Assert.Contains("NO LOAD ASSET BUNDLE", Engine.Log);

		// The served file first holds plain text, so the first pass must log Failure. It is then
		// replaced by a zip holding info.txt, which this harness loads as a bundle, so the second
		// pass must log Success.
		string root = TestData.NewDir();
		File.WriteAllText(Path.Combine(root, "ZHunterAssets.unity3d"), "not a bundle");
		using var srv = new StubServer(root);
		Engine.ServerRedirect = srv.BaseUrl;
		// ServerRedirect is cleared in finally so a failed assert does not leave later tests
		// pointed at this server; the using declaration closes the server when the method ends.
		try
		{
			foreach (string expected in new[] { "Failure", "Success" })
			{
				// Both passes reset onto the same dir, so the copy cached by the successful pass
				// is where the asserts after the loop look for it.
				Engine.Reset(dir);
				PlayerPrefs.SetInt("loadAssetBundle", 1);
				PlayerPrefs.SetInt("AssetBundleVersion", 3);
				Engine.Build("AssetBundleLoader");
				Engine.Run(0.5f);
				Assert.Contains("ASSET BUNDLE 3: " + expected, Engine.Log);
				File.Delete(Path.Combine(root, "ZHunterAssets.unity3d"));
				using (ZipArchive zip = ZipFile.Open(Path.Combine(root, "ZHunterAssets.unity3d"), ZipArchiveMode.Create))
				using (StreamWriter w = new StreamWriter(zip.CreateEntry("info.txt").Open())) w.Write("bundle v3");
			}
		}
		finally { Engine.ServerRedirect = null; }
		// Success is expected to record version 3 and leave exactly one cached file in
		// AssetBundles whose name ends in _3.
		Assert.Equal(3, DeadHunter.ZHunterAssetBundleVersion);
		Assert.Single(Directory.GetFiles(Path.Combine(dir, "AssetBundles"), "*_3"));
		// The bundle stays loaded under BUNDLE_URL until Unload; after Unload, getAssetBundle
		// gives null.
		AssetBundle bundle = AssetBundleLoaderManager.getAssetBundle(AssetBundleManager.BUNDLE_URL);
		Assert.Equal("bundle v3", ((TextAsset)bundle.Load("info", typeof(TextAsset))).text);
		AssetBundleLoaderManager.Unload(AssetBundleManager.BUNDLE_URL, true);
		Assert.Null(AssetBundleLoaderManager.getAssetBundle(AssetBundleManager.BUNDLE_URL));
	}

	[Fact]
	public void EncryptedPlayerPrefs_HidesValue_AndAnEditReadsAsDefault()
	{
		string dir = TestData.NewDir();
		Engine.Reset(dir);
		EncryptedPlayerPrefs.SetInt("actual_hearts", 123456);
		// The raw prefs file must not contain the plain number. GetString on the same key below
		// shows that the encoded text is stored under that key.
		Assert.DoesNotContain("123456", File.ReadAllText(PlayerPrefs.FilePath));
		// Resetting onto the same dir reloads prefs from disk, so this shows the encoded value
		// reads back correctly.
		Engine.Reset(dir);
		Assert.Equal(123456, EncryptedPlayerPrefs.GetInt("actual_hearts"));

		string stored = PlayerPrefs.GetString("actual_hearts");
		// One character of the stored text is swapped in the file for a different one (B if it was
		// A, else A). Reading it back must then give the default, 0 or the 7 passed in, instead of
		// some other number.
		char c = stored[1] == 'A' ? 'B' : 'A';
		File.WriteAllText(PlayerPrefs.FilePath, File.ReadAllText(PlayerPrefs.FilePath).Replace(stored, stored.Substring(0, 1) + c + stored.Substring(2)));
		Engine.Reset(dir);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		Assert.Equal(7, EncryptedPlayerPrefs.GetInt("actual_hearts", 7));
	}

	[Fact]
	public void CalculateisNextDay_OncePerNewDay_CountsConsecutiveDays()
	{
		Engine.Reset(TestData.NewDir());
		// With install_date at now and lastday_reward at its initial value, the first call is
		// expected to offer the reward for day 0 and count one logged day.
		int now = ConvertTime.convert_seconds(DateTime.Now);
		EncryptedPlayerPrefs.SetInt("install_date", now);
		SaveLoadData.saveInt("lastday_reward", INITIAL_CONTENT.LASTDAY_REWARD);
		DeadHunter.show_daily_reward = false;
		ConvertTime.CalculateisNextDay();
		Assert.True(DeadHunter.show_daily_reward);
		Assert.Equal(0, DeadHunter.actualday);
		Assert.Equal(1, DeadHunter.dayslogged);

		// A second call on the same day must neither offer the reward again nor change dayslogged.
		DeadHunter.show_daily_reward = false;
		ConvertTime.CalculateisNextDay();
		Assert.False(DeadHunter.show_daily_reward);
		Assert.Equal(1, DeadHunter.dayslogged);

		// Moving install_date back by 86400 s makes the current day 1. As the next day in a row,
		// it offers the reward and raises dayslogged to 2.
		EncryptedPlayerPrefs.SetInt("install_date", now - 86400);
		ConvertTime.CalculateisNextDay();
		Assert.True(DeadHunter.show_daily_reward);
		Assert.Equal(1, DeadHunter.actualday);
		Assert.Equal(2, DeadHunter.dayslogged);

		// Moving install_date back 3 days jumps from day 1 to day 3, skipping day 2, so the run of
		// days is expected to restart at 1. The reward flag is then cleared for other tests.
		EncryptedPlayerPrefs.SetInt("install_date", now - 3 * 86400);
		ConvertTime.CalculateisNextDay();
		Assert.Equal(3, DeadHunter.actualday);
		Assert.Equal(1, DeadHunter.dayslogged);
		DeadHunter.show_daily_reward = false;
	}

	[Fact]
	public void Gettext_EnglishTable_KeyFallback_LanguageChangeEvent()
	{
		Engine.Reset(TestData.NewDir());
		// With no stored choice, check_language is expected to settle on en and save it.
		LoadLanguage.check_language();
		Assert.Equal("en", PlayerPrefs.GetString("language"));
		Assert.Equal("POWER", LoadLanguage.gettext("POTENCIA"));
		// A key missing from the table is returned unchanged.
		Assert.Equal("no such key", LoadLanguage.gettext("no such key"));

		// Assigning the same language twice raises OnLanguageChange once, so the event fires only
		// on an actual change. The setter also saves the choice, and the language is set back to
		// en at the end.
		int raised = 0;
		Action h = () => raised++;
		LoadLanguage.OnLanguageChange += h;
		LoadLanguage.language = "es";
		LoadLanguage.language = "es";
		LoadLanguage.OnLanguageChange -= h;
		Assert.Equal(1, raised);
		Assert.Equal("es", PlayerPrefs.GetString("language"));
		Assert.Equal("POWER", LoadLanguage.gettext("POTENCIA"));
		LoadLanguage.language = "en";
	}

	/// <summary>
	/// Yields a wait, an int and a string, in that order; the wrapper test relies on the string
	/// coming last.
	/// </summary>
	static IEnumerator Steps()
	{
		yield return new WaitForSeconds(0.3f);
		yield return 7;
		yield return "done";
	}

	[Fact]
	public void CoroutineWrapper_ResultIsTheLastValueYielded()
	{
		Engine.Reset(TestData.NewDir());
		CoreOwner owner = new GameObject("owner").AddComponent<CoreOwner>();
		CoroutineWrapper w = new CoroutineWrapper(owner, Steps());
		// Right after construction, result already holds the first yielded value, the
		// WaitForSeconds. After 1 s of frames, well past the 0.3 s wait, it holds the last value,
		// done.
		Assert.IsType<WaitForSeconds>(w.result);
		Engine.Run(1f);
		Assert.Equal("done", w.result);
	}
}
