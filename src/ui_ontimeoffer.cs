using UnityEngine;

/// <summary>
/// One-time offer popup: shows the offer OffersManager selected; accepting buys the weapon at the
/// offer's price, turning it down marks the offer done.
/// </summary>
public class ui_ontimeoffer : MonoBehaviour {

	public tk2dTextMesh title_text;
	public tk2dTextMesh weapon_text;
	public tk2dTextMesh percentage_text;
	public tk2dTextMesh price_text;

	private IOffer offer;
	private int price;
	private bool pay_gold;

	void Start () {
		DeadHunter.is_ui_window_opened = true;

		offer = OffersManager.GetOfferToShow();
		Debug.Log ("+++ ui_ontimeoffer offer:" + offer.ID);

		// The weapon's list price less the offer's percentage, unless the offer sets its own price.
		// For example, 4000 at 50 gives 2000.
		int index = WeaponsManager.id_arma.IndexOf (offer.WeaponID);
		if (offer.CustomCoin) {
			price = offer.CustomCoinPrice;
		}
		else {
			price = WeaponsManager.weapons[index].Price * (100 - offer.PercentageOffered) / 100;
		}
		pay_gold = offer.MoneyOrGold == 1;

		title_text.text = LoadLanguage.gettext (offer.Title);
		title_text.Commit ();
		weapon_text.text = WeaponsManager.arma_name[index];
		weapon_text.Commit ();
		percentage_text.text = "-" + offer.PercentageOffered + "%";
		percentage_text.Commit ();
		price_text.text = price + " " + LoadLanguage.gettext (pay_gold ? "GOLD" : "COINS");
		price_text.Commit ();
	}

	void accept_offer () {
		Debug.Log ("+++ ui_ontimeoffer.accept_offer");
		string currency = pay_gold ? "gold" : "money";

		// Without enough, the store opens on the packs of that currency in place of this popup,
		// which comes back when the store closes; the offer stays.
		if (SaveLoadData.loadInt (currency, 0) < price) {
			GameObject ia = GameObject.Find("uiIAPurchases");
			if( !ia ) {
				ia = Instantiate(Resources.Load("Prefabs/uiIAPurchases")) as GameObject;
				ia.name = "uiIAPurchases";
			}
			DeadHunter.openIAPforOffer = true;
			ia.GetComponent<DHStorekit>().pre_load_store(pay_gold ? 2 : 1, gameObject);
			return;
		}

		moneycontrol money = FindObjectOfType<moneycontrol>();
		goldcontrol gold = FindObjectOfType<goldcontrol>();
		if (!pay_gold && money) {
			money.restacoins (price);
		}
		else if (pay_gold && gold) {
			gold.restacoins (price);
		}
		else {
			SaveLoadData.saveInt (currency, SaveLoadData.loadInt (currency, 0) - price);
		}

		// Same keys as DHStorekit.purchase_Weapon.
		int id = offer.WeaponID;
		if (WeaponsManager.is_primary[WeaponsManager.id_arma.IndexOf (id)] == 1) {
			WeaponsManager.id_arma_primaria = id;
			SaveLoadData.saveInt ("id_arma_primaria", id, false);
		}
		else {
			WeaponsManager.id_arma_secundaria = id;
			SaveLoadData.saveInt ("id_arma_secundaria", id, false);
		}
		SaveLoadData.saveInt ("id_arma_selected", id, false);
		SaveLoadData.saveInt ("weapon_" + id + "_unlocked", 1, false);
		if (offer.WeaponUpgradeLevel > 0) {
			SaveLoadData.saveInt ("status_weapon_" + id + "_power", offer.WeaponUpgradeLevel, false);
			SaveLoadData.saveInt ("status_weapon_" + id + "_stability", offer.WeaponUpgradeLevel, false);
			SaveLoadData.saveInt ("status_weapon_" + id + "_zoom", offer.WeaponUpgradeLevel, false);
			SaveLoadData.saveInt ("status_weapon_" + id + "_capacity", offer.WeaponUpgradeLevel, false);
		}

		OffersManager.cancelLastOffer ();
		PlayerPrefs.Save ();

		// The menu shows the new weapon, as after a store purchase.
		MenuControl menu = FindObjectOfType<MenuControl>();
		if (menu) {
			menu.create_weapons ();
		}
		close ();
	}

	void cancel_offer () {
		Debug.Log ("+++ ui_ontimeoffer.cancel_offer");
		OffersManager.flurryCancelLastOffer ();
		OffersManager.cancelLastOffer ();
		PlayerPrefs.Save ();
		close ();
	}

	void close () {
		DeadHunter.is_ui_window_opened = false;
		DeadHunter.openIAPforOffer = false;
		Destroy (gameObject);
	}
}
