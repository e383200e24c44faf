using UnityEngine;
using System.Collections;

/// <summary>
/// Loading screen: shows the loading text and loads the level.
/// </summary>
public class ui_loading_scene : MonoBehaviour {

	public GameObject loading_panel;
	public tk2dTextMesh loading_text;

	void Start () {
		loading_panel.SetActive(false);
	}

	public void LoadScene (string scene) {
		DeadHunter.is_ui_window_opened = false;
		loading_panel.SetActive(true);
		loading_text.text = LoadLanguage.gettext("LOADING") + "...";
		loading_text.Commit();
		StartCoroutine(load(scene));
	}

	IEnumerator load (string scene) {
		yield return 0;
		yield return Application.LoadLevelAsync(scene);
	}
}
