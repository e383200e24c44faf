/*
 * Shows and adjusts movement sensitivity as a bar of lit segments. Start loads the saved value;
 * the increase and decrease handlers step it by move_sensibilidad_scalon within ten levels, and
 * update_sensibilidad redraws the bar, saves the value and pushes it to the AutoFireCS in the
 * scene.
 */
using UnityEngine;

public class ui_sensiblidad_desp : MonoBehaviour {
	
	public Transform sensibilidad_container;
	
	float sensi;
	
	// Use this for initialization
	void Start () {
	
		sensi = SaveLoadData.loadFloat("move_sensibilidad",DeadHunter.move_sensibilidad_default);
		update_sensibilidad(sensi);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void aumenta_sensibilidad()
	{
		// Upper bound is nine steps above the minimum, giving ten levels with indices 0 to 9.
		sensi = Mathf.Min(sensi + DeadHunter.move_sensibilidad_scalon, DeadHunter.move_sensibilidad_min+DeadHunter.move_sensibilidad_scalon*9);
		
		update_sensibilidad(sensi);
	}
	
	void reduce_sensiblidad()
	{
		sensi = Mathf.Max(sensi - DeadHunter.move_sensibilidad_scalon, DeadHunter.move_sensibilidad_min);
		
		update_sensibilidad(sensi);
	}
	
	void update_sensibilidad(float counter)
	{
		
		// Converts the value to a level index; e.g. min 1, step 0.5, value 2 gives index 2, so the
		// first three children are lit.
		counter = Mathf.Round( (counter-DeadHunter.move_sensibilidad_min) /  DeadHunter.move_sensibilidad_scalon);
		
		int it=0;
		foreach (Transform child in sensibilidad_container)
		{
			if(counter>=it)
			{
				child.renderer.enabled = true;
			}
			else
			{
				child.renderer.enabled = false;
			}
			it=it+1;
		}
		
		// Saves the field sensi, not the rounded index held in counter.
		SaveLoadData.saveFloat("move_sensibilidad",sensi, false);
		
		AutoFireCS myAutofireCS = (AutoFireCS)GameObject.FindObjectOfType(typeof(AutoFireCS));
		
		if(myAutofireCS)
		{
			myAutofireCS.move_sensibilidad = sensi;
		}
		
		Debug.Log("sensi:"+sensi);
		
	}
	
	
}
