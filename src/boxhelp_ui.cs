using UnityEngine;

/// <summary>
/// In-game help box: the game waits while it is open.
/// </summary>
public class boxhelp_ui : MonoBehaviour {

	void Start () {
		DeadHunter.is_ui_window_opened = true;
		Time.timeScale = 0f;
	}

	void close_box()
	{
		// Restores the game's own time scale rather than 1.
		Time.timeScale = DeadHunter.TimeScaleGame;
		DeadHunter.is_ui_window_opened = false;
		Destroy(gameObject);
	}
}
