/*
 * Walks the player through the mission editor as a chain of steps: each step hides the previous
 * steps_tutorial panel, shows the next, re-enables only the editor controls it needs, and arms the
 * next step either on a tk2dUIItem OnRelease event or by polling the editor's selected points
 * every 0.1 s. The single button_item field holds whichever button is currently subscribed, so
 * each handler unsubscribes and clears it before another step subscribes. Spawn colliders are
 * narrowed to one id so only the expected point can be picked, and activarSpawns restores them all
 * at the end.
 */
using UnityEngine;

public class TutorialEditor : MonoBehaviour {
	
	public GameObject 	btn_addzombie;
	public GameObject 	btn_addhuman;
	public GameObject 	btn_savecharacter;
	
	ModeEditorLocal myeditor;
	tk2dUIItem button_item;
		
	public GameObject[] steps_tutorial;
	public GameObject step0a;

	void Start () {
		GetComponentes();
		// The flag is written at start, not on completion, so it is set even if the steps are
		// never finished.
		PlayerPrefs.SetInt("hidetutEditor",1); // desactiva el tut
	}
	
	void Update () {
	}
					
	/// <summary>
	/// Prefers the references held by a ModeEditorLocal in the scene and hides its controls so the
	/// steps can reveal them one by one; otherwise it falls back to fixed hierarchy paths, but
	/// every later step dereferences myeditor, so the editor must be present.
	/// </summary>
	void GetComponentes(){
		myeditor = GameObject.FindObjectOfType<ModeEditorLocal>();
		if(myeditor){
			btn_addzombie 		= myeditor.btn_addzombie;
			btn_addhuman 		= myeditor.btn_addhuman;
			btn_savecharacter 	= myeditor.btn_savecharacter;			
			myeditor.btn_addzombie.SetActive(false);
			myeditor.btn_addhuman.SetActive(false);		
			myeditor.btn_savemission.SetActive(false);		
			myeditor.ui_infopanel.SetActive(false);		
			myeditor.btn_back.SetActive(false);
			myeditor.ui_player_parameters.SetActive(false);
			myeditor.ui_zombielist_parameters.SetActive(false);
		}
		else{
			btn_addzombie 				= GameObject.Find("MODE_EDITOR/CameraGUIEditor/ui/upperleft/btn_newzombie");
			btn_addhuman 				= GameObject.Find("MODE_EDITOR/CameraGUIEditor/ui/upperleft/btn_newhuman");
			btn_savecharacter 					= GameObject.Find("MODE_EDITOR/CameraGUIEditor/ui/uidownright/ui_CHARACTER/btn_savezombie");			
		}		
	}
	
	/// <summary>
	/// Spawn children must be named by their integer id, since int.Parse throws on any other name;
	/// e.g. 106 leaves only the collider of spawn "106" enabled.
	/// </summary>
	void desactivarSpawnsMenos(int activarspawn){
		foreach(Transform myspawn in myeditor.spawn_container){
			int spawnid = int.Parse(myspawn.name);
			if(spawnid!=activarspawn){
				myspawn.collider.enabled = false;
			}
			else{
				myspawn.collider.enabled = true;
			}
		}
	}
	
	void activarSpawns(){
		foreach(Transform myspawn in myeditor.spawn_container){
			myspawn.collider.enabled = true;
		}
	}
	
	/// <summary>
	/// First step: flies the editor camera to the origin and waits for a release of the add-human
	/// button.
	/// </summary>
	void tutorial_1(){
		print ("+++ tutorial_1");
		step0a.SetActive(false);		
		steps_tutorial[0].SetActive(true);		
		myeditor.btn_addhuman.SetActive(true);		
		myeditor.CamEditorTBPan.FlyTo(new Vector3(0,0,0));
		button_item = btn_addhuman.GetComponentInChildren<tk2dUIItem>();
		button_item.OnRelease += tutorial_2;
	}
	
	void tutorial_2(){
		print ("+++ tutorial_2");		
		// Unsubscribing first keeps a repeated release from running this step again.
		button_item.OnRelease -= tutorial_2;
		button_item = null;
		
		steps_tutorial[0].SetActive(false);		
		steps_tutorial[1].SetActive(true);		
		
		desactivarSpawnsMenos(106);		
		// Polls every 0.1 s until spawn 106 shows up among the editor's selected points.
		InvokeRepeating("checkpoints_selected_0",0.1f,0.1f);
	}
	
	void checkpoints_selected_0(){
		foreach(int puntos in myeditor.points_selected){
			print ("puntos:" + puntos); // personaje zombie memoria
			if(puntos==106){
				// CancelInvoke stops later polls; the step then advances straight from this loop.
				CancelInvoke("checkpoints_selected_0");
				tutorial_3();				
			}
		}
	}
	
	void tutorial_3(){
		print ("+++ tutorial_3");			
		
		steps_tutorial[1].SetActive(false);
		steps_tutorial[2].SetActive(true);
		myeditor.btn_cancelsavecharacter.SetActive(false);
		
		// Subscribes only when a save button was found, either from the editor or the fallback
		// path.
		if(btn_savecharacter){
			button_item = btn_savecharacter.GetComponentInChildren<tk2dUIItem>();
			button_item.OnRelease += tutorial_4;
		}
		
		myeditor.btn_addhuman.SetActive(false);
	}
	
	void tutorial_4(){
		print ("+++ tutorial_4");		
		button_item.OnRelease -= tutorial_4;
		button_item = null;
		
		steps_tutorial[2].SetActive(false);
		steps_tutorial[3].SetActive(true);		
		myeditor.btn_addzombie.SetActive(true);		
		// The add-human button is hidden again 0.02 s later in tutorial_4b.
		Invoke("tutorial_4b",0.02f); 
		// button_item is reused right after being cleared, now for the add-zombie button.
		button_item = btn_addzombie.GetComponentInChildren<tk2dUIItem>();
		button_item.OnRelease += tutorial_5;
	}
	
	void tutorial_4b(){ // por el delay los botones no se activan/desactivan bien
		print ("+++ tutorial_4b");		
		myeditor.btn_addhuman.SetActive(false);
	}
	
	void tutorial_5(){
		print ("+++ tutorial_5");		
		myeditor.CamEditorTBPan.FlyTo(new Vector3(-13,0,10));
		
		button_item.OnRelease -= tutorial_5;
		button_item = null;

		steps_tutorial[3].SetActive(false);
		steps_tutorial[4].SetActive(true);		
				
		// Hides the whole character-parameters parent; tutorial_8 shows it again.
		myeditor.ui_character_parameters.transform.parent.gameObject.SetActive(false);		
		desactivarSpawnsMenos(219);		
		InvokeRepeating("checkpoints_selected_1",0.1f,0.1f);
	}
	
	void checkpoints_selected_1(){
		foreach(int puntos in myeditor.points_selected){
			print ("puntos:" + puntos); // personaje zombie memoria
			if(puntos==219){
				CancelInvoke("checkpoints_selected_1");
				tutorial_6();				
			}
		}
	}
	
	void tutorial_6(){
		print ("+++ tutorial_6");		
		myeditor.btn_cancelsavecharacter.SetActive(false);
		
		steps_tutorial[4].SetActive(false);
		steps_tutorial[5].SetActive(true);		
		// Selection order expected by the polling steps is 106, then 219, then 26, then 106 again.
		desactivarSpawnsMenos(26);
		
		InvokeRepeating("checkpoints_selected_2",0.1f,0.1f);
	}
	
	void checkpoints_selected_2(){
		foreach(int puntos in myeditor.points_selected){
			print ("puntos:" + puntos); // personaje zombie memoria
			if(puntos==26){
				CancelInvoke("checkpoints_selected_2");
				tutorial_7();				
			}
		}
	}
	
	void tutorial_7(){
		print ("+++ tutorial_7");		
		steps_tutorial[5].SetActive(false);
		steps_tutorial[6].SetActive(true);		
		
		desactivarSpawnsMenos(106);		
		InvokeRepeating("checkpoints_selected_3",0.1f,0.1f);
	}
		
	void checkpoints_selected_3(){
		foreach(int puntos in myeditor.points_selected){
			print ("puntos:" + puntos); // personaje zombie memoria
			if(puntos==106){
				CancelInvoke("checkpoints_selected_3");
				tutorial_8();				
			}
		}
	}
	
	void tutorial_8(){
		print ("+++ tutorial_8");		
		
		myeditor.ui_character_parameters.transform.parent.gameObject.SetActive(true);		
		steps_tutorial[6].SetActive(false);
		steps_tutorial[7].SetActive(true);		
		// Disabling the collider as well as hiding the object keeps the cancel button from being
		// pressed during this save; tutorial_9 turns the collider back on.
		myeditor.btn_cancelsavecharacter.collider.enabled = false;
		myeditor.btn_cancelsavecharacter.SetActive(false);		
		
		if(btn_savecharacter){
			button_item = btn_savecharacter.GetComponentInChildren<tk2dUIItem>();
			button_item.OnRelease += tutorial_9;
		}
	}
		
	void tutorial_9(){
		print ("+++ tutorial_9");		
		myeditor.btn_cancelsavecharacter.collider.enabled = true;
		button_item.OnRelease -= tutorial_9;
		button_item = null;
	
		// Restores the player and zombie-list panels that GetComponentes hid.
		myeditor.ui_player_parameters.SetActive(true);
		myeditor.ui_zombielist_parameters.SetActive(true);		
		
		steps_tutorial[7].SetActive(false);
		steps_tutorial[8].SetActive(true);		
	}
	
	/// <summary>
	/// Restores the back, add and save-mission buttons hidden in GetComponentes.
	/// </summary>
	void tutorial_10(){
		print ("+++ tutorial_10");		
		myeditor.btn_back.SetActive(true);
		
		myeditor.btn_addzombie.SetActive(true);		
		myeditor.btn_addhuman.SetActive(true);		
		myeditor.btn_savemission.SetActive(true);
		
		steps_tutorial[8].SetActive(false);
		steps_tutorial[9].SetActive(true);
	}
	
	/// <summary>
	/// Final step: re-enables every spawn collider and the info panel, and leaves no tutorial panel
	/// shown.
	/// </summary>
	void tutorial_11(){
		print ("+++ tutorial_11");		
		activarSpawns();		
		myeditor.ui_infopanel.SetActive(true);			
		
		steps_tutorial[9].SetActive(false);
	}
}
