/*
 * A box trigger, live only for its first half second, that hands a non-dead character on layer 13
 * to linkTransform's movement, optionally with rotation and registration on an AICar, then
 * switches itself off.
 */
using UnityEngine;

public class TriggerLinkCar : MonoBehaviour {
	BoxCollider mycollider;
	public Transform linkTransform;
	public bool linkRotation;
	public bool linktoAICar;
	public AICar myAICar;
	
	float timetohide = 0.5f;
	
	void Start () {
		mycollider = GetComponent<BoxCollider>();
		Invoke("hidecollider",timetohide);
	}
	
	void Update () {
	}
	
	void hidecollider(){
		if(mycollider)
			mycollider.enabled = false;
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer==13){ //zombie layer
			// si el zombie al que esta unido el trigger es el mismo soporte trigger
			PersonControl2 p = other.transform.root.GetComponent<PersonControl2>();
			if(p && !p.isdead &&linkTransform){
				p.linkRotationBool = linkRotation;
				p.linkMovementTransform = linkTransform;
				p.linkMovementBool = true;
				// Disabling the collider here stops any later character from being linked.
				hidecollider();
				// myAICar must be assigned whenever linktoAICar is set.
				if(linktoAICar)
					myAICar.zombies_subidos.Add(p);
			}
		}
	}
}
