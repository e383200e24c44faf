/*
 * Drives the menu-side scripts through the Engine harness: main menu start-up and its popups,
 * daily and push rewards, coin and gold counters, the welcome gift, newsletter and notes, timed
 * events, hearts, the news carousel and its downloader, and the options screen. Each test calls
 * TestData.Fresh first, so saved values start empty, and times are written through Now so stored
 * stamps sit a known number of seconds in the past. Screen output is checked through
 * Engine.ScreenTexts, which Shows searches by value and OptionsShowing by key prefix. Network
 * steps point Engine.ServerRedirect at a StubServer that serves a folder the test writes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{

	/// <summary>
	/// Current time in the seconds unit ConvertTime uses, so stored times can be written as offsets
	/// such as 3 × 86400 for three days.
	/// </summary>
	static int Now() { return ConvertTime.convert_seconds(DateTime.Now); }
	/// <summary>
	/// True when any on-screen text equals the string exactly.
	/// </summary>
	static bool Shows(string text) { return Engine.ScreenTexts().Any(t => t.Value == text); }
	static T Make<T>(string spec) where T : Component { return Engine.Build(spec).GetComponent<T>(); }

	// ---- issue 9 ----

	[Fact]
	public void Menu_start_opens_its_popups_and_buttons_load_their_levels()
	{
		TestData.Fresh();
		// gifm16 at 1 makes the welcome gift open on start, after which it is cleared to 0. An
		// install date three days back gives actualday 3.
		PlayerPrefs.SetInt("gifm16", 1);
		PlayerPrefs.SetInt("nRev", 1);
		EncryptedPlayerPrefs.SetInt("install_date", Now() - 3 * 86400);
		SaveLoadData.saveInt("last_map_unblocked", 1); SaveLoadData.saveInt("last_type_mission_unblocked", 1);
		SaveLoadData.saveInt("last_mission_number_unblocked", 2); SaveLoadData.saveInt("last_diary_day_unblocked_1", 5);
		// An active push gift opens AppoxeeRewardUI on start.
		DeadHunter.PUSH_active = true; DeadHunter.PUSH_GIFT = "1000coins";
		GameObject menu = Engine.Build("MenuControl");
		Engine.Run(1f);
		Assert.Equal("Main Screen", DeadHunter.ultima_pantalla_visitada);
		Assert.NotNull(Engine.Find<welcomegift>());
		Assert.Null(Engine.Find<dailyreward>());
		Assert.NotNull(Engine.Find<AppoxeeRewardUI>());
		Assert.True(Engine.Find<ModeTutorial>().tutorial_menu[0].activeSelf);
		Assert.True(PlayerPrefs.HasKey("lasteventoBeZombie"));
		Assert.Equal(3, DeadHunter.actualday);
		Assert.Equal(0, PlayerPrefs.GetInt("gifm16"));
		Assert.Contains(WeaponsManager.arma_name[0], Engine.ScreenTexts().Select(t => t.Value));
		// open_options toggles: the first call opens the options window, and the second closes it
		// and clears is_ui_window_opened.
		Engine.Step("open_options", menu);
		Assert.True(DeadHunter.is_ui_window_opened && menu.GetComponent<MenuControl>().ui_options.activeSelf);
		Engine.Step("open_options", menu);
		Assert.False(DeadHunter.is_ui_window_opened);
		// The radar cells shortcut opens the shop on weapon id 16.
		Engine.Step("go_shop_radarcells", menu);
		Assert.Equal("tienda", Application.loadedLevelName);
		Assert.Equal(16, DeadHunter.shop_show_id_weapon);

		// On a second start with the same data, the welcome gift has been consumed and this start
		// shows the daily reward instead.
		menu = Engine.Build("MenuControl");
		Engine.Run(1f);
		Assert.Null(Engine.Find<welcomegift>());
		Assert.NotNull(Engine.Find<dailyreward>());
		// Going on to missions also stores the primary weapon as id_arma_selected.
		Engine.Step("load_next_scene", menu);
		Assert.Equal("missions", Application.loadedLevelName);
		Assert.Equal(WeaponsManager.id_arma_primaria, SaveLoadData.loadInt("id_arma_selected", -1));
	}

	[Fact]
	public void Day_advance_opens_the_daily_reward_once_a_day()
	{
		TestData.Fresh();
		// Installed one day back, the first call opens nothing. After CalculateisNextDay records
		// the new day, the call with true still shows nothing while the call with false opens the
		// reward. After getReward and another day check, no second reward appears on the same day.
		EncryptedPlayerPrefs.SetInt("install_date", Now() - 86400);
		SaveLoadData.saveInt("lastday_reward", 0);
		new Rewards().DoDailyRewardLogic(false);
		Assert.Null(Engine.Find<dailyreward>());
		ConvertTime.CalculateisNextDay();
		Rewards rewards = new Rewards();
		rewards.DoDailyRewardLogic(true);
		Assert.Null(Engine.Find<dailyreward>());
		rewards.DoDailyRewardLogic(false);
		Assert.True(rewards.RewardShown);
		Engine.Run(0.1f);
		Engine.Step("getReward", Engine.Find<dailyreward>().gameObject);
		ConvertTime.CalculateisNextDay();
		new Rewards().DoDailyRewardLogic(false);
		Engine.Run(0.1f);
		Assert.Null(Engine.Find<dailyreward>());
	}

	[Fact]
	public void Money_and_gold_counters_count_up_and_down_and_save()
	{
		TestData.Fresh();
		SaveLoadData.saveInt("money", 100); SaveLoadData.saveInt("gold", 7);
		// The counters move toward their new values over time. After 1.5 seconds, money 100 + 50 −
		// 30 = 120 and gold 7 + 5 = 12 are both shown and saved.
		GameObject money = Engine.Build("moneycontrol+tk2dTextMesh");
		goldcontrol gold = Make<goldcontrol>("goldcontrol+tk2dTextMesh");
		Engine.Run(0.1f);
		Assert.True(Shows("100") && Shows("7"));
		Engine.Step("sumacoins:50", money);
		Engine.Step("restacoins:30", money);
		gold.sumacoins(5, true);
		Engine.Run(1.5f);
		Assert.True(Shows("120") && Shows("12"));
		Assert.Equal(120, SaveLoadData.loadInt("money"));
		Assert.Equal(12, SaveLoadData.loadInt("gold"));
		// In level-test mode the counter still shows the added coins (130), but the saved money
		// stays at 120.
		DeadHunter.MODE_LEVEL_TEST = true;
		Engine.Step("sumacoins:10", money);
		Assert.True(Shows("130"));
		Assert.Equal(120, SaveLoadData.loadInt("money"));
	}

	[Fact]
	public void Daily_reward_shows_four_days_and_pays_today()
	{
		TestData.Fresh();
		DeadHunter.actualday = 5;
		GameObject daily = Engine.Build("ui_dailyreward");
		Engine.Build("ui_consumibles+tk2dTextMesh");
		Engine.Run(0.1f);
		dailyreward d = daily.GetComponent<dailyreward>();
		// The four cards show days 5 to 8, each index clamped to the last entry of the reward
		// table, so the last day repeats past the end.
		int last = DeadHunter.daily_reward_type.Length - 1;
		for (int i = 0; i < 4; i++)
			Assert.Equal(DeadHunter.daily_reward_value[Math.Min(5 + i, last)].ToString(), d.reward_values[i].text);
		// Day 5 is a radar cells reward: its radar icon shows and its money icon does not, and
		// getReward credits that day's value to radarcells.
		Assert.True(d.radar_icons[0].activeSelf && !d.money_icons[0].activeSelf);
		Assert.True(DeadHunter.is_ui_window_opened);
		Engine.Step("getReward", daily);
		Assert.Equal(DeadHunter.daily_reward_value[5], SaveLoadData.loadInt("radarcells"));
		Assert.False(daily.activeSelf || DeadHunter.is_ui_window_opened || DeadHunter.show_daily_reward);
	}

	[Fact]
	public void Daily_reward_types_credit_their_counters()
	{
		// The day's reward type indexes keys to pick the save key its value is credited to. Index
		// 0 is null, so no day is expected to use type 0.
		string[] keys = { null, "money", "gold", "spankys", "bullets_hollow", "radarcells", "dogs_received" };
		for (int day = 0; day < DeadHunter.daily_reward_type.Length; day++)
		{
			TestData.Fresh();
			DeadHunter.actualday = day;
			GameObject daily = Engine.Build("dailyreward,moneycontrol+tk2dTextMesh,goldcontrol+tk2dTextMesh");
			ui_consumibles counter = Make<ui_consumibles>("ui_consumibles+tk2dTextMesh");
			string key = keys[DeadHunter.daily_reward_type[day]];
			counter.consumible = key;
			// The counter is pointed at the day's key before it starts, so one second after
			// getReward its text matches the credited value.
			Engine.Run(0.1f);
			Engine.Step("getReward", daily);
			Engine.Run(1f);
			Assert.Equal(DeadHunter.daily_reward_value[day], SaveLoadData.loadInt(key));
			Assert.Equal(DeadHunter.daily_reward_value[day].ToString(), counter.GetComponent<tk2dTextMesh>().text);
		}
	}

	[Fact]
	public void Consecutive_days_title_the_streak_and_mark_days()
	{
		TestData.Fresh();
		// With three days logged, the title shows the count, the third green marker (index 2) is
		// lit and the third label uses gradient 4.
		DeadHunter.dayslogged = 3;
		GameObject days = Engine.Build("ui_daily_generator");
		Engine.Run(0.1f);
		ui_daily_generator g = days.GetComponent<ui_daily_generator>();
		Assert.Equal(LoadLanguage.gettext("Dias consecutivos jugados") + ": 3", g.maintitle.text);
		Assert.True(g.rec_verdes[2].activeSelf);
		Assert.Equal(4, g.textoscap[2].textureGradient);
		Engine.Step("close", days);
		Assert.False(days.activeSelf || DeadHunter.is_ui_window_opened);
		diasmarcados mark = Make<diasmarcados>("diasmarcados");
		// marcar with false shows the day number; with true it shows the mark and hides the
		// number.
		mark.marcar("4", false);
		Assert.True(Shows("4") && !mark.marcado.activeSelf);
		mark.marcar("4", true);
		Assert.True(mark.marcado.activeSelf && !mark.diatext.gameObject.activeSelf);
	}

	[Fact]
	public void Push_gift_pays_coins_on_close_and_is_consumed()
	{
		TestData.Fresh();
		DeadHunter.PUSH_active = true; DeadHunter.PUSH_GIFT = "1000coins";
		Rewards rewards = new Rewards();
		// DoAppoxeeRewardLogic opens the popup and clears PUSH_active at once, but the coins are
		// saved only when the popup closes.
		rewards.DoAppoxeeRewardLogic();
		Assert.True(rewards.RewardShown);
		Engine.Build("moneycontrol+tk2dTextMesh");
		Engine.Run(0.1f);
		Assert.True(Shows("1000") && !DeadHunter.PUSH_active);
		Engine.Step("AppoxeeRewardUI.close", null);
		Assert.Equal(1000, SaveLoadData.loadInt("money"));
		Assert.Null(Engine.Find<AppoxeeRewardUI>());
	}

	[Fact]
	public void Push_gift_kinds()
	{
		// The coin gifts credit money and the gold gift credits gold, each saved on close.
		foreach (var kind in new[] { Tuple.Create("2000coins", "money", 2000), Tuple.Create("5000coins", "money", 5000), Tuple.Create("10gold", "gold", 10) })
		{
			TestData.Fresh();
			DeadHunter.PUSH_GIFT = kind.Item1;
			GameObject ui = Engine.Build("AppoxeeRewardUI,moneycontrol+tk2dTextMesh,goldcontrol+tk2dTextMesh");
			Engine.Run(0.1f);
			Engine.Step("close", ui);
			Assert.Equal(kind.Item3, SaveLoadData.loadInt(kind.Item2));
		}

		TestData.Fresh();
		// doublecoins sets multiplier 2 and stores an end time 600 seconds ahead in
		// appoxeedouble_datefin. The counter shows the 10 minutes left, allowing a second or two
		// of drift. Once the end time has passed, the reward logic sets the multiplier back to 1.
		DeadHunter.PUSH_GIFT = "doublecoins";
		AppoxeeRewardUI gift = Make<AppoxeeRewardUI>("ui_appoxeereward");
		Engine.Run(1.1f);
		Assert.Equal(2, DeadHunter.multiplier_coins);
		Assert.InRange(PlayerPrefs.GetInt("appoxeedouble_datefin") - Now(), 598, 600);
		Assert.Matches("^0:(10:00|09:5[89])$", gift.premio_type2_counter_text.text);
		PlayerPrefs.SetInt("appoxeedouble_datefin", Now() - 1);
		new Rewards().DoAppoxeeRewardLogic();
		Assert.Equal(1, DeadHunter.multiplier_coins);

		TestData.Fresh();
		// m16free unlocks weapon 2 at once and makes it the secondary; on close it opens the shop
		// on that weapon.
		DeadHunter.PUSH_GIFT = "m16free";
		GameObject m16 = Engine.Build("ui_appoxeereward");
		Engine.Run(0.1f);
		Assert.Equal(1, SaveLoadData.loadInt("weapon_2_unlocked"));
		Assert.Equal(2, WeaponsManager.id_arma_secundaria);
		Engine.Step("close", m16);
		Assert.Equal("tienda", Application.loadedLevelName);
		Assert.Equal(2, DeadHunter.shop_show_id_weapon);

		TestData.Fresh();
		// firestorm10min keeps the current primary, 3, and equips weapon 24 at power and zoom 4.
		// UnlockFireStorm leaves it in place while the end time is ahead. Once the end time has
		// passed, it restores weapon 3 and power 1 and deletes the end-time key.
		SaveLoadData.saveInt("id_arma_primaria", 3); SaveLoadData.saveInt("status_weapon_24_power", 1);
		DeadHunter.PUSH_GIFT = "firestorm10min";
		Engine.Build("MenuControl"); Engine.Run(0.1f);
		GameObject fire = Engine.Build("ui_appoxeereward");
		Engine.Run(0.1f);
		Assert.Equal(24, SaveLoadData.loadInt("id_arma_primaria"));
		Assert.Equal(4, SaveLoadData.loadInt("status_weapon_24_power"));
		Assert.Equal(4, SaveLoadData.loadInt("status_weapon_24_zoom"));
		Engine.Step("close", fire);
		Assert.Equal("main", Application.loadedLevelName);
		Engine.Build("MenuControl"); Engine.Run(0.1f);
		Assert.Equal(24, WeaponsManager.id_arma_primaria);
		new Gifts().UnlockFireStorm();
		Assert.Equal(24, SaveLoadData.loadInt("id_arma_primaria"));
		PlayerPrefs.SetInt("appoxeefirestorm_datefin", Now() - 1);
		new Gifts().UnlockFireStorm();
		Assert.Equal(3, SaveLoadData.loadInt("id_arma_primaria"));
		Assert.Equal(1, SaveLoadData.loadInt("status_weapon_24_power"));
		Assert.False(PlayerPrefs.HasKey("appoxeefirestorm_datefin"));
	}

	[Fact]
	public void Welcome_gift_newsletter_and_notes()
	{
		string dir = TestData.Fresh();
		PlayerPrefs.SetInt("gifm16", 1);
		Gifts gifts = new Gifts();
		// UnlockM16WelcomeGift opens only while gifm16 is set. Closing opens the shop on weapon 2,
		// and a second call finds nothing to open.
		gifts.UnlockM16WelcomeGift();
		Assert.True(gifts.GiftOpened);
		Engine.Step("welcomegift.close", null);
		Assert.Equal("tienda", Application.loadedLevelName);
		Assert.Equal(2, DeadHunter.shop_show_id_weapon);
		gifts.UnlockM16WelcomeGift();
		Assert.False(gifts.GiftOpened);

		// The stub server answers saveEmail.php with the text saved. The request carries the typed
		// address URL-encoded, and the reply unlocks weapon 2, stores the address and opens the
		// shop.
		File.WriteAllText(Path.Combine(dir, "saveEmail.php"), "saved");
		using var srv = new StubServer(dir);
		Engine.ServerRedirect = srv.BaseUrl;
		GameObject news = Engine.Build("newsletterUI");
		Engine.Step("textinput.Text=hunter@mail.test", news);
		Engine.Step("update_levelname", news);
		Engine.Step("aceptar", news);
		Engine.Run(2f);
		Assert.Contains(Engine.Log, l => l.Contains("saveEmail.php?e=hunter%40mail.test"));
		Assert.Contains("Hay respuesta! email server txt: saved", Engine.Log);
		Assert.Equal(1, SaveLoadData.loadInt("weapon_2_unlocked"));
		Assert.Equal("hunter@mail.test", PlayerPrefs.GetString("emailnews"));
		Assert.Equal("tienda", Application.loadedLevelName);
		news = Engine.Build("newsletterUI");
		// rechazar closes the popup and clears the window-open flag.
		Engine.Step("rechazar", news);
		Assert.False(news.activeSelf || DeadHunter.is_ui_window_opened);

		// Only note 1 is won, so it shows its English text and note 2 shows the locked message.
		// Going back to the first note hides the left button.
		SaveLoadData.saveInt("note_1_win", 1);
		GameObject notes = Engine.Build("notes");
		Engine.Run(0.1f);
		Assert.True(Shows(Resources.Load<TextAsset>("notes/note1_en").text));
		Engine.Step("next_note", notes);
		Assert.True(Shows(LoadLanguage.gettext("note_2_locked")));
		Assert.True(notes.GetComponent<notes>().locked.activeSelf);
		Engine.Step("previous_note", notes);
		Assert.False(notes.GetComponent<notes>().btn_left.activeSelf);
	}

	[Fact]
	public void Timed_events_show_their_button_and_start_their_mode()
	{
		TestData.Fresh();
		// The event has a cooldown. 100 seconds after the last one the button stays hidden and
		// shows 4' 20s left, 260 seconds and so 360 in all, with a second allowed for drift. 400
		// seconds after, the button shows.
		LoadMission.last_map_played = 1; LoadMission.last_type_mission_played = 1; LoadMission.last_number_mission_played = 5;
		PlayerPrefs.SetInt("eventoBeZombie", 1);
		PlayerPrefs.SetInt("lasteventoBeZombie", Now() - 100);
		eventoBeZombieUI ev = Make<eventoBeZombieUI>("eventoBeZombieUI");
		Engine.Run(0.5f);
		Assert.False(ev.master.activeSelf);
		Assert.Matches("\\( 4' (20|19)s", ev.remembertext.text);
		PlayerPrefs.SetInt("lasteventoBeZombie", Now() - 400);
		ev = Make<eventoBeZombieUI>("eventoBeZombieUI");
		Engine.Run(0.5f);
		Assert.True(ev.master.activeSelf);
		Assert.NotNull(Engine.Find<ui_loading_scene>());
		// PlayEvent loads the room in multiplayer zombie mode.
		ev.PlayEvent();
		Engine.Run(0.5f);
		Assert.Equal("room", Application.loadedLevelName);
		Assert.True(DeadHunter.MODE_MULTIPLAYER && DeadHunter.MODE_MULTIPLAYER_ISZOMBIE);

		Application.LoadLevel("main");
		Engine.Run(0.1f);
		PlayerPrefs.SetInt("newnewRewards", 1);
		// Seven hours after the last coin generator use it is available again. GetCoins starts
		// bonus mode and restamps lastgencoins with the current time.
		PlayerPrefs.SetInt("lastgencoins", Now() - 7 * 3600);
		generatorCoins gen = Make<generatorCoins>("generatorCoins");
		Engine.Run(0.5f);
		Assert.True(gen.master.activeSelf);
		gen.GetCoins();
		Engine.Run(0.5f);
		Assert.Equal("room", Application.loadedLevelName);
		Assert.True(DeadHunter.MODE_BONUS);
		Assert.InRange(Now() - PlayerPrefs.GetInt("lastgencoins"), 0, 2);
	}

	[Fact]
	public void Energy_retry_spends_a_heart_or_opens_the_energy_panel()
	{
		TestData.Fresh();
		EncryptedPlayerPrefs.SetInt("actual_hearts", 1);
		// With counter_show_offer_powerups at 0, retry spends the heart and loads the room without
		// an offer.
		DeadHunter.counter_show_offer_powerups = 0;
		ui_resultado res = Make<ui_resultado>("ui_resultado");
		HeartsControl hearts = res.heartscontrol;
		Engine.Run(0.1f);
		res.reiniciar();
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		Engine.Run(1f);
		Assert.Equal("room", Application.loadedLevelName);

		// With no hearts, retry opens the energy panel as a window, and hide_more_energy closes
		// it.
		res = Make<ui_resultado>("ui_resultado");
		Engine.Run(0.1f);
		res.reiniciar();
		Assert.True(res.heartscontrol.btn_more_energy.activeSelf && DeadHunter.is_ui_window_opened);
		Engine.Step("HeartsControl.hide_more_energy", null);
		Assert.False(res.heartscontrol.btn_more_energy.activeSelf);
	}

	[Fact]
	public void Hearts_refill_one_every_period_up_to_the_maximum()
	{
		TestData.Fresh();
		EncryptedPlayerPrefs.SetInt("actual_hearts", 5);
		// Five hearts 25 minutes after the last refill point give 7 with 5:00 left. That fits one
		// heart per 10 minutes: two whole periods plus 5 minutes into the third.
		SaveLoadData.saveInt("last_heart_time", Now() - 25 * 60);
		HeartsControl hearts = Make<HeartsControl>("HeartsControl");
		Engine.Run(0.1f);
		Assert.Equal(7, hearts.actual_hearts);
		Assert.Matches("^(5:00|4:5[89])$", hearts.time_text.text);
		// 100 minutes back fills to maxHearts. After one heart is spent, 9 minutes is short of a
		// period and the count stays at max − 1.
		SaveLoadData.saveInt("last_heart_time", Now() - 100 * 60);
		hearts.ForceRefreshHearts();
		Assert.Equal(hearts.maxHearts, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		hearts.delete_heart();
		SaveLoadData.saveInt("last_heart_time", Now() - 9 * 60);
		hearts.ForceRefreshHearts();
		Assert.Equal(hearts.maxHearts - 1, hearts.actual_hearts);

		// Below the maximum with no refill start saved: the first refresh saves it.
		SaveLoadData.deleteKey("last_heart_time");
		hearts.ForceRefreshHearts();
		Assert.True(SaveLoadData.exist("last_heart_time"));
	}

	// ---- issue 8 ----

	static NewsUI Carousel()
	{
		// FillCount is lowered to 3 only while NewsUI is built, then set back to 10.
		Engine.FillCount = 3;
		NewsUI ui = Make<NewsUI>("NewsUI");
		Engine.FillCount = 10;
		return ui;
	}

	/// <summary>
	/// Reads the private indicators list by reflection; the white indicator marks the current
	/// panel.
	/// </summary>
	static Color IndicatorColor(NewsUI ui, int i) { return ((System.Collections.Generic.List<tk2dSprite>)typeof(NewsUI).GetField("indicators", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ui))[i].color; }

	[Fact]
	public void News_carousel_shows_the_news_and_moves_every_3_seconds()
	{
		TestData.Fresh();
		NewsUI ui = Carousel();
		Engine.Run(0.1f);
		Assert.True(Shows("WELCOME, HUNTER") && Shows("GOLD FOR YOU") && Shows("EXTREME MODE"));
		Assert.Equal(Color.white, IndicatorColor(ui, 0));
		// After 3.5 seconds the auto-advance has moved one panel. MoveNext then reaches the third,
		// and the next automatic step wraps from the last panel to the first.
		Engine.Run(3.5f);
		Assert.Equal(Color.white, IndicatorColor(ui, 1));
		Assert.NotEqual(Color.white, IndicatorColor(ui, 0));
		ui.MoveNext();
		Engine.Run(0.5f);
		Assert.Equal(Color.white, IndicatorColor(ui, 2));
		Engine.Run(3.5f);
		Assert.Equal(Color.white, IndicatorColor(ui, 0));
		ui.MoveNext();
		Engine.Run(0.5f);
		// MovePrevious from the second panel returns to the first.
		ui.MovePrevious();
		Engine.Run(0.5f);
		Assert.Equal(Color.white, IndicatorColor(ui, 0));
		Assert.NotEqual(Color.white, IndicatorColor(ui, 1));
	}

	[Fact]
	public void News_tap_pays_prizes_once_and_gold_later()
	{
		TestData.Fresh();
		SaveLoadData.saveInt("spankys", 2);
		Engine.Build("goldcontrol+tk2dTextMesh");
		NewsUI ui = Carousel();
		Engine.Run(0.1f);
		// Tapping the first panel stores a delayed gold reward key. The 5 gold arrive between 1
		// and 2.5 seconds later, and the key is cleared to empty.
		ui.NavigateToNews();
		Assert.Equal("gold", SaveLoadData.loadString(NewsPanelUI.DELAYED_REWARD_KEY));
		Engine.Run(1f);
		Assert.Equal(0, SaveLoadData.loadInt("gold"));
		Engine.Run(1.5f);
		Assert.Equal(5, SaveLoadData.loadInt("gold"));
		Assert.Equal("", SaveLoadData.loadString(NewsPanelUI.DELAYED_REWARD_KEY));
		ui.MoveNext();
		Engine.Run(0.5f);
		// Tapping the second panel twice pays its spankys prize only once: 2 + 3 = 5.
		ui.NavigateToNews();
		ui.NavigateToNews();
		Assert.Equal(5, SaveLoadData.loadInt("spankys"));
	}

	[Fact]
	public void News_gold_prize_survives_a_scene_reload()
	{
		TestData.Fresh();
		NewsUI ui = Carousel();
		Engine.Run(0.1f);
		ui.NavigateToNews();
		// Loading a scene before the delay ends does not lose the prize; the saved key makes the
		// next carousel pay it.
		Application.LoadLevel("main");
		Engine.Run(0.1f);
		Assert.Equal(0, SaveLoadData.loadInt("gold"));
		Engine.Build("goldcontrol+tk2dTextMesh");
		Carousel();
		Engine.Run(2f);
		Assert.Equal(5, SaveLoadData.loadInt("gold"));
	}

	[Fact]
	public void Claimed_one_time_news_hide_from_the_next_session()
	{
		string dir = TestData.Fresh();
		// Claiming in session 4 saves that session number for the welcome news, which still shows
		// in session 4 and is hidden once sesiones reaches 5. The gold news is expected to store
		// 99999.
		PlayerPrefs.SetInt("sesiones", 4);
		NewsUI ui = Carousel();
		Engine.Run(0.1f);
		ui.NavigateToNews();
		ui.MoveNext();
		Engine.Run(0.5f);
		ui.NavigateToNews();
		Engine.Run(3f);
		Assert.Equal(4, SaveLoadData.loadInt("news_welcome_session"));
		Assert.Equal(99999, SaveLoadData.loadInt("news_gold_session"));
		Application.LoadLevel("main");
		Engine.Run(0.1f);
		Carousel();
		Engine.Run(0.1f);
		Assert.True(Shows("WELCOME, HUNTER"));
		PlayerPrefs.SetInt("sesiones", 5);
		Application.LoadLevel("main");
		Engine.Run(0.1f);
		Carousel();
		Engine.Run(0.1f);
		Assert.False(Shows("WELCOME, HUNTER"));
		Assert.True(Shows("GOLD FOR YOU") && Shows("EXTREME MODE"));

		// A hidden first panel: the carousel starts at the first shown one; no news: the empty panel.
		string file = Path.Combine(dir, "news/en/news_local.json");
		// The first entry of this file is the already hidden welcome news. Only B shows, and the
		// first indicator is still lit; an empty newsblock brings up NoNewsPanel.
		File.WriteAllText(file, "{\"newsblock\":[{\"id\":\"news_welcome\",\"title\":\"A\",\"text\":\"\",\"imgurl\":\"\"},{\"id\":\"n2\",\"title\":\"B\",\"text\":\"\",\"imgurl\":\"\"}]}");
		Application.LoadLevel("main");
		Engine.Run(0.1f);
		ui = Carousel();
		Engine.Run(0.1f);
		Assert.True(Shows("B") && !Shows("A"));
		Assert.Equal(Color.white, IndicatorColor(ui, 0));
		File.WriteAllText(file, "{\"newsblock\":[]}");
		Application.LoadLevel("main");
		Engine.Run(0.1f);
		ui = Carousel();
		Engine.Run(0.1f);
		Assert.True(ui.transform.Find("NoNewsPanel").gameObject.activeSelf);
	}

	/// <summary>
	/// Lays out what the stub server serves: version 2, the news JSON and one image copied from the
	/// built-in resources.
	/// </summary>
	static void NewsServer(string root, string json)
	{
		Directory.CreateDirectory(Path.Combine(root, "news/en/imgs"));
		File.WriteAllText(Path.Combine(root, "news/en/version.txt"), "2");
		File.WriteAllText(Path.Combine(root, "news/en/news.json"), json);
		File.Copy(Path.Combine(Resources.RootPath, "news/imgs/not-available.png"), Path.Combine(root, "news/en/imgs/big.png"));
	}

	/// <summary>
	/// Two entries: one whose image is listed under images and one with no imgurl at all.
	/// </summary>
	const string Downloaded = "{\"newsblock\":[{\"id\":\"n9\",\"title\":\"NEW ZOMBIES\",\"text\":\"Region 5 is open\",\"imgurl\":\"big.png\"},{\"id\":\"n10\",\"title\":\"NO PICTURE\",\"text\":\"t\"}],"
		+ "\"images\":[{\"name\":\"big.png\",\"url\":\"http://news.example/news/en/imgs/big.png\"}]}";

	/// <summary>
	/// Backdates news_last_sync by one tick more than TICKS_PER_CHECK so the loader sees a sync as
	/// due, then gives it 3 seconds to fetch and save.
	/// </summary>
	static NewsLoader Update(string dir, string json)
	{
		NewsServer(Path.Combine(dir, "srv"), json);
		SaveLoadData.SaveLong("news_last_sync", DateTime.Now.Ticks - NewsLoader.TICKS_PER_CHECK - 1);
		NewsLoader loader = Make<NewsLoader>("NewsLoader");
		Engine.Run(3f);
		return loader;
	}

	[Fact]
	public void News_update_downloads_the_news_and_images()
	{
		string dir = TestData.Fresh();
		using var srv = new StubServer(Path.Combine(dir, "srv"));
		Engine.ServerRedirect = srv.BaseUrl;
		// A successful update writes news_local.json and the image under news/imgs/en, and raises
		// the local version to the server's 2.
		NewsLoader loader = Update(dir, Downloaded);
		Assert.True(File.Exists(Path.Combine(dir, "news/en/news_local.json")));
		Assert.True(File.Exists(Path.Combine(dir, "news/imgs/en/big.png")));
		Assert.Equal(2, new GameObject().AddComponent<NewsLoader>().GetCurrentLocalVersion());
		Carousel();
		Engine.Run(0.1f);
		Assert.True(Shows("NEW ZOMBIES") && Shows("NO PICTURE"));
		Assert.NotNull(Engine.Find<NewsPanelUI>().GetComponentInChildren<tk2dSpriteFromTexture>().texture);
	}

	[Fact]
	public void News_update_refuses_outside_images_and_keeps_builtin_on_corrupt_json()
	{
		string dir = TestData.Fresh();
		using var srv = new StubServer(Path.Combine(dir, "srv"));
		Engine.ServerRedirect = srv.BaseUrl;
		// An image name with parent-directory parts is rejected and logged, nothing is written
		// outside the folder, and the version stays at 1.
		NewsLoader loader = Update(dir, Downloaded.Replace("\"name\":\"big.png\"", "\"name\":\"../../evil.png\""));
		Assert.False(File.Exists(Path.Combine(dir, "news/evil.png")));
		Assert.Contains("[NewsLoader] Invalid image name: ../../evil.png", Engine.Log);
		Assert.Equal(1, loader.GetCurrentLocalVersion());

		dir = TestData.Fresh();
		using var srv2 = new StubServer(Path.Combine(dir, "srv"));
		Engine.ServerRedirect = srv2.BaseUrl;
		// Truncated JSON leaves version 1 and the built-in news in place.
		loader = Update(dir, "{\"newsblock\":[{\"id\":");
		Assert.Equal(1, loader.GetCurrentLocalVersion());
		Carousel();
		Engine.Run(0.1f);
		Assert.True(Shows("WELCOME, HUNTER"));
	}

	[Fact]
	public void Social_panel_follows_the_facebook_panel()
	{
		TestData.Fresh();
		GameObject panel = Engine.Build("SocialPanelUI");
		Engine.Run(0.1f);
		// Disabling the FBPanelUI panel also hides the social panel.
		Engine.Step("FBPanelUI.FB_OnEnabled:false", panel);
		Assert.False(panel.activeSelf);
	}

	// ---- issue 17 ----

	static int OptionsShowing(string state) { return Engine.ScreenTexts().Count(t => t.Key.StartsWith("MenuControl/ui_options/") && t.Value == state); }

	[Fact]
	public void Options_turn_music_sounds_and_notifications_off_and_on_for_the_next_start()
	{
		string dir = TestData.Fresh();
		MenuControl menu = Make<MenuControl>("MenuControl");
		AudioSource music = Make<AudioSource>("MusicVolume+AudioSource");
		Engine.Run(1f);
		Engine.Step("open_options", menu.gameObject);
		// All three options start ON. Each toggle flips its label; music is muted at once, and
		// music, soundfx and allow_notifications are all saved as 0.
		Assert.Equal(3, OptionsShowing("ON"));
		Engine.Step("toggle_music", menu.ui_options);
		Engine.Step("toggle_soundfx", menu.ui_options);
		Engine.Step("toggle_notifications", menu.ui_options);
		Assert.Equal(3, OptionsShowing("OFF"));
		Assert.True(music.mute);
		Assert.True(PlayerPrefs.GetFloat("music", -1f) == 0f && PlayerPrefs.GetFloat("soundfx", -1f) == 0f && PlayerPrefs.GetInt("allow_notifications", -1) == 0);

		// Engine.Reset on the same directory acts as a new start that reads the saved options
		// back.
		Engine.Reset(dir);
		menu = Make<MenuControl>("MenuControl,AppExit");
		music = Make<AudioSource>("MusicVolume+AudioSource");
		Engine.Run(1f);
		Assert.True(DeadHunter.music_volumen == 0f && DeadHunter.effects_volumen == 0f && !DeadHunter.ALLOW_NOTIFICATIONS && music.mute);
		DeadHunter.allow_temp_notifications = true;
		// With notifications off, pausing the app logs no daily notification even though temporary
		// notifications are allowed.
		Engine.Step("*OnApplicationPause:true", menu.gameObject);
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("NOTIFICATION DAILY"));
		Engine.Step("open_options", menu.gameObject);
		// Turning music back on saves volume 0.15 and unmutes the source.
		Engine.Step("toggle_music", menu.ui_options);
		Assert.Equal(0.15f, PlayerPrefs.GetFloat("music"));
		Assert.False(music.mute);
	}
}
