/*
 * Runs an in-game shop for Google Play billing. It builds one UI entry for each displayable pack
 * in IAPManager, fills in store prices from an inventory query, grants in-game rewards when a
 * purchase succeeds, and then consumes the product. pre_load_store, if called before Start, picks
 * the category; Start starts billing and builds the list when preloaded; the show_* methods
 * rebuild the list for one category and request prices. itemskit keeps one slot per pack index so
 * that inventory results can find their entries. CompraRealizada grants rewards, records a pending
 * consume in PlayerPrefs and sends analytics, and close_store either returns to the category menu
 * or tears down the whole shop.
 */
using UnityEngine;
using System.Collections.Generic;
using GameAnalyticsSDK;
public class DHStorekit : MonoBehaviour {
	// google plays
	private List<GooglePurchase> _purchases;
	private List<GoogleSkuInfo> _skus;

	public GameObject categoriasOBJ;
	bool canMakePayments; // google play?
	/// <summary>
	/// Category filters read by create_items. Each show_* method turns on exactly one of the three
	/// before rebuilding.
	/// </summary>
	public bool show_special_packs=true;
	public bool show_gold_packs=true;
	public bool show_money_packs=true;
	public tk2dUIScrollableArea scrollableArea;
	public Transform content_list;
	/// <summary>
	/// Its position is the anchor every entry is placed from. It is kept inactive after each build.
	/// </summary>
	public GameObject item_template;
	public GameObject item_doublepack;
	public GameObject item_starterpack;
	public GameObject item_extremepack;
	public GameObject item_publi;
	public GameObject item_survivalpack;
	public GameObject item_dailypack;
	public GameObject ui_global_container;
	public GameObject ui_purchasing_process;
	public tk2dTextMesh ui_purchasing_mensaje_title;
	public tk2dTextMesh ui_purchasing_mensaje;
	public GameObject ui_purchasing_btn_close;
	public GameObject ui_loading_text;
	private tk2dTextMesh loading_text;
	public string temp_compra_moneda="USD";
	private HeartsControl myheartcontrol;
	private GameObject item_to_show;
	/// <summary>
	/// Holds one slot per pack index examined by create_items, null where the pack is hidden, so a
	/// slot's position matches its pack index in IAPManager.
	/// </summary>
	public List<DHStoreKit_Item> itemskit;
	/// <summary>
	/// The instantiated entry objects. They are destroyed when switching category or returning to
	/// the category menu.
	/// </summary>
	public List<GameObject> items_shop;
	public tk2dTextMesh ui_sms_text;
	public GameObject pre_loader_obj;
	/// <summary>
	/// Set by CompraRealizada. It makes closing the result dialog also close the store.
	/// </summary>
	private bool purchased_succesfully_completed;
	public GameObject panel_dinero;
	private AutoFireCS myfirecs;
	/// <summary>
	/// Camera size saved in Start before zooming; close_store puts it back.
	/// </summary>
	private float oldortographicvalue;
	public tk2dTextMesh coins_text;
	public tk2dTextMesh golds_text;
	/// <summary>
	/// Set when a purchase completes in the "main" scene, so that close_store asks MenuControl to
	/// rebuild its weapons.
	/// </summary>
	private bool resetscene=false;
	public GameObject boton_atras_arriba;
	private bool restore_android =false;
	public double temp_compra_preciofinal=0.0;
	/// <summary>
	/// Set by pre_load_store. It makes Start build the entries, and makes close_store tear down the
	/// whole store instead of returning to the category menu.
	/// </summary>
	private bool preload=false;
	public GameObject button_recover_extreme;
	/// <summary>
	/// Scroll percent applied after building; 0 leaves the scroll position alone. Only
	/// pre_load_store type 4 sets it, to 0.9.
	/// </summary>
	private float manual_scroll=0.0f;
	//google analytics
	private string ga_currency="USD";
	/// <summary>
	/// Filled from the purchase signature in purchaseSucceededEvent and sent as the receipt with
	/// the GameAnalytics business event.
	/// </summary>
	private string ga_receipt=string.Empty;
	private string ga_signature="GOOGLE_PLAY_PUBLIC_KEY_PLACEHOLDER";
	/// <summary>
	/// Set from the matching sku's price text in CompraRealizada, or to 1 when no sku is found.
	/// </summary>
	private int ga_amount=0;
	public GameObject ItemsAnchorPoint;

	/// <summary>
	/// Same as the two-argument overload with no object to hide.
	/// </summary>
	public void pre_load_store(int tipo){
		pre_load_store(tipo, null);
	}
	/// <summary>
	/// Prepares the store before Start runs: it hides the category menu and the given object, which
	/// close_store shows again. tipo picks the category. 1 shows money packs with a "not enough
	/// money" message, 2 shows gold packs with a gold message, 3 shows special packs, and 4 shows
	/// special packs scrolled to 90%. Any other value leaves the flags as they were.
	/// </summary>
	public void pre_load_store(int tipo,GameObject obj){
		Adunion4Unity.Instance.HiddenVideoIcon ();
		DeadHunter.is_ui_window_opened = true;
		preload = true;
		Debug.Log ("preload store");
		if (obj) {
			pre_loader_obj = obj;
			obj.SetActive(false);
		}
		categoriasOBJ.SetActive (false);
		switch (tipo) {
		case 1: ui_sms_text.gameObject.SetActive (true);
				ui_sms_text.text = LoadLanguage.gettext ("NO ENOUGH MONEY");
				Adunion4Unity.Instance.ShowVideoIconStoreMenu ();
				ui_sms_text.Commit ();
				show_special_packs = false;
				show_gold_packs = false;
				show_money_packs = true;
			break;
		case 2: ui_sms_text.gameObject.SetActive (true);
			ui_sms_text.text = LoadLanguage.gettext ("NO ENOUGH GOLD");
			Adunion4Unity.Instance.ShowVideoIconStore_GoldMenu();
			ui_sms_text.Commit ();
			show_special_packs = false;
			show_gold_packs = true;
			show_money_packs = false;
			break;
		case 3: show_special_packs = true;
			show_gold_packs = false;
			show_money_packs = false;
			break;
		case 4: show_special_packs = true;
			show_gold_packs = false;
			show_money_packs = false;
			manual_scroll = 0.9f;
			break;
		}
	}

	/// <summary>
	/// Switches to the gold category. It destroys the current entries, sets the flags, rebuilds,
	/// then requests prices. show_packs and show_money differ only in the flags they set and the ad
	/// icon call.
	/// </summary>
	void show_gold (){
		Debug.Log ("+++ DHStorekit.show_gold");
		Adunion4Unity.Instance.ShowVideoIconStore_GoldMenu ();
		foreach (GameObject p in items_shop){
			Destroy(p);
		}
		items_shop = new List<GameObject>();
		categoriasOBJ.SetActive (false);
		show_special_packs = false;
		show_gold_packs = true;
		show_money_packs = false;
		create_items ();
		requestIAP_items();
	}

	void show_packs (){
		Debug.Log ("+++ DHStoreKit.show_packs");
		Adunion4Unity.Instance.HiddenVideoIcon ();
		foreach (GameObject p in items_shop){
			Destroy(p);
		}
		items_shop = new List<GameObject>();
		categoriasOBJ.SetActive (false);
		show_special_packs = true;
		show_gold_packs = false;
		show_money_packs = false;
		create_items ();
		requestIAP_items();
	}
	void show_money (){
		Debug.Log ("+++ DHStorekit.show_money");
		Adunion4Unity.Instance.ShowVideoIconStoreMenu ();
		foreach (GameObject p in items_shop){
			Destroy(p);
		}
		items_shop = new List<GameObject>();
		categoriasOBJ.SetActive (false);
		show_special_packs = false;
		show_gold_packs = false;
		show_money_packs = true;
		create_items ();
		requestIAP_items();
	}
	/// <summary>
	/// With a cached inventory, this replays it synchronously through queryInventorySucceededEvent,
	/// which also reruns its restore branch for any cached purchases. Otherwise it queries Google
	/// Play for every pack id and shows the loading text until the callback hides it.
	/// </summary>
	void requestIAP_items(){
		if (_skus != null) {
			ui_loading_text.SetActive(false);
			queryInventorySucceededEvent(_purchases, _skus);
		} else {
			Debug.Log ("billingSupportedEvent");
			canMakePayments = true;
			string[] skus = new string[IAPManager.NumPacks];
			for (int i = 0; i < IAPManager.NumPacks; ++i) {
				skus [i] = IAPManager.GetId (i);
				Debug.Log ("GoogleIAB SKU:" + skus [i]);
			}
			ui_loading_text.SetActive (true);
			GoogleIAB.queryInventory (skus);
		}
	}
	/// <summary>
	/// Start only builds entries when pre_load_store ran first; otherwise the list stays empty
	/// until a show_* call.
	/// </summary>
	void Start () {
		DeadHunter.press_android_button = false;
		DeadHunter.nopausestatus = true;
		purchased_succesfully_completed = false;
		Debug.Log ("start store");
		DeadHunter.is_ui_window_opened = true;
		myheartcontrol = FindObjectOfType<HeartsControl>();
		update_value_money ();
		loading_text = ui_loading_text.GetComponent<tk2dTextMesh> ();
		item_template.SetActive (false);
		ui_purchasing_process.SetActive (false);
		// Unsubscribed in OnDestroy.
		IAPManager.OnNewPacks += NewPacksAvailable;
		// Loads the pack list here only if it was not loaded beforehand, since create_items below
		// reads it.
		if (IAPManager.IAPlist_PRE_loaded == false) {
			IAPManager.Load_IAPs ();
		}
		if (preload) {
			create_items ();
		}
		// Once billing reports support, billingSupportedEvent issues the inventory query.
		GoogleIAB.init(DeadHunter.iabbillingid);
		GoogleIAB.setAutoVerifySignatures(true);
		AutoFireCS firecs = FindObjectOfType<AutoFireCS>();
		// An AutoFireCS means the store is opened over gameplay. The store is moved, the money
		// panel is shown, and the UI camera size is changed to 80 after saving the old value.
		if (firecs) {
			myfirecs = firecs;
			transform.position = new Vector3 (-412.62f, 14.27f, 50.0f);
			panel_dinero.SetActive (true);
			oldortographicvalue = myfirecs.camaraUI.orthographicSize;
			myfirecs.camaraUI.orthographicSize = 80.0f;
			boton_atras_arriba.SetActive (false);
		}
		string temp_lastmission = LoadMission.last_map_played +""+ LoadMission.last_type_mission_played +""+LoadMission.last_number_mission_played;

		if(DeadHunter.ALLOW_LOGGER) ScreenCapture.logger_add_line("SE ABRE COMPRAS IAP");
		// When offline, the loading text is replaced with a connection message. It goes through
		// SetLanguageText when that component exists, so the text stays tied to its language key.
		if (Application.internetReachability == NetworkReachability.NotReachable && loading_text) {
			SetLanguageText set_languagetext = loading_text.GetComponent<SetLanguageText>();
			if(set_languagetext){
				set_languagetext.textKey="REQUIERE CONEXION A INTERNET";
				set_languagetext.updatetext();
			}else{
				loading_text.text = LoadLanguage.gettext("REQUIERE CONEXION A INTERNET");
				loading_text.Commit();
			}
		}
	}
	/// <summary>
	/// Any change to the pack list closes the store through close_store. That may only return to
	/// the category menu if the menu is hidden and the store was not preloaded.
	/// </summary>
	private void NewPacksAvailable (int obj){
		close_store ();
	}
	void recover_bug_pack03 ()
	{
	}
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Labels show the saved totals, not the values held by the money and gold controllers.
	/// </summary>
	void update_value_money(){
		int ngold = SaveLoadData.loadInt ("gold",0);
		int nmoney = SaveLoadData.loadInt ("money",0);
		coins_text.text = nmoney + "";
		coins_text.Commit ();
		golds_text.text = ngold + "";
		golds_text.Commit ();
	}
	/// <summary>
	/// Rebuilds itemskit and items_shop from IAPManager. Every pack index adds exactly one itemskit
	/// slot, null when it is filtered out, so itemskit[i] matches pack i. Shown entries are placed
	/// 55 units apart along x from item_template, counted by item_index.
	/// </summary>
	void create_items (){
		itemskit = new List<DHStoreKit_Item>();
		items_shop = new List<GameObject>();
		int item_index = 1;

		// The ad entry takes slot 0 only while extraHearts is 0. CompraRealizada sets it to 1, so
		// builds after a purchase start packs at offset 0.
		if( PlayerPrefs.GetInt("extraHearts", 0) == 0)
		{
			GameObject temp_item = Instantiate(item_publi,item_template.transform.position,Quaternion.identity) as GameObject;
			temp_item.transform.parent = content_list;
			temp_item.SetActive(true);

			items_shop.Add(temp_item);
		}
		else
		{
			item_index = 0;
		}




		// The highest unlocked region, used below to filter weapon packs.
		int region = GetCurrentRegion ();
		for (int i = 0; i < IAPManager.NumPacks; i++) {//Mientras este en rango de la tabla de packs
			bool can_show = IAPManager.CanBeShowed (i);
			if (can_show) {
				GameObject temp_item =null;
				DHStoreKit_Item temp_storekit_item;
				Pack pack;
				// Maps pack type to prefab and category: 10 to 14 are special packs, 1 is gold, 2
				// is coins, and 20 to 22 use the pack's own prefab. A type not listed keeps
				// can_show true and reuses whatever item_to_show held from an earlier pack.
				switch (IAPManager.GetType (i)) {
				case 10: // starter pack
					if (!show_special_packs) can_show = false;
					item_to_show = item_starterpack;
					break;
				case 11: // double pack
					if (!show_special_packs) can_show = false;
					item_to_show = item_doublepack;
					break;
				case 12: // extreme pack
					if (!show_special_packs) can_show = false;
					item_to_show = item_extremepack;
					break;
				case 13: // survival pack
					if (!show_special_packs) can_show = false;
					item_to_show = item_survivalpack;
					break;
				case 14: // daily pack
					if (!show_special_packs) can_show = false;
					item_to_show = item_dailypack;
					break;
				case 1: // gold pack
					if (!show_gold_packs) can_show = false;
					item_to_show = item_template;
					break;
				case 2: // coins pack
					if (!show_money_packs) can_show = false;
					item_to_show = item_template;
					break;
				case 20:
				case 21:
				case 22:
					if (!show_special_packs) can_show = false;
					item_to_show = null; // Se usa el prefab del pack
					break;
				}




				if (can_show) {
					//only show packs for actual region
					bool is_weaponpack = IAPManager.GetPrimaryWeapon (i) >= 0;
					if (is_weaponpack&&IAPManager.GetRegion(i)!=region) {
						itemskit.Add(null);
						continue;
					}

					if (item_to_show) {
						// For example, with the ad entry present, the first pack has item_index 1
						// and sits 55 units right of item_template.
						temp_item = Instantiate (item_to_show, item_template.transform.position + new Vector3 (55 * item_index, 0, 0), Quaternion.identity) as GameObject;
					} 
					else{//Si item_to_show == null -> se instancia el prefab del pack
						// Types 20 to 22 get the prefab from IAPManager and are then moved to the
						// same slot position.
						temp_item = IAPManager.InstantiateSKPrefab (i);
						temp_item.transform.position = item_template.transform.position + new Vector3 (55 * item_index, 0, 0);
						temp_item.transform.rotation = Quaternion.identity;
					}
						
					item_index++;
					temp_item.transform.parent = content_list;
					temp_item.SetActive (true);
					// The prefab is expected to carry DHStoreKit_Item. Pack data is copied in
					// here; price and title are filled in later by queryInventorySucceededEvent.
					temp_storekit_item = temp_item.GetComponent<DHStoreKit_Item> ();
					temp_storekit_item.IAPProductsList_index = i;
					pack = IAPManager.GetPack (i);
					temp_storekit_item.productidentifier = pack.IDProduct;
					temp_storekit_item.type_product = pack.PType;
					temp_storekit_item.isDeal = pack.Deal ? 1 : 0;
					temp_storekit_item.porcentaje = pack.Percentage;
					temp_storekit_item.updateText ();
					itemskit.Add (temp_storekit_item);
					items_shop.Add (temp_item);
				} 
				else { // ADD A BLANK ITEM FOR INDEX
					itemskit.Add(null);

				}
			}
			else
			{
				itemskit.Add (null);
			}		
		}
		// The scroll length gives 60 units per counted slot. For example, the ad entry plus 4
		// packs leaves item_index at 5, for a length of 300.
		scrollableArea.ContentLength = item_index * 60;

		if (manual_scroll > 0.0f) {
			scrollableArea.SetScrollPercentWithoutEvent (manual_scroll);
		}
		item_template.SetActive (false);
		ui_loading_text.SetActive (false);
	}
	/// <summary>
	/// Shows the purchase dialog. When traducir is true, title and message are translated through
	/// LoadLanguage; callers that already translated pass false. botoncloseactivo decides whether
	/// the user can dismiss it.
	/// </summary>
	void open_ui_purchasing_info (string title, string mensaje,bool botoncloseactivo, bool traducir){

		if (traducir) ui_purchasing_mensaje_title.text = LoadLanguage.gettext (title);
		else ui_purchasing_mensaje_title.text = title;
		ui_purchasing_mensaje_title.Commit ();

		if (traducir) ui_purchasing_mensaje.text = LoadLanguage.gettext (mensaje);
		else ui_purchasing_mensaje.text = mensaje;
		ui_purchasing_mensaje.Commit ();
		ui_purchasing_process.SetActive (true);
		if (botoncloseactivo) {
			ui_purchasing_btn_close.SetActive(true);
		}
		else {
			ui_purchasing_btn_close.SetActive(false);
		}

	}
	/// <summary>
	/// The dialog must be hidden before close_store is called, because close_store does nothing
	/// while the dialog is active.
	/// </summary>
	void close_ui_purchasing_info (){
		ui_purchasing_process.SetActive (false);
		if (purchased_succesfully_completed) {
			close_store();
			return;
		}
	}
	/// <summary>
	/// Refreshes every consumables display in the scene after ammo or tool counts change.
	/// </summary>
	void upadte_consumibles_ui(){
		ui_consumibles[] candada = FindObjectsOfType<ui_consumibles>();
		foreach(ui_consumibles ui in candada){
			if(ui){
				ui.update_values();
			}
		}
	}
	/// <summary>
	/// Finds the weapon's category from its position in WeaponsManager.id_arma. An ID not in that
	/// list gives index -1 and the lookup throws. Category 1 makes the weapon the primary and
	/// selected one and unlocks it. Category 0 saves it as secondary and selected and unlocks it.
	/// Category 2 adds cantidad to the count saved under the weapon's prefab name.
	/// </summary>
	void purchase_Weapon (int ID_WEAPON, int cantidad, int level) {
		Debug.Log ("purchasing weapon: " + ID_WEAPON);
		int index = WeaponsManager.id_arma.IndexOf (ID_WEAPON);
		int tema_arma = WeaponsManager.is_primary [index];
		switch (tema_arma) {
		case 1://Primary
			WeaponsManager.id_arma_primaria = ID_WEAPON;
			SaveLoadData.saveInt ("id_arma_primaria", ID_WEAPON,false);
			//Activar esta arma
			SaveLoadData.saveInt("id_arma_selected",ID_WEAPON,false);
			WeaponsManager.id_arma_selected = ID_WEAPON;
			SaveLoadData.saveInt ("weapon_" + ID_WEAPON + "_unlocked", 1,false);
			break;
		case 0://Secondary
			WeaponsManager.id_arma_secundaria = ID_WEAPON;
			SaveLoadData.saveInt ("id_arma_secundaria", ID_WEAPON,false);
			//Activar esta arma
			SaveLoadData.saveInt("id_arma_selected",ID_WEAPON,false);
			SaveLoadData.saveInt ("weapon_" + ID_WEAPON + "_unlocked", 1,false);
			break;
		case 2://Utility
			// The prefab name is indexed by ID_WEAPON itself, not by the index found above.
			int temp_cantidad_dynamite = SaveLoadData.loadInt (WeaponsManager.arma_prefab_name [ID_WEAPON], 0);
			temp_cantidad_dynamite += cantidad;
			SaveLoadData.saveInt (WeaponsManager.arma_prefab_name [ID_WEAPON], temp_cantidad_dynamite,false);
			break;
		}
		// Utility items have no stats. For other weapons, a level above 0 sets power, stability,
		// zoom and capacity to that same level.
		if (tema_arma != 2) {
			if (level > 0) {
				string llave_level_power = "status_weapon_" + ID_WEAPON + "_power";
				SaveLoadData.saveInt (llave_level_power, level, false);
				string llave_level_estabilidad = "status_weapon_" + ID_WEAPON + "_stability";
				SaveLoadData.saveInt (llave_level_estabilidad, level, false);
				string llave_level_zoom = "status_weapon_" + ID_WEAPON + "_zoom";
				SaveLoadData.saveInt (llave_level_zoom, level, false);
				string llave_level_capacidad = "status_weapon_" + ID_WEAPON + "_capacity";
				SaveLoadData.saveInt (llave_level_capacidad, level, false);
			}
		}
		Debug.Log ("purchased weapon: " + ID_WEAPON +" level:"+level);
	}
	/// <summary>
	/// Goes through the scene's goldcontrol when one exists, otherwise adds directly to the saved
	/// total. Both paths then refresh the labels.
	/// </summary>
	void add_gold (int cantidad) {
		goldcontrol storeTemp = FindObjectOfType<goldcontrol>();
		if (storeTemp) storeTemp.sumacoins (cantidad,true);
		else {
			int ngold = SaveLoadData.loadInt ("gold",0);
			ngold += cantidad;
			SaveLoadData.saveInt ("gold", ngold,false);
		}
		update_value_money ();
		if (DeadHunter.ALLOW_LOGGER) ScreenCapture.logger_add_line("AHORA TIENES " + SaveLoadData.loadInt ("gold", 0) + " DE ORO");
	}
	/// <summary>
	/// Same pattern as add_gold, using moneycontrol and the "money" key.
	/// </summary>
	void add_coins (int cantidad) {
		moneycontrol storeTemp = FindObjectOfType<moneycontrol>();
		if (storeTemp) storeTemp.sumacoins (cantidad,true);
		else {
			int nmoney = SaveLoadData.loadInt ("money",0);
			nmoney += cantidad;
			SaveLoadData.saveInt ("money", nmoney,false);
		}
		update_value_money ();
		if (DeadHunter.ALLOW_LOGGER) ScreenCapture.logger_add_line("AHORA TIENES " + SaveLoadData.loadInt ("money", 0) + " DE DINERO");
	}


	void restoreAllPurchases(){
				                   
	}
	// BOTON Y PRODUCTO COMPRADO
	public void buyproduct(string productidentifier)
	{
		CompraRealizada (productidentifier);
	}
	/// <summary>
	/// Has three outcomes. While the purchase dialog is open it returns at once. If the category
	/// menu is hidden and the store was not preloaded, it shows the menu, destroys the entries and
	/// returns. Otherwise it tears the store down, restores what Start and pre_load_store changed,
	/// and then runs the scene-specific ad calls at the end.
	/// </summary>
	void close_store () {
		Debug.Log ("+++ DHStoreKit.close_store");
		DeadHunter.nopausestatus = false;

		if (ui_purchasing_process != null  && ui_purchasing_process.activeSelf ){
			// not de anything, continue opened
			return;
		}else if ((categoriasOBJ != null)&& ! categoriasOBJ.activeSelf  && ! preload) {

			categoriasOBJ.SetActive (true);

			Debug.Log ("+++ DHStoreKit.close_store_if1");
			Adunion4Unity.Instance.HiddenVideoIcon ();
			foreach (GameObject p in items_shop){
				Destroy(p);
			}
			items_shop = new List<GameObject>();
			itemskit = new List<DHStoreKit_Item>();
			return;
		} else {
			// The object hidden by pre_load_store is shown again. Without one, the UI-window flag
			// is cleared instead.
			if (pre_loader_obj) {
				pre_loader_obj.SetActive(true);
			}
			else
				DeadHunter.is_ui_window_opened=false;
			// Closing the store on the final starter-pack chance records that the last offer was
			// used.
			if(DeadHunter.starterlastopportunidad) {
				// quiere cerrar y es su oportunidad final!
				PlayerPrefs.SetInt("starterlastoffer",1);
				DeadHunter.starterlastopportunidad = false;
			}

			if(gameObject) gameObject.SetActive(false);
			// Destroy takes effect at the end of the frame, so the rest of this method still runs.
			Destroy(gameObject);
			if(myfirecs) myfirecs.camaraUI.orthographicSize = oldortographicvalue;
			// Rebuilds the main menu weapons only when a purchase happened in the "main" scene.
			if(resetscene && Application.loadedLevelName == "main"){
				MenuControl mymenu= FindObjectOfType<MenuControl>();
				if(mymenu){
					mymenu.create_weapons();
				}
			}
			if(myheartcontrol){
			}
			DeadHunter.press_android_button = false;
		
		}
		// Only the teardown branch reaches this point; the other two return early.
		Debug.Log ("+++ DHStoreKit.close_store_if2");
		if ("main" == Application.loadedLevelName) {
			Adunion4Unity.Instance.ShowFullScreenAd ("10");
			Adunion4Unity.Instance.ShowVideoIconUnderTopBar ();
		}
		if ("improveweapon" == Application.loadedLevelName) {
			Adunion4Unity.Instance.ShowVideoIconWeaponShopNUpgrade ();
		}
		if ("tienda" == Application.loadedLevelName) {
			Adunion4Unity.Instance.ShowVideoIconWeaponShopNUpgrade ();
		}
	}

	/// <summary>
	/// Paired with OnDisable, so the store receives billing callbacks only while it is enabled.
	/// </summary>
	void OnEnable() {
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	void OnDisable() {
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}


	/// <summary>
	/// Builds the SKU list from every pack id in IAPManager and queries the store for it. The
	/// answer arrives in queryInventorySucceededEvent or queryInventoryFailedEvent.
	/// </summary>
	void billingSupportedEvent() {
		Debug.Log ("billingSupportedEvent");
		canMakePayments = true;
		string[] skus = new string[IAPManager.NumPacks];
		for (int i = 0; i < IAPManager.NumPacks; ++i) {
			skus [i] = IAPManager.GetId (i);
			Debug.Log ("GoogleIAB SKU:" + skus [i]);
		}
		GoogleIAB.queryInventory (skus);
	}
	
	
	void billingNotSupportedEvent( string error ) {
		canMakePayments = false;
		Debug.Log ("billingNotSupportedEvent: " + error);
	}
	// query success and failures
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus ) {
		ui_loading_text.SetActive(false);
		Debug.Log (string.Format ("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
		_purchases = purchases;
		_skus = skus;
		if (PlayerPrefs.HasKey ("consumopendiente")) {
			GoogleIAB.consumeProduct (PlayerPrefs.GetString ("consumopendiente"));
		}
		// Owned purchases are consumed here without granting rewards in this method. The dialog
		// count includes purchases in every state.
		if( purchases.Count > 0 ) {
			restore_android = true;
			open_ui_purchasing_info (LoadLanguage.gettext ("RESTORE PROCESS"), LoadLanguage.gettext ("RESTORING TRANSACTIONS") + ": " + purchases.Count, false, false);
			// Purchases in the Purchased state fill the array from the front; any slots left over
			// stay null.
			string[] temp_restore_purchases =new string[purchases.Count];
			int temp_pos = 0;
			foreach( GooglePurchase purchase in purchases ){
				Debug.Log ("COMPRAS: " + purchase.productId);
				Debug.Log ("estado: " + purchase.purchaseState);
				if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased )
				{
					Debug.Log ("VAS A CONSUMIR:" + purchase.productId);
					temp_restore_purchases[temp_pos] = purchase.productId;
					temp_pos++;
				}
			}
			if (restore_android) {
				GoogleIAB.consumeProducts (temp_restore_purchases);
				open_ui_purchasing_info (LoadLanguage.gettext ("RESTORE PROCESS"), LoadLanguage.gettext ("RESTORE SUCCESFULLY") + ": " + purchases.Count, true, false);
			}
		}

		Debug.Log (string.Format ("productListReceivedEvent. total products received: {0}", skus.Count));
		IAPManager.IAPlist_loaded = true;
		foreach( GoogleSkuInfo sku in skus){
			Debug.Log (sku.ToString ()+"\n");
		}
		// Matches each sku to entries by product id. ga_currency ends up as the currency of the
		// last matched sku.
		foreach(GoogleSkuInfo sku in skus){
			foreach(DHStoreKit_Item item in itemskit){
				if(item!=null && item.productidentifier == sku.productId){
					Debug.Log("Localizing iap title: " + item.productidentifier + "\n");
					item.storekit_loaded_formattedPrice = sku.price;
					item.storekit_price=sku.price;
					item.storekit_moneda=sku.priceCurrencyCode;
					item.storekit_loaded_title = sku.title;
					item.storekit_loaded = true;
					item.updateText();
					//for analytics
					ga_currency=sku.priceCurrencyCode;
				}
			}
		}
	}
	void queryInventoryFailedEvent( string error ) {
		Debug.Log ("queryInventoryFailedEvent: " + error);
	}
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature ) {
	}
	/// <summary>
	/// Grants rewards for a product id. Each case accepts a store id and a test id. Unknown ids
	/// fall through to IAPManager and grant that pack's weapons. Afterwards it runs common
	/// bookkeeping: marks success, shows the dialog, notifies IAPManager, updates counters, sends
	/// analytics, and consumes the product while recording it as pending.
	/// </summary>
	public void CompraRealizada(string identificador){
		string temporal_texto =string.Empty;
		string lastIAPpurchased =string.Empty;
		switch (identificador) {
		case "com.peltara.zhunter.starterpack01":
		case "test.deadhunter.packs.pack01":
			purchase_Weapon (6,0,0);
			purchase_Weapon (27,0,0);
			// The starter pack gives 10 of each of items 12, 13 and 16 while the nIAP key is
			// absent, and 5 of each when it is present. This method never sets that key.
			if(!PlayerPrefs.HasKey("nIAP")){
				purchase_Weapon(12,10,0);
				purchase_Weapon(13,10,0);
				purchase_Weapon(16,10,0);
				upadte_consumibles_ui();
			}
			else{
				purchase_Weapon(12,5,0);
				purchase_Weapon(13,5,0);
				purchase_Weapon(16,5,0);
				upadte_consumibles_ui();
			}


			temporal_texto = LoadLanguage.gettext ("STARTER PACK PURCHASED!");
			PlayerPrefs.SetInt ("starterlastoffer" , 1);
			lastIAPpurchased="IAP_PackStarter";
			break;
		case "com.peltara.zhunter.doublepack01":
		case "test.deadhunter.packs.pack02": // double PACK
			// The double pack sets heart regeneration to 5, refills hearts, and doubles the coin
			// and secret box multipliers, both in memory and in saved data.
			DeadHunter.heart_every_minutes = 5;
			
			SaveLoadData.saveInt ("heart_every_minutes",5,false);
			// This local hides the field of the same name and needs a HeartsControl in the scene.
			HeartsControl myheartcontrol = FindObjectOfType<HeartsControl>();
			myheartcontrol.update_hearts(myheartcontrol.maxHearts);
			EncryptedPlayerPrefs.SetInt("actual_hearts", 10);
			SaveLoadData.saveInt ("multiplier_coins",2,false);
			DeadHunter.multiplier_coins = 2;
			SaveLoadData.saveInt ("multiplier_secretbox",2,false);
			DeadHunter.multiplier_secretbox = 2;
			temporal_texto = LoadLanguage.gettext ("DOUBLE PACK PURCHASED!");
			lastIAPpurchased="IAP_PackDouble";
			break;
		case "com.peltara.zhunter.extremepack01":
		case "test.deadhunter.packs.pack03": // extreme pack
			//BOnus Weapons 25 and 23
			purchase_Weapon (25,0,0);
			purchase_Weapon (23,0,0);
			// The bonus ammo and flags are given only the first time; itemspack03 marks that they
			// were given.
			if(!PlayerPrefs.HasKey("itemspack03")){
				//BONUS MUNICION Y ARMAS SECRETAS, TOOL SECRET
				purchase_Weapon (12,15,0);
				purchase_Weapon (13,15,0);
				purchase_Weapon(16,15,0);
				PlayerPrefs.SetInt ("itemspack03",1);
				PlayerPrefs.SetInt ("itemspack03_radarcells",1);
				PlayerPrefs.SetInt ("pack03_bug_recover",1);
				upadte_consumibles_ui();

			}
			temporal_texto = LoadLanguage.gettext ("EXTREME PACK PURCHASED!");
			lastIAPpurchased="IAP_PackExtreme";
			break;
		case "com.peltara.zhunter.survivalpack":
		case "test.deadhunter.packs.pack05": // survival pack
			// The survival pack gives 15 gold and 2000 coins normally, and 10 gold and 1500 coins
			// when nPack exists. Every purchase also adds 5 of each consumable and 5 dog calls.
			if(PlayerPrefs.HasKey("nPack")){
				add_gold(10);
				add_coins(1500);
			}else{
				// GOLD
				add_gold (15);
				// MOENY
				add_coins (2000);
			}
			purchase_Weapon (12,5,0);
			purchase_Weapon (13,5,0);
			purchase_Weapon (16,5,0);
			//BONUS RECEIVE 5 DOG CALLS
			int dogs_received = SaveLoadData.loadInt("dogs_received",0);
			dogs_received+= 5;
			SaveLoadData.saveInt("dogs_received",dogs_received,true);
			upadte_consumibles_ui();
			temporal_texto = LoadLanguage.gettext ("SURVIVAL PACK PURCHASED!");
			lastIAPpurchased="IAP_PackSurvival";
			break;
		case "com.peltara.zhunter.powerpack":
		case "test.deadhunter.packs.pack06": // power pack
			// The power pack gives 20 of each consumable while nIAP is absent, and 10 when it is
			// present.
			if(!PlayerPrefs.HasKey("nIAP")){
				purchase_Weapon (12,20,0);
				purchase_Weapon (13,20,0);
				purchase_Weapon (16,20,0);
			}else{
				purchase_Weapon (12,10,0);
				purchase_Weapon (13,10,0);
				purchase_Weapon (16,10,0);
			}
			upadte_consumibles_ui();
			temporal_texto = LoadLanguage.gettext ("POWER PACK PURCHASED!");
			lastIAPpurchased="IAP_PowerPack";
			break;
		
		//cuerpo de OPCIONAL IAP COMPRAS SIMPLES
		case "com.peltara.zhunter.goldpack01":
		case "test.deadhunter.gold.pack01": // golds 100
			add_gold (100);
			temporal_texto = LoadLanguage.gettext ("Has conseguido") + " 100 " + LoadLanguage.gettext ("GOLD") + " " + LoadLanguage.gettext ("mas");
			lastIAPpurchased="IAP_goldpack01";
			break;
		case "com.peltara.zhunter.goldpack02":
		case "test.deadhunter.gold.pack02": // golds 220
			add_gold (220);
			temporal_texto = LoadLanguage.gettext ("Has conseguido") + " 220 " + LoadLanguage.gettext ("GOLD") + " " + LoadLanguage.gettext ("mas");
			lastIAPpurchased="IAP_goldpack02";
			break;
		case "com.peltara.zhunter.goldpack03":
		case "test.deadhunter.gold.pack03": // golds 520
			add_gold (520);
			temporal_texto = LoadLanguage.gettext ("Has conseguido") + " 520 " + LoadLanguage.gettext ("GOLD") + " " + LoadLanguage.gettext ("mas");
			lastIAPpurchased="IAP_goldpack03";
			break;
		case "com.peltara.zhunter.goldpack04":
		case "test.deadhunter.gold.pack04": // golds 1120
			add_gold (1120);
			temporal_texto = LoadLanguage.gettext ("Has conseguido") + " 1120 " + LoadLanguage.gettext ("GOLD") + " " + LoadLanguage.gettext ("mas");
			lastIAPpurchased="IAP_goldpack04";
			break;
		case "com.peltara.zhunter.goldpack05":
		case "test.deadhunter.gold.pack05": // golds 2400
			add_gold (2400);
			temporal_texto = LoadLanguage.gettext ("Has conseguido") + " 2400 " + LoadLanguage.gettext ("GOLD") + " " + LoadLanguage.gettext ("mas");
			lastIAPpurchased="IAP_goldpack05";
			// The pirate flag is later used to skip the purchase logger.
			PlayerPrefs.SetInt("pirate",1);
			break;
		case "com.peltara.zhunter.coinspack01":
		case "test.deadhunter.coins.pack01": // moneys 5000
			add_coins (5000);
			temporal_texto= LoadLanguage.gettext ("Has conseguido") + " 5000 " + LoadLanguage.gettext ("COINS")+ " " +LoadLanguage.gettext ("mas");
			lastIAPpurchased="IAP_coinspack01";
			break;
		case "com.peltara.zhunter.coinspack02":
		case "test.deadhunter.coins.pack02": // moneys 12000
			add_coins (12000);
			temporal_texto = LoadLanguage.gettext ("Has conseguido") + " 12000 " + LoadLanguage.gettext ("COINS")+ " " +LoadLanguage.gettext ("mas");
			lastIAPpurchased="IAP_coinspack02";
			break;
		case "com.peltara.zhunter.coinspack03":
		case "test.deadhunter.coins.pack03": // moneys 30000
			add_coins (30000);
			temporal_texto= LoadLanguage.gettext ("Has conseguido") + " 30000"+ LoadLanguage.gettext ("COINS")+ " " +LoadLanguage.gettext ("mas");
			lastIAPpurchased="IAP_coinspack03";
			break;
		case "com.peltara.zhunter.coinspack04":
		case "test.deadhunter.coins.pack04": // moneys 100000
			add_coins (100000);
			temporal_texto = LoadLanguage.gettext ("Has conseguido") + " 100000 " + LoadLanguage.gettext ("COINS")+ " " +LoadLanguage.gettext ("mas");
			lastIAPpurchased="IAP_coinspack04";
			break;
		case "com.peltara.zhunter.coinspack05":
		case "test.deadhunter.coins.pack05": // moneys 56000
			add_coins (56000);
			temporal_texto = LoadLanguage.gettext ("Has conseguido") + " 56000 " + LoadLanguage.gettext ("COINS")+ " " +LoadLanguage.gettext ("mas");
			lastIAPpurchased="IAP_coinspack05";
			break;
		case "com.peltara.zhunter.editorpack":
		case "test.deadhunter.packs.pack04": // 
			// This case sets no message, so the dialog shows an empty message line.
			PlayerPrefs.SetString("editorplus","Z");
			break;
		default:
			// Packs not listed above are looked up in IAPManager. A null result grants nothing,
			// but the bookkeeping below still runs.
			Pack pack = IAPManager.ObtainPackById (identificador);
			if (pack != null) {
				if(pack.WeaponId >= 0) purchase_Weapon(pack.WeaponId,0,0);
				if(pack.Weapon2Id >= 0) purchase_Weapon(pack.Weapon2Id ,0,0);
				temporal_texto = LoadLanguage.gettext (pack.Name);
			}
			break;
		}
		
		
		
		// Set for any id, including unknown ones, which removes the ad entry from later builds.
		PlayerPrefs.SetInt ("extraHearts", 1);
		purchased_succesfully_completed = true;
		open_ui_purchasing_info (LoadLanguage.gettext ("PURCHASE SUCCESFULLY"), temporal_texto, true,false);
		// notify IAPManager
		IAPManager.NotifyPurchase(identificador);
		PlayerPrefs.Save();
		SaveLoadData.saveInt ("usuarioPago",1,false);
		// veces_IAP_comprado is the count before this purchase, so the first purchase logs 0 and
		// the counter becomes 1.
		int veces_IAP_comprado = PlayerPrefs.GetInt ("comprasIAP", 0);
		PlayerPrefs.SetInt ("comprasIAP", veces_IAP_comprado + 1);	
		//flurry analytics
		Metricas.flurry_logCompraIAP(identificador,DeadHunter.ultima_pantalla_visitada);
		DeadHunter.lastIAPPurchased = identificador;
		if (DeadHunter.sendGA) {
			//GAMETRACKING PURCHASE-------------------------------------
			int precio_dinero_final_centimos = ((int)(temp_compra_preciofinal * 100.0));

			GoogleSkuInfo sku = null;
			// find the sku whose ID == productidentifier
			if (_skus != null) {
				sku = _skus.Find (ac => ac.productId == identificador);
			}

			// The amount comes from the sku's price text. If that text is not a plain integer,
			// TryParse sets ga_amount to 0; with no sku it becomes 1.
			if (sku != null) {
				int.TryParse (sku.price, out ga_amount);
			} else {
				ga_amount = 1;
			}
			GA_Business.NewEventGooglePlay(ga_currency, ga_amount, "Pack", identificador, "shop", ga_receipt, ga_signature);

			string temp_lastmission = LoadMission.last_map_played +""+ LoadMission.last_type_mission_played +""+LoadMission.last_number_mission_played;

			int temp_sesion = PlayerPrefs.GetInt("sesiones");
			string ga_temp_sesion = temp_sesion.ToString();
			
			// Design events record the same purchase by day, session, one-time offer and last
			// mission played.
			GA_Design.NewEvent("PurchaseByDay:ByDay:"+DeadHunter.actualday+":"+identificador);
			GA_Design.NewEvent("PurchaseBySession:BySession:"+ga_temp_sesion+":"+identificador);
			GA_Design.NewEvent("PurchaseByDay:ByIAP:"+identificador+":"+DeadHunter.actualday);
			GA_Design.NewEvent("PurchaseBySession:ByIAP:"+identificador+":"+ga_temp_sesion);
			if(DeadHunter.openIAPforOffer)
				GA_Design.NewEvent("PurchaseByOneTimeOffer:"+identificador+":"+DeadHunter.actualday);
			GA_Design.NewEvent("PurchaseInfo:lastmissionplayed:"+temp_lastmission+":"+identificador);
			GA_Design.NewEvent("PurchaseInfo:OrdenPagosIAP:"+veces_IAP_comprado+":"+identificador);
		}
		if (PlayerPrefs.GetInt ("fblogged") == 1) {
		}
		if (Application.loadedLevelName == "main") {
			resetscene = true;
		}
		// The product is consumed and recorded as pending. consumePurchaseSucceededEvent clears
		// the record when the ids match, and the next inventory success retries it while it
		// remains. Only one pending id is kept, so a newer purchase replaces it.
		GoogleIAB.consumeProduct (identificador);
		PlayerPrefs.SetString ("consumopendiente", identificador);
		if(DeadHunter.ALLOW_LOGGER && PlayerPrefs.GetInt("pirate",0) != 1){
			ScreenCapture.logger_add_line("COMPRA SU "+veces_IAP_comprado + " IAP:" + identificador);
			ScreenCapture.activaEnvioLogger (identificador);
		}
	}
	/// <summary>
	/// The signature is stored before granting so the analytics event in CompraRealizada can send
	/// it as the receipt.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase ) {
		ga_receipt = purchase.signature;
		CompraRealizada (purchase.productId);
	}
	/// <summary>
	/// The pending record is removed only when it names this product, so a newer pending id
	/// survives an older consume result.
	/// </summary>
	void consumePurchaseSucceededEvent(GooglePurchase purchase) {
		Debug.Log ("consumePurchaseSucceededEvent: " + purchase);
		if(PlayerPrefs.HasKey("consumopendiente") && 
		   PlayerPrefs.GetString("consumopendiente",string.Empty)==purchase.productId){
			PlayerPrefs.DeleteKey ("consumopendiente");
		}


	}
	/// <summary>
	/// The title and message are passed untranslated with traducir true.
	/// purchased_succesfully_completed is left unchanged, so closing this dialog keeps the store
	/// open unless an earlier purchase set it.
	/// </summary>
	void purchaseFailedEvent( string error , int response) {
		Debug.Log ("purchaseFailedEvent: " + error + ", response: " + response);
		open_ui_purchasing_info ("PURCHASE CANCELLED", "PURCHASING PROCESS HAS BEEN CANCELLED", true,true);

	}
	void consumePurchaseFailedEvent( string error ) {
		Debug.Log ("consumePurchaseFailedEvent: " + error);
	}
	void OnDestroy(){
		// Pairs with the subscription in Start.
		IAPManager.OnNewPacks -= NewPacksAvailable;
	}
	/// <summary>
	/// Returns the highest i from 1 to 5 whose unlock flag is 1, or 0 when none is set. For
	/// example, regions 1 and 3 unlocked returns 3.
	/// </summary>
	public int GetCurrentRegion(){
		int region = 0;
		for (int i=1; i<=5; ++i) {
			if(SaveLoadData.loadInt ("region_unlocked_" + i, 0)==1) region = i;
		}
		return region;
	}
}
