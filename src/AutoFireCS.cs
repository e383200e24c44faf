using UnityEngine;

/// <summary>
/// The player's in-game controller: the parts the screens reach (UI camera, zombie panel,
/// power-up dialogs, move sensitivity), pause and the power-up dialogs' "no".
/// </summary>
public class AutoFireCS : MonoBehaviour {

	public Camera camaraUI;
	public GameObject zombies_uipanel_obj;
	public GameObject ui_aceptar_powerup;
	public GameObject ui_comprar_mas;
	public float move_sensibilidad;

	void Awake () {
		ui_aceptar_powerup.SetActive(false);
		ui_comprar_mas.SetActive(false);
		move_sensibilidad = SaveLoadData.loadFloat("move_sensibilidad", DeadHunter.move_sensibilidad_default);
	}

	/// <summary>
	/// Opens the pause screen; ControlPause freezes the game.
	/// </summary>
	void pause () {
		if(FindObjectOfType<ControlPause>())
			return;
		Instantiate(Resources.Load("Prefabs/ui_pause"));
	}

	/// <summary>
	/// Closes the power-up dialogs, which hold the game stopped, and lets it run again.
	/// </summary>
	void no_activate_powerup () {
		ui_aceptar_powerup.SetActive(false);
		ui_comprar_mas.SetActive(false);
		DeadHunter.is_ui_window_opened = false;
		Time.timeScale = DeadHunter.TimeScaleGame;
	}
}
