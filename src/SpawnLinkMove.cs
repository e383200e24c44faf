/*
 * Each frame, snaps this object's position onto linkTransform when one is assigned; without one,
 * the object stays where it is.
 */
using UnityEngine;

public class SpawnLinkMove : MonoBehaviour {
	
	public Transform linkTransform;
	Transform mytr;
	Vector3 initialpos_diference;
	
	void Start () {
		mytr = transform;
		if(linkTransform){
			initialpos_diference = mytr.position-linkTransform.position;
			Invoke("outtransform",0.5f);
		}
	}
	
	void outtransform(){
	}
	
	void Update () {
		if(linkTransform){
			mytr.position = linkTransform.position;
		}
	}
}
