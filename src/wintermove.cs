/*
 * Sways the object in x and z around its start position, up to 5 units each way, each axis at its
 * own random speed.
 */
using UnityEngine;

public class wintermove : MonoBehaviour {
	
	Vector3 initialpos;
	
	Vector3 sesgo = new Vector3(5,0,5);
	
	float multiplicadorX = 1f;
	float multiplicadorY = 1f;
	// Use this for initialization
	void Start () {
	
		initialpos = transform.position;
		
		// Speeds from 0.75 to 1.5 give sway periods from about 8.4 down to 4.2 seconds.
		multiplicadorX = Random.Range(0.75f, 1.5f);
		multiplicadorY = Random.Range(0.75f, 1.5f);		
	}
	
	// Update is called once per frame
	void Update () {
		
		float x =Mathf.Sin(	Time.timeSinceLevelLoad * multiplicadorX) * sesgo.x;
		
		float z =Mathf.Sin(	Time.timeSinceLevelLoad * multiplicadorY) * sesgo.z;
	
		transform.position = initialpos + new Vector3(x,0,z);
	}
}
