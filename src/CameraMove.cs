/*
 * Turns finger drags into camera pitch and yaw with roll kept at zero, and slides the object
 * sideways every frame while a move direction is set.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {

	Camera mycam;
	int ismove = 0;
	bool isfingerdown = false;
	Vector2 initialpos;
	public Vector2 stability = new Vector2(0.5f,0.5f);

	void Start () {
		mycam = GetComponent<Camera>();
	}

	void Update () {
		if(ismove != 0){
			// ismove is -1, 0 or 1, so x shifts 0.1 units per frame in that direction.
			transform.position += new Vector3(1f*0.1f*ismove,0,0);
		}	
	}

	void OnFingerDown(FingerDownEvent e){
		initialpos = e.Finger.StartPosition;
		Debug.Log("finger:"+initialpos.ToString());	
	}

	void OnFingerUp(FingerUpEvent e){
	}

	void OnFingerMove(FingerMotionEvent e){
		float speed = 0.2f;
		if(DeadHunter.iszoom == true){
			speed = 0.025f;
		}
		// A 10-pixel vertical drag pitches 2 degrees, or 0.25 while zoomed.
		mycam.transform.Rotate(Vector3.left,e.Finger.DeltaPosition.y*speed);
		mycam.transform.Rotate(Vector3.up,e.Finger.DeltaPosition.x*speed);
		mycam.transform.eulerAngles = new Vector3(mycam.transform.eulerAngles.x,mycam.transform.eulerAngles.y,0);
		
	}
	void StartMoveLeft(){
		ismove = -1;
	}
	void StartMoveRight(){
		ismove = 1;
	}
	void StopMove(){
		ismove = 0;
	}
}
