/*
 * Moves the cutter three units back along this object's facing over a quarter second, then hides
 * it two seconds after start.
 */
using UnityEngine;

public class cuttermove : MonoBehaviour {
	public Transform cutter;
	float tiempodelay;
	void Start () {
		Vector3 tgtpos=transform.position - transform.forward*3;
		iTween.MoveTo(cutter.gameObject,iTween.Hash("position", tgtpos,"time", 0.25f,"delay",tiempodelay, "easetype", "linear"));
		Invoke("avanza",2);
	}
	void avanza(){
		cutter.gameObject.SetActive(false);
	}
	// Update is called once per frame
	void Update () {

	}
}
