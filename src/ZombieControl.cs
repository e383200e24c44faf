/*
 * Walks a zombie toward its target each frame until it dies, and adds hit damage on a 0 to 100
 * scale shown by a progress bar. On the hit that would reach 100, it turns the listed bones into a
 * ragdoll joined by CharacterJoints and pushes the hit bone. Death then runs on timers: 4 seconds
 * later every child Rigidbody is frozen, and 3 seconds after that the object is destroyed.
 * activaBody is the entry point for hits, while desactivaBody and hidemutante run only through
 * Invoke by name.
 */
using UnityEngine;

public class ZombieControl : MonoBehaviour {

public bool ishuman;
Transform tr;
public Transform targetOftheZombie;
public float speed=2;
public float damage;
public bool isdead;
public Animation animation;

public Transform centro;
public Transform cadera1;
public Transform cadera2;
public Transform pierna1;
public Transform pierna2;
public Transform pecho;
public Transform cuello;
public Transform hombro1;
public Transform hombro2;
public bool isRigidbodyActivated;
public tk2dUIProgressBar progressBar;

// Use this for initialization
void Start () {
        tr = transform;
        // The bar starts full and hidden, and the first non-lethal hit shows it.
        progressBar.Value = 1f;
        progressBar.gameObject.SetActive(false);
        
    }
	
	// Update is called once per frame
void Update () {
	if(targetOftheZombie&& !isdead){
        // Uses the target's x and z with this zombie's own height, so it neither climbs nor tilts
        // toward the target.
        Vector3 myVector3 = new Vector3(targetOftheZombie.position.x, tr.position.y, targetOftheZombie.position.z);
            transform.position = Vector3.MoveTowards(transform.position, myVector3, Time.deltaTime * speed);
            transform.LookAt(myVector3);
		}
    }

void changespeed(float newspeed){
	speed = newspeed;
	}

 public void tellme(string mytext)
  {
    Debug.Log("Herido en: " + mytext);
  }

    public void changeSpeedAndAnimation(float newspeed, float speedanimation){
		
	changespeed(newspeed);

    // Iterating an Animation yields each clip's AnimationState, so every clip gets the new
    // playback speed.
    foreach (AnimationState state in animation) {
        state.speed = speedanimation;
    }
	}



	void desactivaBody(){
        Rigidbody [] allbones = gameObject.GetComponentsInChildren<Rigidbody>();
 
    	 // Covers every Rigidbody under the object, not only the ragdoll bones; making them
    	 // kinematic stops them from reacting to forces.
    	 foreach(Rigidbody child in allbones){
            child.transform.rigidbody.Sleep();
            child.transform.rigidbody.isKinematic=true;
            
        
            }
        Invoke("hidemutante",3f);
       
	}
    void hidemutante() {
        Destroy(gameObject);
    }


    public void activaBody(float damageShoot, float multiplier, Vector3 fuerza, Transform objeto, Vector3 punto)
    {
       

            // Projected total after this hit. With damage 60, multiplier 0.5 and shot 50, it gives
            // 85, which is stored, and the bar shows 0.15. A later 30-point hit makes 115 and
            // kills, and damage stays at 85.
            float damage2 = (multiplier * damageShoot) + damage;
            if (damage2 < 100)
            {
                damage += multiplier * damageShoot;
                progressBar.gameObject.SetActive(true);
                progressBar.Value = 1- (damage * .01f);
            }
            else
            {
                progressBar.Value = 0;
                // Keeps a second lethal hit from adding components again and restarting the
                // timers.
                if (!isRigidbodyActivated) {
                    isRigidbodyActivated = true;
                    // Each bone gets its Rigidbody before any joint connects to it. The hips,
                    // chest and shoulders hang from centro, the legs from their hip, and the neck
                    // from the chest.
                    centro.gameObject.AddComponent("Rigidbody");
                    cadera1.gameObject.AddComponent("Rigidbody");
                    CharacterJoint codocadera1 = cadera1.gameObject.AddComponent("CharacterJoint") as CharacterJoint;
                    codocadera1.connectedBody = centro.rigidbody;
                    cadera2.gameObject.AddComponent("Rigidbody");
                    CharacterJoint codocadera2 = cadera2.gameObject.AddComponent("CharacterJoint") as CharacterJoint;
                    codocadera2.connectedBody = centro.rigidbody;
                    pierna1.gameObject.AddComponent("Rigidbody");
                    CharacterJoint codocadera1pierna = pierna1.gameObject.AddComponent("CharacterJoint") as CharacterJoint;
                    codocadera1pierna.connectedBody = cadera1.rigidbody;
                    pierna2.gameObject.AddComponent("Rigidbody");
                    CharacterJoint codocadera2pierna = pierna2.gameObject.AddComponent("CharacterJoint") as CharacterJoint;
                    codocadera2pierna.connectedBody = cadera2.rigidbody;
                    pecho.gameObject.AddComponent("Rigidbody");
                    CharacterJoint paracodocadera = pecho.gameObject.AddComponent("CharacterJoint") as CharacterJoint;
                    paracodocadera.connectedBody = centro.rigidbody;

                    cuello.gameObject.AddComponent("Rigidbody");
                    CharacterJoint codocadera2cuello = cuello.gameObject.AddComponent("CharacterJoint") as CharacterJoint;
                    codocadera2cuello.connectedBody = pecho.rigidbody;
                    hombro1.gameObject.AddComponent("Rigidbody");
                    CharacterJoint codocadera1hombro = hombro1.gameObject.AddComponent("CharacterJoint") as CharacterJoint;
                    codocadera1hombro.connectedBody = centro.rigidbody;
                    hombro2.gameObject.AddComponent("Rigidbody");
                    CharacterJoint codocadera2hombro = hombro2.gameObject.AddComponent("CharacterJoint") as CharacterJoint;
                    codocadera2hombro.connectedBody = centro.rigidbody;
                    // objeto must carry a Rigidbody by now, such as one of the bones above; the
                    // impulse is 20 times fuerza, applied at punto.
                    objeto.rigidbody.AddForceAtPosition(20 * fuerza, punto, ForceMode.Impulse);

                    animation.Stop();
                    // Setting isdead stops Update from moving the body while it falls.
                    isdead = true;
                    Invoke("desactivaBody", 4f);
                }
            }
      
    }
}
