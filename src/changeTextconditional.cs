using UnityEngine;

/// <summary>
/// Label whose text depends on the selected weapon: the capacity of weapon 5 is its range.
/// </summary>
public class changeTextconditional : MonoBehaviour {

	public tk2dTextMesh texto;
	public int id_weapon = 5;
	public string textKey = "CAPACIDAD";
	public string textKeyConditional = "RANGO";

	public void UpdateText () {
		texto.text = LoadLanguage.gettext(WeaponsManager.id_arma_selected == id_weapon ? textKeyConditional : textKey);
		texto.Commit();
	}
}
