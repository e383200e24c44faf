using UnityEngine;

/// <summary>
/// Welcome gift window; closing it opens the shop showing weapon 2.
/// </summary>
public class welcomegift : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		DeadHunter.is_ui_window_opened = true;
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	
	void close()
	{
		int idweapon = 2;
		
		// Cleared before loading the shop so other UI is not left blocked.
		DeadHunter.is_ui_window_opened = false;
		DeadHunter.shop_show_id_weapon = idweapon;
		Application.LoadLevel("tienda");
	}
	
}
