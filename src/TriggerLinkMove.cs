using UnityEngine;

public class TriggerLinkMove : MonoBehaviour {
	BoxCollider mycollider;
	public Transform linkTransform;
	public bool linkRotation;
	float timetohide = 2;
	
	/// <summary>
	/// Links are accepted for two seconds after start, or until the first link.
	/// </summary>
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
				// The character follows this trigger's own transform; linkTransform only has to be
				// set for the link to happen.
				p.linkMovementTransform = transform;
				p.linkMovementBool = true;
				hidecollider();
			}
		}
	}
}
