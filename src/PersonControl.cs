/*
 * Drives one human or zombie character. Each frame it slides toward its target on its own height,
 * facing it. Type 0 characters also keep picking random clips. Hits from activaBody add damage to
 * a progress bar. A hit that would bring damage to 100 turns the bones into a jointed ragdoll,
 * pushes the struck part and marks the character dead. Four seconds later the bodies are frozen,
 * and three seconds after that the object is destroyed.
 */
using UnityEngine;

public class PersonControl : MonoBehaviour {

	public int person_actual_type; //0 es humano 1 es zombie humano  2 es zombie.
	public Transform targetOfthePerson;
	public float speed=2.0f;
	public float damage;
	public bool ishuman;
	public bool isdead;
	private Animation anim;			  
	private string[] animations_names;
	private Transform tr;
	
	//comun del 0
	int [] default_anims_type_0 = new int[3] {1,3,5} ; 
	

	//PIERNAS
	
	public Transform centro;
	
	public Transform cadera1;
	
	public Transform cadera2;
	
	public Transform pierna1;
	
	public Transform pierna2;
	//CUERPO
	
	public Transform pecho;
	
	public Transform cuello;
	//CABEZA
	public Transform hombro1;
	
	public Transform hombro2;

	public bool isRigidbodyActivated;
	public tk2dUIProgressBar progressBar;
	void Start() {

		tr = transform;
		
		anim         = GetComponent<Animation>();
	
		// Clip names are stored in the order the Animation component enumerates its states; the
		// indexes 1, 3 and 5 used for type 0 point into this order, so such a character needs more
		// than five clips.
		animations_names = new string[anim.GetClipCount()];
	
		int i =0;
		foreach (AnimationState state in anim) {
			animations_names[i]=state.name;
			i++;
		}

		// The health bar starts full and stays hidden until the first hit that does not kill.
		progressBar.Value = 1;
		
		progressBar.gameObject.SetActive(false);
		check_person_type();

	}
	
	void  Update () 
	{
		if(targetOfthePerson  && isdead == false)
		{
			
			Vector3 aim        = targetOfthePerson.position  ;
			// Uses the character's own y so it neither climbs nor tilts toward a higher or lower
			// target; LookAt below uses the same point.
			Vector3 aim_height = new Vector3(aim.x , tr.position.y, targetOfthePerson.position.z );
			
			transform.position = Vector3.MoveTowards (  transform.position, aim_height,  Time.deltaTime * speed);
		
			transform.LookAt(aim_height);
		}
		
		
	
		
		if(person_actual_type == 0 && isdead == false)
		{
			if(!anim.isPlaying)
			{
				
				//animacion random :
				
				
				int random_action      =  Random.Range(0, default_anims_type_0.Length); // nota el 1 es exclusivo creo
				// Random.Range with ints excludes the upper bound, so this picks 0, 1 or 2.
				int animation_playing  =  default_anims_type_0[random_action];
				
				anim.PlayQueued(animations_names[animation_playing]);
			}
	
		}
	
	}
	
	
	void check_person_type()
	{
		
		// Types 0 and 1 stand still and type 2 walks at 0.5; any other value keeps the speed set
		// in the inspector and starts no clip here.
		switch (person_actual_type)
		{
		case 0:
			
		 //humano marcha civil!
			
			speed =	0;
			ishuman=true;
			
			break;
		case 1:
			
			speed =	0;
			//humano con cabeza CACHUCHA
			
			
			anim.Play("humano_cabezazombie");
			anim.PlayQueued("idle");
			break;
			
		case 2:
			
			speed =	0.5f; // velocidad al correr
			
			
			//zombie pp
			
			
			anim.Play("zombie_anda");
			break;

		}
	}
	

	void changespeed(float newspeed){
		speed = newspeed;
		
	}
	
	public void tellme(string mytext){
		
		Debug.Log("Herido en: "+mytext);
	}
	
	
	public void changeSpeedAndAnimation(float newspeed, float speedanimation){
		

		changespeed(newspeed);
		
		foreach (AnimationState state in anim) {
			state.speed = speedanimation;
			
		}
			
		
		
	}
	
	
	void desactivaBody () {
		Rigidbody[] rigT;
		rigT =	gameObject.GetComponentsInChildren<Rigidbody>();
		
		foreach (Rigidbody obj in rigT)
			{
		
				obj.transform.rigidbody.Sleep();
				obj.transform.rigidbody.isKinematic=true;
			}	
			Invoke("hidemutante", 3.0f);
			
	}
	
	void hidemutante(){
		Destroy(gameObject);
	}
	
	public void activaBody (float damageShoot, float multiplier, Vector3 fuerza , Transform objeto ,Vector3 punto) {
		// Example: damage 60, shot 10, multiplier 2 gives 80, so damage becomes 80 and the bar
		// 0.2; with shot 20 it gives 100, which is lethal and leaves damage unchanged.
		float tmpdamage = multiplier * damageShoot + damage;
		if(tmpdamage < 100) {
			damage += multiplier * damageShoot;
			
			progressBar.gameObject.SetActive(true);
			progressBar.Value = 1 - damage * 0.01f ;
			return;
		}
		progressBar.Value =0;
		// The flag keeps later hits on a dead body from adding a second set of rigidbodies and
		// joints.
		if (! isRigidbodyActivated) {
			isRigidbodyActivated = true;
			// Hips, chest and shoulders join to the centre, legs to their hips and the neck to the
			// chest; each parent gets its Rigidbody before a child joint connects to it.
			centro.gameObject.AddComponent ("Rigidbody");
			cadera1.gameObject.AddComponent ("Rigidbody");
			CharacterJoint placadera1 = cadera1.gameObject.AddComponent ("CharacterJoint") as CharacterJoint;
			placadera1.connectedBody = centro.rigidbody;
			cadera2.gameObject.AddComponent ("Rigidbody");
			CharacterJoint placadera2 = cadera2.gameObject.AddComponent ("CharacterJoint") as CharacterJoint;
			placadera2.connectedBody = centro.rigidbody;
			pierna1.gameObject.AddComponent ("Rigidbody");
			CharacterJoint  ppierna1 = pierna1.gameObject.AddComponent ("CharacterJoint") as CharacterJoint;
			ppierna1.connectedBody = cadera1.rigidbody;
			pierna2.gameObject.AddComponent ("Rigidbody");
			CharacterJoint ppierna2 = pierna2.gameObject.AddComponent ("CharacterJoint") as CharacterJoint;
			ppierna2.connectedBody = cadera2.rigidbody;
			pecho.gameObject.AddComponent ("Rigidbody");
			CharacterJoint ppecho = pecho.gameObject.AddComponent ("CharacterJoint") as CharacterJoint;
			ppecho.connectedBody = centro.rigidbody;
			cuello.gameObject.AddComponent ("Rigidbody");
			CharacterJoint  pcuello = cuello.gameObject.AddComponent ("CharacterJoint") as CharacterJoint;
			pcuello.connectedBody = pecho.rigidbody;
			hombro1.gameObject.AddComponent ("Rigidbody");
			CharacterJoint phombro1 = hombro1.gameObject.AddComponent ("CharacterJoint") as CharacterJoint;
			phombro1.connectedBody = centro.rigidbody;
			hombro2.gameObject.AddComponent ("Rigidbody");
			CharacterJoint phombro2 = hombro2.gameObject.AddComponent ("CharacterJoint") as CharacterJoint;
			phombro2.connectedBody = centro.rigidbody;
			// objeto must carry a Rigidbody here, such as one of the bones just given one; it gets
			// an impulse of 20 times fuerza at punto.
			objeto.rigidbody.AddForceAtPosition ((20 * fuerza), punto,ForceMode.Impulse);
			anim.Stop();
			isdead = true;
			
			
			// desactivaBody then schedules destruction three seconds later, seven seconds after
			// the killing hit.
			Invoke("desactivaBody", 4.0f);
		}
		}
	
}
