using UnityEngine;

/// <summary>
/// Shows the saved count of one consumable (spankys, bullets_hollow, radarcells, dogs_received)
/// on the text mesh of the same object.
/// </summary>
public class ui_consumibles : MonoBehaviour {

	public string consumible = "spankys";

	void Start () {
		update_values();
	}

	public void update_values () {
		tk2dTextMesh texto = GetComponent<tk2dTextMesh>();
		texto.text = SaveLoadData.loadInt(consumible, 0) + "";
		texto.Commit();
	}
}
