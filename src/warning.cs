/*
 * Flashes an alert sprite by fading and growing it on a fixed timer. Start gathers every child
 * renderer and hides them; activate shows them and runs updating every 0.05 s, and deactivate
 * hides them and stops it. Once DeadHunter.status_game is 99, updating sets isvisible false and
 * nothing here sets it back, so the renderers stay hidden.
 */
using UnityEngine;

public class warning : MonoBehaviour {
	
	public tk2dSprite alert;
	
	public Renderer[] objects;
	
	float counter;
	
	public bool isactive = false;
	
	public float frecuencia = 0.05f;
	public float distance = 20f;
	
	public bool isvisible = true;
	public bool isscale = true;
	// Use this for initialization
	void Start () {
		objects = GetComponentsInChildren<Renderer>();
		
		deactivate();
	}
	
	public void activate()
	{
		isactive = true;
		
		foreach(Renderer rend in objects)
		{
			if(isvisible)
			{
				rend.enabled = true;
			}
			else
			{
				rend.enabled = false;
			}
		}
		
		
		InvokeRepeating("updating",0.05f,0.05f);
		
	}
	
	public void deactivate()
	{
		foreach(Renderer rend in objects)
		{
			rend.enabled = false;
		}
		CancelInvoke("updating");
		isactive = false;
	}
	
	void updating()
	{
		if(DeadHunter.status_game == 99)
		{
			
			isvisible = false;
			
		}
		
		// frecuencia is recomputed from distance every tick: distance 20 gives 0.05 per tick, so
		// one cycle takes 20 ticks, about one second.
		frecuencia = 1/distance; 
		counter+= frecuencia;
		
		
		if(counter>=1){
			counter = 0;
		}
		Color mycolor2= new Color(1.0f,1.0f,1.0f,1.0f-counter);
		Color mycolor = new Color(1.0f,1.0f,1.0f,1.0f-counter);
		
		// Scale is 1.5 plus half of counter, growing from 1.5 toward 2 as alpha falls from 1
		// toward 0.
		float bigscale = 1.5f + 0.5f * (1f-mycolor2.a);
		
		
		
		if(isvisible)
		{
			alert.color = mycolor;
		
			foreach(Renderer rend in objects)
			{
				rend.enabled = true;
			}
			
			if(isscale)
			{
				alert.scale = new Vector3(bigscale,bigscale,bigscale);
			}
		}
		else
		{
			foreach(Renderer rend in objects)
			{
				rend.enabled = false;
			}
		}
	
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
