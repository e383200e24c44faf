using UnityEngine;

/// <summary>
/// The missions screen: back returns to the main menu.
/// </summary>
public class MissionControl : MonoBehaviour {

	void atras () {
		Application.LoadLevel("main");
	}
}
