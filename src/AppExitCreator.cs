/*
 * Creates one persistent AppExit from the prefab if none exists yet, then destroys itself.
 */
using UnityEngine;

public class AppExitCreator : MonoBehaviour {

	public GameObject AppExitPrefab;
	 
	void Start () {
		
		AppExit appexit = FindObjectOfType<AppExit>();

		if(!appexit){
			
			GameObject go = Instantiate(AppExitPrefab) as GameObject;
			go.name = "AppExit";
			
		}

		
		Destroy(gameObject);
		
	}

}
