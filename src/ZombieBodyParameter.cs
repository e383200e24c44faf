/*
 * Picks this body zone's damage multiplier in Awake from zone_body, replacing any value set in the
 * Inspector.
 */
using UnityEngine;

public class ZombieBodyParameter : MonoBehaviour {

public int zone_body;
public float damage_multiplier=1;

	// Use this for initialization
	void Awake () {

	// Zone 1 gives 1, zone 3 gives 0.75 and zone 4 gives 0.3; zone 2 and every other value give
	// 0.5.
	switch(zone_body)
	{
        case 1:
            damage_multiplier = 1;
            break;
            case 2:
            damage_multiplier = 350f/700f;
            break;
            case 3:
            damage_multiplier = 0.75f;
            break;
            case 4:
            damage_multiplier = 0.3f;
            break;
            default:
            damage_multiplier = 350f/700f;
            break;

	}

	}
	
	void Start () {

	}
    void Update() {
	
	}
}
