using UnityEngine;

/// <summary>
/// Menu tutorial hints: mode 1 to 4 (chosen by MenuControl from the last mission unlocked) shows its hint.
/// </summary>
public class ModeTutorial : MonoBehaviour {

	public GameObject[] tutorial_menu;

	public void ActivarTutorialMenu (int mode) {
		for (int i = 0; i < tutorial_menu.Length; i++) {
			tutorial_menu[i].SetActive(i == mode - 1);
		}
	}
}
