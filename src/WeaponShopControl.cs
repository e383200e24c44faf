using UnityEngine;

/// <summary>
/// The weapon shop screen: its purchase question and the way back to the main menu.
/// </summary>
public class WeaponShopControl : MonoBehaviour {

	public GameObject ui_confirmar_compra;

	void close_purchase_question () {
		ui_confirmar_compra.SetActive(false);
		DeadHunter.is_ui_window_opened = false;
	}

	void atras () {
		Application.LoadLevel("main");
	}
}
