using UnityEngine;

/// <summary>
/// Puts the text of textKey in the current language on the text mesh of the same object.
/// </summary>
public class SetLanguageText : MonoBehaviour {

	public string textKey;

	void Start () {
		LoadLanguage.OnLanguageChange += updatetext;
		updatetext();
	}

	public void updatetext () {
		tk2dTextMesh texto = GetComponent<tk2dTextMesh>();
		texto.text = LoadLanguage.gettext(textKey);
		texto.Commit();
	}

	void OnDestroy () {
		LoadLanguage.OnLanguageChange -= updatetext;
	}
}
