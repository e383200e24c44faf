using UnityEngine;

/// <summary>
/// Box of the missions screen that asks to accept the chosen mission.
/// </summary>
public class ui_box_aceptarmision : MonoBehaviour {

	void Start () {
		DeadHunter.is_ui_window_opened = true;
	}

	void press_close()
	{
		DeadHunter.is_ui_window_opened = false;
		Destroy(gameObject);
	}
}
