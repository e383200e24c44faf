/*
 * Makes an object bob up and down on a sine wave around its start position. It either sways its
 * rotation around the start angles by rotationangle or, with addRandomRotation, eases toward a new
 * random tilt of up to 30 degrees on x and z, picked every second.
 */
using UnityEngine;

public class ojos : MonoBehaviour {

	private Transform tr;
	public float amplitud = 1f;
	public float velocidad = 1f;
	public float velocidadrotation = 1f;
	public Vector3 rotationangle;
	private Vector3 originalpos;
	private Vector3 orginalRotation;
	public bool addRandomRotation = false;
	private Vector3 targetRotation;
	
	void Start () 
	{
		tr = transform;
		originalpos = tr.position;
		orginalRotation = tr.localEulerAngles;
		
		if(addRandomRotation){
		InvokeRepeating("chage",Random.Range(0.5f, 1.5f),1);}
	}
	
	void chage()
	{
		targetRotation = new Vector3(Random.Range(-30, 30), 0, Random.Range(-30, 30));
	}
	
	void Update () 
	{
	
		tr.position=new Vector3(originalpos.x,originalpos.y+amplitud*Mathf.Sin(Time.time*velocidad),originalpos.z);
		
		if(addRandomRotation){
		
		tr.localRotation = Quaternion.Lerp(tr.localRotation, Quaternion.Euler(targetRotation), Time.deltaTime*(10f) );
		}
		else
		{
		tr.localEulerAngles=orginalRotation+new Vector3(rotationangle.x*Mathf.Sin(Time.time*velocidadrotation),rotationangle.y*Mathf.Sin(Time.time*velocidadrotation),rotationangle.z*Mathf.Sin(Time.time*velocidadrotation));
		}
	}
}
