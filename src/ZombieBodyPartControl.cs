using UnityEngine;

/// <summary>
/// Empty component; it holds no state or behaviour.
/// </summary>
public class ZombieBodyPartControl : MonoBehaviour {


	
	void Start () {
	
	}
    // Update is called once per frame
    void Update () {
	
	}
}
