using UnityEngine;

/// <summary>
/// A pack in the store: title, price once billing knows it, deal percentage; its button buys through billing.
/// </summary>
public class DHStoreKit_Item : MonoBehaviour {

	public int IAPProductsList_index;
	public string productidentifier;
	public int type_product;
	public int isDeal;
	public int porcentaje;
	public bool storekit_loaded = false;
	public string storekit_loaded_title;
	public string storekit_loaded_formattedPrice;
	public string storekit_price;
	public string storekit_moneda;
	public tk2dTextMesh title_text;
	public tk2dTextMesh price_text;
	public tk2dTextMesh deal_text;

	public void updateText()
	{
		title_text.text = LoadLanguage.gettext(IAPManager.GetTitle(IAPProductsList_index));
		title_text.Commit();
		price_text.text = storekit_loaded ? storekit_loaded_formattedPrice : "...";
		price_text.Commit();
		deal_text.text = isDeal == 1 ? "-" + porcentaje + "%" : string.Empty;
		deal_text.Commit();
	}

	void comprar()
	{
		// the store must be open to receive billing's answer
		if (!FindObjectOfType<DHStorekit>()) {
			GameObject ia = Instantiate(Resources.Load("Prefabs/uiIAPurchases")) as GameObject;
			ia.name = "uiIAPurchases";
			ia.GetComponent<DHStorekit>().pre_load_store(3);
		}
		Debug.Log("GoogleIAB purchase: " + productidentifier);
		GoogleIAB.purchaseProduct(productidentifier);
	}
}
