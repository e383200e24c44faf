using UnityEngine;

public class TriggerLinkBarco : MonoBehaviour {
	BoxCollider mycollider;
	public Transform linkTransform;
	float timetohide = 2;
	
	void Start () {
		mycollider = GetComponent<BoxCollider>();
		// The trigger only links during its first timetohide seconds, or until one character has
		// been linked.
		Invoke("hidecollider",timetohide);
	}
	
	void Update () {
	}
	
	void hidecollider(){
		mycollider.enabled = false;
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer==13){ //zombie layer
			// si el zombie al que esta unido el trigger es el mismo soporte trigger
			PersonControl2 p = other.transform.root.GetComponent<PersonControl2>();
			// Dead characters and triggers with no linkTransform are ignored.
			if(p && !p.isdead && linkTransform){
				// crear un ninot
				GameObject go = new GameObject();
				go.name = "linkbarco";
				go.transform.position = transform.position;
				p.barcotransf = go.transform;
				p.islinktobarco = true;
				// The new object is its own root, so this parents it under linkTransform.
				go.transform.root.parent = linkTransform;
				
				hidecollider();
			}
		}
	}
}
