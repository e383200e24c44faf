/*
 * Drives a simulated engine through the shop's weapon menu, server catalog updates, upgrade
 * timers, in-app store, packs and one-time offers, then checks saved preference values and
 * on-screen texts. Every test calls Fresh, which moves the engine to a new empty data directory
 * and reloads the weapon, pack and offer catalogs into their static managers. Server tests write a
 * version file and a zipped bundle under a temp root, serve it with StubServer, and set
 * Engine.ServerRedirect after Fresh before building a loader. Time-dependent behaviour is driven
 * by Engine.Run, Step and Frame and by moving install_date or saved timestamps relative to Now.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Saved-int keys under which the loaders record the last server version they accepted; tests
	/// read them through SaveLoadData.loadInt to see which version was taken.
	/// </summary>
	const string WeaponsUrl = "http://127.0.0.1/android/weapons/en/version.txt";
	const string OffersUrl = "http://127.0.0.1/android/en/version.txt";

	/// <summary>
	/// installedSecondsAgo moves install_date into the past, because pack windows, the promo
	/// countdown and offer timePlayed conditions are measured from it; Fresh(7200) means installed
	/// two hours ago.
	/// </summary>
	static void Fresh(int installedSecondsAgo = 0)
	{
		Engine.Reset(TestData.NewDir());
		Engine.ThrowErrors = true;
		Engine.FillCount = 10;
		// Cleared here, so a test that wants the stub server must set it after calling Fresh,
		// never before.
		Engine.ServerRedirect = null;
		// Set before the catalogs load, so anything computed at load time already sees the chosen
		// install age.
		EncryptedPlayerPrefs.SetInt("install_date", Now() - installedSecondsAgo);
		WeaponsManager.Load_armas();
		WeaponsManager.id_arma_selected = 0;
		IAPManager.Load_IAPs();
		OffersManager.Load_Offers();
	}

	/// <summary>
	/// Seconds in the same unit as install_date and the upgrade timestamps, so Now() + 3600 is one
	/// hour ahead.
	/// </summary>
	static int Now() { return ConvertTime.convert_seconds(DateTime.Now); }
	/// <summary>
	/// Collects every visible text value; assertions use Contains or Single on it, so order on
	/// screen does not matter.
	/// </summary>
	static List<string> Texts() { return Engine.ScreenTexts().Select(t => t.Value).ToList(); }
	/// <summary>
	/// Localized lookup, so assertions on store labels hold whatever language is loaded.
	/// </summary>
	static string T(string key) { return LoadLanguage.gettext(key); }
	static T Make<T>(string spec) where T : Component { return Engine.Build(spec).GetComponent<T>(); }

	/// <summary>
	/// One second of engine time lets the menu's start-up run, including weapon display and any
	/// offer popup, before the caller asserts.
	/// </summary>
	static MenuControl Menu()
	{
		MenuControl m = Make<MenuControl>("MenuControl");
		Engine.Run(1f);
		return m;
	}

	/// <summary>
	/// Writes a plain file where StubServer will serve it, creating missing folders first.
	/// </summary>
	static void Serve(string root, string path, string text)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, path)));
		File.WriteAllText(Path.Combine(root, path), text);
	}

	/// <summary>
	/// Writes a zip with a single named entry as the served bundle.
	/// </summary>
	static void Bundle(string root, string path, string entry, string text)
	{
		string file = Path.Combine(root, path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// ZipArchiveMode.Create cannot open an existing file, so a test that republishes a bundle
		// must remove the old one first.
		File.Delete(file);
		using (ZipArchive z = ZipFile.Open(file, ZipArchiveMode.Create))
		using (StreamWriter w = new StreamWriter(z.CreateEntry(entry).Open())) w.Write(text);
	}

	/// <summary>
	/// One offer line of key;value pairs with every condition zero and maxMoney 1000; more appends
	/// optional fields such as ";PRIORITY;9".
	/// </summary>
	static string Offer(int id, int weapon, string more) { return "offerID;" + id + ";title;T;weaponID;" + weapon + ";weaponUpgradeLevel;0;customCoin;0;customCoinPrice;0;moneyOrGold;0;percentage;50;timePlayed;0;lastMission;0;minGold;0;maxGold;0;minMoney;0;maxMoney;1000" + more; }

	// ---- issue 5: weapons ----

	[Fact]
	public void Menu_shows_primary_then_secondary_and_reuses_pooled_weapons()
	{
		Fresh();
		// Saved secondary weapon is id 2, which show_secondweapon later selects.
		SaveLoadData.saveInt("id_arma_secundaria", 2);
		WeaponsManager.weapons_loaded = false;
		// The pool exists before the menu, so the menu's weapon models are tracked in
		// pool.allocate_weapons.
		AllocateObjects pool = Make<AllocateObjects>("AllocateObjects");
		MenuControl menu = Menu();
		List<string> t = Texts();
		foreach (string s in new[] { "HUNTING RIFLE", "20", "1.0x", "50%", "5", "10s" }) Assert.Contains(s, t);
		Assert.Equal("Prefabs/huntingrifle_menu", menu.PrimaryWeapon.name);
		Assert.Same(menu.arma_pos_ref, menu.PrimaryWeapon.transform.parent);
		Assert.NotNull(menu.PrimaryWeapon.GetComponent<WeaponPrefabData>());

		menu.show_secondweapon();
		Assert.Equal(2, WeaponsManager.id_arma_selected);
		Assert.True(menu.SecondaryWeapon.activeSelf && !menu.PrimaryWeapon.activeSelf);
		Assert.Contains("M16", Texts());
		menu.show_firstweapon();
		Assert.Contains("HUNTING RIFLE", Texts());

		// Moving the primary model under the pool simulates it being returned; SwitchWeapon must
		// put it back under arma_pos_ref.
		SwitchWeaponHelper helper = pool.gameObject.AddComponent<SwitchWeaponHelper>();
		helper.MainMenuLogic = menu;
		menu.PrimaryWeapon.transform.parent = pool.transform;
		helper.SwitchWeapon();
		Assert.Same(menu.arma_pos_ref, menu.PrimaryWeapon.transform.parent);

		// A second menu must reuse the same model, and the pool then holds exactly two entries,
		// the primary and the secondary.
		GameObject first = menu.PrimaryWeapon;
		MenuControl again = Menu();
		Assert.Same(first, again.PrimaryWeapon);
		Assert.Same(again.arma_pos_ref, first.transform.parent);
		Assert.Equal(2, pool.allocate_weapons.Count);
	}

	[Fact]
	public void Weapons_update_at_boot_and_on_its_own_and_a_bad_list_falls_back()
	{
		string root = TestData.NewDir();
		// The bundle copy differs only by the first weapon's name, so arma_name[0] tells which
		// list is in use.
		string builtin = ((TextAsset)Resources.Load("Weapons")).text;
		Serve(root, "android/weapons/en/version.txt", "2");
		Bundle(root, "android/weapons/en/WeaponsBundle.unity3d", "Weapons.txt", builtin.Replace("HUNTING RIFLE", "BUNDLE RIFLE"));
		using StubServer srv = new StubServer(root);
		Fresh();
		Assert.Equal("HUNTING RIFLE", WeaponsManager.arma_name[0]);
		Engine.ServerRedirect = srv.BaseUrl;
		// Built together with IntroControl to cover the boot path; two seconds lets the download
		// finish.
		Engine.Build("ServerWeaponsLoader,IntroControl");
		Engine.Run(2f);
		Assert.Equal(2, SaveLoadData.loadInt(WeaponsUrl));
		WeaponsManager.Load_armas();
		Assert.Equal("BUNDLE RIFLE", WeaponsManager.arma_name[0]);
		Assert.Equal(28, WeaponsManager.numWeapons);
		// Moving the last sync two days back makes the loader check again; with the version
		// unchanged it must not log a pending sync.
		SaveLoadData.SaveLong("weapons_last_sync", DateTime.Now.AddDays(-2).Ticks);
		Engine.Build("ServerWeaponsLoader");
		Engine.Run(1f);
		Assert.DoesNotContain("[ServerWeaponsLoader] New version from server. Sync next time", Engine.Log);

		// Version 3 carries an unparseable list: the version is still recorded, but Load_armas
		// falls back to the built-in list and the bundle is unloaded.
		Serve(root, "android/weapons/en/version.txt", "3");
		Bundle(root, "android/weapons/en/WeaponsBundle.unity3d", "Weapons.txt", "weaponID;0;name;BROKEN");
		SaveLoadData.SaveLong("weapons_last_sync", DateTime.Now.AddDays(-2).Ticks);
		Engine.Build("ServerWeaponsLoader");
		Engine.Run(1f);
		Assert.Equal(3, SaveLoadData.loadInt(WeaponsUrl));
		WeaponsManager.Load_armas();
		Assert.Equal("HUNTING RIFLE", WeaponsManager.arma_name[0]);
		Assert.Null(AssetBundleLoaderManager.getAssetBundle(ServerWeaponsLoader.BUNDLE_NAME));
	}

	[Fact]
	public void Upgrade_timer_applies_due_upgrade_counts_down_pending_and_notice_closes()
	{
		Fresh();
		// A pending upgrade to status 2 that fell due ten seconds ago, so it must be applied as
		// soon as the checker runs.
		SaveLoadData.saveInt("future_weapon_0_power_futurestatus", 2);
		SaveLoadData.saveInt("future_weapon_0_power_timestamp", Now() - 10);
		MejoraArmaMenuControl mejora = Make<MejoraArmaMenuControl>("MejoraArmaMenuControl");
		CheckUpgradeWeapons check = Make<CheckUpgradeWeapons>("CheckUpgradeWeapons");
		Engine.Run(0.5f);
		Assert.Equal(2, SaveLoadData.loadInt("status_weapon_0_power"));
		Assert.False(PlayerPrefs.HasKey("future_weapon_0_power_futurestatus") || PlayerPrefs.HasKey("future_weapon_0_power_timestamp"));
		// Status 2 is displayed as level 3 in the notice.
		Assert.Equal(new[] { "HUNTING RIFLE", T("POTENCIA"), T("LEVEL") + " 3" }, new[] { check.ui_line1_text.text, check.ui_line2_text.text, check.ui_line3_text.text });
		Assert.True(check.uibtn.activeSelf);
		Engine.Step("cerrar", check.gameObject);
		Assert.False(check.uibtn.activeSelf);

		// A pending upgrade one hour ahead; after two seconds the timer reads 59:5x or 1:00:00,
		// and the saved status stays 2.
		SaveLoadData.saveInt("future_weapon_0_power_futurestatus", 3);
		SaveLoadData.saveInt("future_weapon_0_power_timestamp", Now() + 3600);
		check.updateCheckings();
		Engine.Run(2f);
		Assert.Matches("^(59:5\\d|1:00:00)$", mejora.txttime_power.text);
		Assert.Equal(2, SaveLoadData.loadInt("status_weapon_0_power"));

		check.upgrade_now(0, "power");
		Engine.Step("aceptar_mejora", check.gameObject);
		Assert.Equal("35", mejora.ui_power_value.text);
		UnityEngine.Object.Destroy(mejora.gameObject);
		Engine.Frame();
		// With the upgrade menu destroyed, accepting loads the improveweapon scene and selects
		// weapon_id_sms as the weapon.
		CheckUpgradeWeapons alone = Make<CheckUpgradeWeapons>("CheckUpgradeWeapons");
		Engine.Run(0.1f);
		alone.weapon_id_sms = 4;
		Engine.Step("aceptar_mejora", alone.gameObject);
		Assert.Equal("improveweapon", Application.loadedLevelName);
		Assert.Equal(4, WeaponsManager.id_arma_selected);
	}

	[Fact]
	public void Weapon_list_parser_rejects_bad_entries_and_selected_values_follow_saved_levels()
	{
		Fresh();
		// Each mutation of the first built-in line must throw: dropping one list value, a weaponID
		// other than 0 on the first line, and a non-numeric type.
		string line = ((TextAsset)Resources.Load("Weapons")).text.Split('\n')[0];
		Assert.Throws<ParsingWeaponException>(() => WeaponsManager.LoadWeapons(new TextAsset(line.Replace("20/0/0,", ""))));
		Assert.Throws<ParsingWeaponException>(() => WeaponsManager.LoadWeapons(new TextAsset(line.Replace("weaponID;0", "weaponID;1"))));
		Assert.Throws<ParsingWeaponException>(() => WeaponsManager.LoadWeapons(new TextAsset(line.Replace("type;1", "type;x"))));
		// The failed parses leave the loaded catalog of 28 weapons in place.
		Assert.Equal(28, WeaponsManager.numWeapons);
		Assert.Equal(2, WeaponsManager.is_primary[WeaponsManager.id_arma.IndexOf(12)]);
		Assert.Equal("spankys", WeaponsManager.arma_prefab_name[12]);

		// All four upgrades at status 3 and zoom at 9; the selected zoom still reads 4.
		foreach (string k in new[] { "power", "stability", "capacity", "zoom" }) SaveLoadData.saveInt("status_weapon_2_" + k, 3);
		SaveLoadData.saveInt("status_weapon_2_zoom", 9);
		WeaponsManager.id_arma_selected = 2;
		WeaponsManager.update_parameters_selected();
		Assert.Equal(new float[] { 28, 30, 32, 4 }, new[] { WeaponsManager.selected_actual_power, WeaponsManager.selected_actual_stability, WeaponsManager.selected_actual_capacity, WeaponsManager.selected_actual_zoom });
		Assert.Equal(3, WeaponsManager.selected_status_upgrade_power);
		// Weapon 8 becomes available only once region 2 is unlocked; an unknown id such as 99 is
		// never available.
		Assert.True(WeaponsManager.IsWeaponAvailable(3));
		Assert.False(WeaponsManager.IsWeaponAvailable(8));
		SaveLoadData.saveInt("region_unlocked_2", 1);
		Assert.True(WeaponsManager.IsWeaponAvailable(8));
		Assert.False(WeaponsManager.IsWeaponAvailable(99));
	}

	// ---- issue 6: store and packs ----

	[Fact]
	public void Store_lists_packs_by_category_and_region_and_closes_back_to_categories()
	{
		// Installed two hours ago with region 1 unlocked, which sets which timed and regional
		// packs appear.
		Fresh(7200);
		SaveLoadData.saveInt("region_unlocked_1", 1);
		// Store details from billing replace the default price, so the localized "1,99 EUR" must
		// show.
		GoogleIAB.testSkuDetails.Add(new GoogleSkuInfo { productId = "com.peltara.zhunter.doublepack01", title = "Double", price = "1,99 EUR", priceCurrencyCode = "EUR" });
		GameObject go = Engine.Build("uiIAPurchases");
		// Category 3 lists the packs without gold packs, and only one weapons pack, matching the
		// unlocked region.
		Engine.Step("pre_load_store:3", go);
		List<string> t = Texts();
		foreach (string k in new[] { "STARTER PACK", "DOUBLE PACK", "EXTREME PACK", "SURVIVAL PACK", "POWER PACK" }) Assert.Contains(T(k), t);
		Assert.Single(t, T("WEAPONS PACK"));
		Assert.DoesNotContain(T("100 GOLD"), t);
		Assert.Contains("1,99 EUR", t);
		Assert.Contains("-60%", t);
		UnityEngine.Object.Destroy(go);

		go = Engine.Build("uiIAPurchases");
		// Category 2 is the gold list, with the not-enough-gold header and no packs.
		Engine.Step("pre_load_store:2", go);
		t = Texts();
		Assert.Contains(T("NO ENOUGH GOLD"), t);
		Assert.Contains(T("2400 GOLD"), t);
		Assert.DoesNotContain(T("STARTER PACK"), t);
		UnityEngine.Object.Destroy(go);

		go = Engine.Build("uiIAPurchases");
		DHStorekit store = go.GetComponent<DHStorekit>();
		Engine.Run(0.5f);
		Assert.True(store.categoriasOBJ.activeSelf);
		Assert.DoesNotContain(T("5000 COINS"), Texts());
		Engine.Step("show_money", go);
		Assert.Contains(T("5000 COINS"), Texts());
		Assert.DoesNotContain(T("100 GOLD"), Texts());
		// The first close_store returns to the category view; the second destroys the store, which
		// go == null detects through Unity's overloaded equality.
		Engine.Step("close_store", go);
		Assert.True(store.categoriasOBJ.activeSelf);
		Assert.DoesNotContain(T("5000 COINS"), Texts());
		Engine.Step("close_store", go);
		Assert.True(go == null);
	}

	[Fact]
	public void Purchase_goes_through_billing_unpaid_grants_nothing_and_paid_ones_grant()
	{
		Fresh();
		Engine.Build("HeartsControl");
		GameObject go = Engine.Build("uiIAPurchases");
		Engine.Run(0.1f);
		Engine.Step("show_gold", go);
		DHStoreKit_Item item = UnityEngine.Object.FindObjectsOfType<DHStoreKit_Item>().First(i => i.productidentifier == "com.peltara.zhunter.goldpack01");
		// Without a recorded billing purchase the buy is cancelled and neither gold nor the
		// paying-user flag is set.
		Engine.Step("comprar", item.gameObject);
		Assert.Contains(T("PURCHASE CANCELLED"), Texts());
		Assert.Equal(0, SaveLoadData.loadInt("gold"));
		Assert.Equal(0, SaveLoadData.loadInt("usuarioPago"));

		// Once billing records the purchase, it is granted, consumed from heldPurchases and the
		// pending-consume key is cleared.
		GoogleIAB.testRecordPurchase("com.peltara.zhunter.goldpack01");
		Engine.Run(0.2f);
		Assert.Equal(100, SaveLoadData.loadInt("gold"));
		Assert.Equal(1, SaveLoadData.loadInt("usuarioPago"));
		Assert.Empty(GoogleIAB.heldPurchases);
		Assert.False(PlayerPrefs.HasKey("consumopendiente"));

		GoogleIAB.testRecordPurchase("com.peltara.zhunter.starterpack01");
		Engine.Run(0.2f);
		// The starter pack unlocks weapons 6 and 27 and gives 10 of each item.
		Assert.Equal(new[] { 1, 1, 10, 10, 10 }, new[] { "weapon_6_unlocked", "weapon_27_unlocked", "spankys", "bullets_hollow", "radarcells" }.Select(k => SaveLoadData.loadInt(k)));
		// With nIAP set, a repeat starter purchase raises spankys from 10 to 15.
		PlayerPrefs.SetInt("nIAP", 1);
		GoogleIAB.testRecordPurchase("com.peltara.zhunter.starterpack01");
		Engine.Run(0.2f);
		Assert.Equal(15, SaveLoadData.loadInt("spankys"));
		GoogleIAB.testRecordPurchase("com.peltara.zhunter.doublepack01");
		Engine.Run(0.2f);
		Assert.Equal(2, DeadHunter.multiplier_coins);
		Assert.Equal(2, SaveLoadData.loadInt("multiplier_coins"));

		UnityEngine.Object.Destroy(go);
		Engine.Frame();
		// With no store open, a held purchase plus pending key grants nothing; building the store
		// again consumes it and clears the key.
		GoogleIAB.testRecordPurchase("com.peltara.zhunter.goldpack02");
		PlayerPrefs.SetString("consumopendiente", "com.peltara.zhunter.goldpack02");
		Engine.Frame();
		Assert.Equal(100, SaveLoadData.loadInt("gold"));
		Engine.Build("uiIAPurchases");
		Engine.Run(0.5f);
		Assert.Empty(GoogleIAB.heldPurchases);
		Assert.False(PlayerPrefs.HasKey("consumopendiente"));
	}

	[Fact]
	public void Panels_open_the_store_hide_after_purchases_and_count_down_open_packs()
	{
		Fresh(7200);
		SaveLoadData.saveInt("region_unlocked_1", 1);
		GameObject noads = Engine.Build("NoAdsPanelUI");
		Engine.Run(0.1f);
		Assert.True(noads.activeSelf);
		// Clicking the panel opens the store on packs; any purchase notice then hides the panel,
		// and a paying user never sees it.
		Engine.Step("NoAds_OnClick", noads);
		GameObject store = GameObject.Find("uiIAPurchases");
		Assert.Contains(T("STARTER PACK"), Texts());
		IAPManager.NotifyPurchase("com.peltara.zhunter.goldpack01");
		Assert.False(noads.activeSelf);
		UnityEngine.Object.Destroy(store);
		SaveLoadData.saveInt("usuarioPago", 1);
		noads = Engine.Build("NoAdsPanelUI");
		Engine.Run(0.1f);
		Assert.False(noads.activeSelf);

		PROMOPACK_counterdown promo = Make<PROMOPACK_counterdown>("PROMOPACK_counterdown");
		Engine.Run(1f);
		Assert.True(promo.starter_obj.activeSelf);
		// Installed 7200 s ago plus one run second leaves about 117:59:59, which fits a 432000 s
		// window.
		Assert.Matches("^117:59:5\\d$", promo.countertext.text);
		Engine.Build("HeartsControl");
		Engine.Step("show_starter_pack", promo.gameObject);
		Assert.NotNull(GameObject.Find("uiIAPurchases"));
		// 431996 s since install leaves four seconds: still visible after one second, hidden after
		// 2.5 more.
		EncryptedPlayerPrefs.SetInt("install_date", Now() - 431996);
		promo = Make<PROMOPACK_counterdown>("PROMOPACK_counterdown");
		Engine.Run(1f);
		Assert.True(promo.starter_obj.activeSelf);
		Engine.Run(2.5f);
		Assert.False(promo.starter_obj.activeSelf);

		EncryptedPlayerPrefs.SetInt("install_date", Now() - 7200);
		InGameOffersUI news = Make<InGameOffersUI>("InGameOffersUI");
		Engine.Run(0.5f);
		// The chosen offer is parented under the panel and is the weapons pack.
		Assert.Same(news.transform, news.Manager.CurrentOffer.transform.parent);
		Assert.Equal(T("WEAPONS PACK"), news.Manager.CurrentOffer.GetComponent<DHStoreKit_Item>().title_text.text);
		Assert.True(news.gameObject.activeSelf);
		// Hiding and showing again must reactivate the current offer.
		news.NoAdsOffer = null;
		news.OnHide();
		Engine.Run(0.1f);
		news.OnShow();
		Assert.True(news.Manager.CurrentOffer.activeSelf);
		// With region 1 locked no pack qualifies: CurrentOffer is null, NoOffersPanel shows and
		// the panel itself is hidden.
		SaveLoadData.saveInt("region_unlocked_1", 0);
		InGameOffersUI none = Make<InGameOffersUI>("InGameOffersUI");
		Engine.Run(0.5f);
		Assert.Null(none.Manager.CurrentOffer);
		Assert.True(none.NoOffersPanel.activeSelf && !none.gameObject.activeSelf);
		UnityEngine.Object.Destroy(GameObject.Find("uiIAPurchases"));
		Engine.Frame();
		// With the store destroyed, the panel's click opens a new store listing the extreme pack.
		news.NoAds_OnClick();
		Engine.Run(0.5f);
		Assert.Contains(T("EXTREME PACK"), Texts());
	}

	[Fact]
	public void Packs_show_inside_their_window_and_one_offs_not_after_purchase()
	{
		// Installed 100 s ago the weapons pack is not yet showable; at 3700 s it is, and one
		// second past EndIAP it and the starter pack are not.
		Fresh(100);
		int weapons = Enumerable.Range(0, IAPManager.NumPacks).First(i => IAPManager.GetId(i) == "com.peltara.zhunter.weaponspack01");
		int starter = Enumerable.Range(0, IAPManager.NumPacks).First(i => IAPManager.GetType(i) == 10);
		int gold = Enumerable.Range(0, IAPManager.NumPacks).First(i => IAPManager.GetType(i) == 1);
		Assert.False(IAPManager.CanBeShowed(weapons));
		EncryptedPlayerPrefs.SetInt("install_date", Now() - 3700);
		Assert.True(IAPManager.CanBeShowed(weapons));
		EncryptedPlayerPrefs.SetInt("install_date", Now() - (int)IAPManager.EndIAP(weapons) - 1);
		Assert.False(IAPManager.CanBeShowed(weapons) || IAPManager.CanBeShowed(starter));
		// The gold pack still shows after the weapons window has ended.
		Assert.True(IAPManager.CanBeShowed(gold));
		Assert.Equal(new[] { 2, 4 }, IAPManager.ObtainWeaponsPack().Select(p => p.Region));

		EncryptedPlayerPrefs.SetInt("install_date", Now());
		int newPacks = -1; string bought = null;
		Action<int> onNew = n => newPacks = n; Action<string> onBought = s => bought = s;
		// Static events; both handlers are removed again so they do not reach later tests.
		IAPManager.OnNewPacks += onNew; IAPManager.OnPackPurchased += onBought;
		// A gold purchase raises no new-packs event and the pack stays showable.
		IAPManager.NotifyPurchase(IAPManager.GetId(gold));
		Assert.Equal(-1, newPacks);
		Assert.True(IAPManager.CanBeShowed(gold));
		// Buying the one-off starter pack reports its id, hides it for good and raises the count
		// of packs still showable.
		IAPManager.NotifyPurchase(IAPManager.GetId(starter));
		IAPManager.OnNewPacks -= onNew; IAPManager.OnPackPurchased -= onBought;
		Assert.Equal(IAPManager.GetId(starter), bought);
		Assert.False(IAPManager.CanBeShowed(starter));
		Assert.Equal(Enumerable.Range(0, IAPManager.NumPacks).Count(IAPManager.CanBeShowed), newPacks);
	}

	// ---- issue 7: one-time offers ----

	[Fact]
	public void Menu_opens_the_first_qualifying_offer_by_priority_and_not_a_done_one()
	{
		Fresh();
		SaveLoadData.saveInt("money", 500);
		// With 500 money the menu opens the offer with ID 2 first; cancelling marks offer2 as
		// done.
		Menu();
		Assert.NotNull(GameObject.Find("ui_ontimeoffer(Clone)"));
		Assert.Equal(2, OffersManager.GetOfferToShow().ID);
		OffersManager.cancelLastOffer();
		Assert.Equal(1, PlayerPrefs.GetInt("offer2"));

		OffersManager.Load_Offers();
		OffersController c = new OffersController();
		c.DoOffersLogic();
		Assert.True(c.OfferShown);
		Assert.Equal(1, OffersManager.GetOfferToShow().ID);
		// 200000 money exceeds every offer's maxMoney, so nothing is shown and OfferToShow is -1.
		SaveLoadData.saveInt("money", 200000);
		c.DoOffersLogic();
		Assert.False(c.OfferShown);
		Assert.Equal(-1, OffersManager.OfferToShow);
	}

	[Fact]
	public void Offers_update_from_server_and_a_bad_list_rolls_back_and_unloads()
	{
		string root = TestData.NewDir();
		Serve(root, "android/en/version.txt", "2");
		Bundle(root, "android/en/OneTimeOffers.unity3d", "OneTimeOffers.txt", Offer(42, 3, ";PRIORITY;9"));
		using StubServer srv = new StubServer(root);
		Fresh();
		Engine.ServerRedirect = srv.BaseUrl;
		SaveLoadData.SaveLong("offers_last_sync", DateTime.Now.AddDays(-2).Ticks);
		Engine.Build("ServerOffersLoader");
		Engine.Run(1f);
		Assert.Equal(2, SaveLoadData.loadInt(OffersUrl));
		OffersManager.Load_Offers();
		// The served list replaces the built-in one entirely: one offer, ID 42.
		Assert.Equal(1, OffersManager.NumOffers);
		Assert.Equal(42, OffersManager.GetOffer(0).ID);
		SaveLoadData.SaveLong("offers_last_sync", DateTime.Now.AddDays(-2).Ticks);
		Engine.Build("ServerOffersLoader");
		Engine.Run(1f);
		// Across both syncs exactly one pending-sync line is logged.
		Assert.Single(Engine.Log, l => l == "[ServerOffersLoader] New version from server. Sync next time");

		// A broken version 3 is still recorded, but the three built-in offers come back and the
		// bundle is unloaded.
		Serve(root, "android/en/version.txt", "3");
		Bundle(root, "android/en/OneTimeOffers.unity3d", "OneTimeOffers.txt", "offerID;broken");
		SaveLoadData.SaveLong("offers_last_sync", DateTime.Now.AddDays(-2).Ticks);
		Engine.Build("ServerOffersLoader");
		Engine.Run(1f);
		Assert.Equal(3, SaveLoadData.loadInt(OffersUrl));
		OffersManager.Load_Offers();
		Assert.Equal(3, OffersManager.NumOffers);
		Assert.Null(AssetBundleLoaderManager.getAssetBundle(ServerOffersLoader.BUNDLE_NAME));
	}

	[Fact]
	public void Offers_coroutine_downloads_when_no_bundle_exists_then_checks()
	{
		string root = TestData.NewDir();
		Serve(root, "android/en/version.txt", "2");
		Bundle(root, "android/en/OneTimeOffers.unity3d", "OneTimeOffers.txt", Offer(42, 3, ";PRIORITY;9"));
		using StubServer srv = new StubServer(root);
		Fresh();
		Engine.ServerRedirect = srv.BaseUrl;
		SaveLoadData.saveInt("money", 500);
		// Version 2 is already saved but no bundle is on disk, so the coroutine has to download
		// before checking offers.
		SaveLoadData.saveInt(OffersUrl, 2);
		ServerOffersLoader loader = Make<ServerOffersLoader>("ServerOffersLoader");
		Assert.False(loader.ExistsBundle());
		// Forces the offer catalog to be loaded again inside the coroutine.
		Engine.Set("OffersManager.offersLoaded", "false", null);
		OffersController c = new OffersController();
		loader.StartCoroutine(c.DoOffersLogicCoroutine());
		Engine.Run(1f);
		Assert.True(c.OfferShown);
		Assert.Equal(42, OffersManager.GetOfferToShow().ID);
		Assert.NotNull(GameObject.Find("ui_ontimeoffer(Clone)"));
	}

	[Fact]
	public void Offer_parser_reads_optional_fields_sorts_by_priority_then_id_and_fails_as_a_whole()
	{
		Fresh();
		// Higher priority comes first and ties go to the lower ID: 9 (4), 6 (2, from lowercase
		// priority), 7 (2), then 8 with no priority.
		OffersManager.LoadOffers(new TextAsset(string.Join("\n", Offer(7, 3, ";PRIORITY;2"), Offer(8, 3, ""), Offer(6, 3, ";COLOR;red;priority;2"), Offer(9, 3, ";PRIORITY;4"))));
		Assert.Equal(new[] { 9, 6, 7, 8 }, Enumerable.Range(0, OffersManager.NumOffers).Select(i => OffersManager.GetOffer(i).ID));
		Assert.Equal(0, OffersManager.GetOffer(3).Priority);
		// A PRIORITY key without a value, or a non-numeric ID, fails the whole list rather than
		// one line.
		Assert.Throws<ParsingOfferException>(() => OffersManager.LoadOffers(new TextAsset(Offer(1, 3, "") + "\n" + Offer(2, 3, ";PRIORITY"))));
		Assert.Throws<ParsingOfferException>(() => OffersManager.LoadOffers(new TextAsset("offerID;x")));
	}

	[Fact]
	public void Offer_condition_fails_on_each_condition_alone()
	{
		Fresh();
		SaveLoadData.saveInt("money", 500);
		// Conditions: 60 s played, last mission 112, gold above 10 up to 20, money at most 1000.
		OffersManager.LoadOffers(new TextAsset(Offer(1, 3, "").Replace("timePlayed;0;lastMission;0;minGold;0;maxGold;0", "timePlayed;60;lastMission;112;minGold;10;maxGold;20")));
		IOffer o = OffersManager.GetOffer(0);
		// Map 1, type 1, number 2 match lastMission 112; number 3 does not.
		Func<bool> pass = () => { LoadMission.last_map_played = 1; LoadMission.last_type_mission_played = 1; LoadMission.last_number_mission_played = 2; return o.CheckCondition(); };
		EncryptedPlayerPrefs.SetInt("install_date", Now() - 120);
		SaveLoadData.saveInt("gold", 15);
		Assert.True(pass());
		// Each line breaks one condition, checks failure, then restores it, so every condition is
		// tested alone.
		o.OfferDone = true; Assert.False(pass()); o.OfferDone = false;
		SaveLoadData.saveInt("weapon_3_unlocked", 1); Assert.False(pass()); SaveLoadData.saveInt("weapon_3_unlocked", 0);
		o.WeaponID = 8; Assert.False(pass()); o.WeaponID = 3;
		EncryptedPlayerPrefs.SetInt("install_date", Now() - 30); Assert.False(pass()); EncryptedPlayerPrefs.SetInt("install_date", Now() - 120);
		// Gold 10 fails while 20 passes, so the lower bound is exclusive and the upper inclusive;
		// money 1001 fails and 1000 passes.
		SaveLoadData.saveInt("gold", 10); Assert.False(pass()); SaveLoadData.saveInt("gold", 20);
		SaveLoadData.saveInt("money", 1001); Assert.False(pass()); SaveLoadData.saveInt("money", 1000);
		Assert.True(pass());
		LoadMission.last_number_mission_played = 3;
		Assert.False(o.CheckCondition());
	}

	// ---- issue 16: the one-time offer popup ----

	[Fact]
	public void Offer_popup_shows_the_offer_buys_it_or_opens_the_store_and_turns_down()
	{
		Fresh();
		SaveLoadData.saveInt("money", 500);
		MenuControl menu = Menu();
		Func<GameObject> popup = () => GameObject.Find("ui_ontimeoffer(Clone)");
		foreach (string s in new[] { "SNIPER OFFER", "SNIPER", "-50%", "2000 " + T("COINS") }) Assert.Contains(s, Texts());
		Assert.True(DeadHunter.is_ui_window_opened);
		// With 500 money the 2000-coin offer cannot be paid, so the coin store opens, the offer
		// stays undone and closing the store brings the popup back.
		Engine.Step("accept_offer", popup());
		Assert.Contains(T("NO ENOUGH MONEY"), Texts());
		Assert.DoesNotContain(T("100 GOLD"), Texts());
		Assert.True(DeadHunter.openIAPforOffer);
		Assert.False(PlayerPrefs.HasKey("offer2"));
		Engine.Step("DHStorekit.close_store", null);
		Assert.Contains("SNIPER OFFER", Texts());

		// 2000 more coins make 2500; accepting leaves 500, unlocks weapon 4 at power status 1,
		// marks offer2 and makes weapon 4 primary.
		menu.moneycontroller.sumacoins(2000);
		Engine.Run(1f);
		Engine.Step("accept_offer", popup());
		Assert.Equal(new[] { 500, 1, 1, 1, 4 }, new[] { "money", "weapon_4_unlocked", "status_weapon_4_power", "offer2", "id_arma_primaria" }.Select(k => SaveLoadData.loadInt(k)));
		Assert.Contains("500", Texts());
		Assert.Equal("SNIPER", menu.ui_weapon_name.text);
		Assert.True(popup() == null && !DeadHunter.is_ui_window_opened);

		// The next menu shows offer 1; cancelling marks it done without unlocking its weapon, and
		// a later menu shows no popup.
		Menu();
		Assert.Contains("CROSSBOW OFFER", Texts());
		Engine.Step("cancel_offer", popup());
		Assert.Equal(1, PlayerPrefs.GetInt("offer1"));
		Assert.Equal(0, SaveLoadData.loadInt("weapon_3_unlocked"));
		Assert.Null(popup());
		Menu();
		Assert.Null(popup());
	}
}
