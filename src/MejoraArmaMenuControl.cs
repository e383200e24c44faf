/*
 * Shows the selected weapon's four upgrade values and, for each upgrade, either its button or its
 * countdown text, reading both from saved prefs keyed by WeaponsManager.id_arma_selected. Start
 * sets the visibility first and then the values. updateWeaponTexts has WeaponsManager recompute
 * its selected_actual_ fields before copying them into the labels.
 */
using UnityEngine;

/// <summary>
/// The weapon upgrade screen: the selected weapon's values, its upgrade buttons and the countdowns of
/// upgrades under way (written by CheckUpgradeWeapons).
/// </summary>
public class MejoraArmaMenuControl : MonoBehaviour {

	public tk2dTextMesh ui_weapon_name;
	public tk2dTextMesh ui_power_value;
	public tk2dTextMesh ui_stability_value;
	public tk2dTextMesh ui_capacity_value;
	public tk2dTextMesh ui_zoom_value;
	public tk2dTextMesh txttime_power;
	public tk2dTextMesh txttime_stability;
	public tk2dTextMesh txttime_capacity;
	public tk2dTextMesh txttime_zoom;
	public GameObject btn_power;
	public GameObject btn_stability;
	public GameObject btn_capacity;
	public GameObject btn_zoom;

	void Start () {
		update_show_hide_buttons();
		updateWeaponTexts();
	}

	// an upgrade under way shows its countdown instead of its button; the last level has neither
	public void update_show_hide_buttons () {
		show_hide(btn_power, txttime_power, "power");
		show_hide(btn_stability, txttime_stability, "stability");
		show_hide(btn_capacity, txttime_capacity, "capacity");
		show_hide(btn_zoom, txttime_zoom, "zoom");
	}

	void show_hide (GameObject btn, tk2dTextMesh txttime, string mejora) {
		int id = WeaponsManager.id_arma_selected;
		// A nonzero future_weapon_ id _ upgrade _futurestatus pref marks an upgrade under way; a
		// missing key reads as 0, meaning none.
		bool pendiente = SaveLoadData.loadInt("future_weapon_" + id + "_" + mejora + "_futurestatus", 0) != 0;
		// The button shows only when nothing is pending and the saved level is below 4; level 4
		// with nothing pending hides both the button and the countdown.
		btn.SetActive(!pendiente && SaveLoadData.loadInt("status_weapon_" + id + "_" + mejora, 0) < 4);
		txttime.gameObject.SetActive(pendiente);
	}

	public void updateWeaponTexts () {
		// Must run first, because the labels read the selected_actual_ statics it fills.
		WeaponsManager.update_parameters_selected();
		ui_weapon_name.text = WeaponsManager.arma_name[WeaponsManager.id_arma_selected];
		// Each label needs Commit after its text changes for the mesh to show the new text.
		ui_weapon_name.Commit();
		ui_power_value.text = WeaponsManager.selected_actual_power + "";
		ui_power_value.Commit();
		ui_stability_value.text = WeaponsManager.selected_actual_stability + "";
		ui_stability_value.Commit();
		ui_capacity_value.text = WeaponsManager.selected_actual_capacity + "";
		ui_capacity_value.Commit();
		ui_zoom_value.text = WeaponsManager.selected_actual_zoom + "";
		ui_zoom_value.Commit();
	}

	void load_main_scene () {
		DeadHunter.press_android_button = false;
		Application.LoadLevel("main");
	}
}
