using UnityEngine;

/// <summary>
/// In-game Facebook panel.
/// </summary>
public class DHFacebookInGame : MonoBehaviour {

	void Start () {
		DeadHunter.is_ui_window_opened = true;
	}

	void close()
	{
		DeadHunter.is_ui_window_opened = false;
		Destroy(gameObject);
	}
}
