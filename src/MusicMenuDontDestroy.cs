using UnityEngine;

public class MusicMenuDontDestroy : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Removes an existing "MusicMenu" object, then renames this one so later menu scenes find
		// no "MusicMenu" and keep this copy.
		GameObject go = GameObject.Find ("MusicMenu");
		if (go != null) {
			Destroy (go);
		}
		name = "MusicMenuClone";
			
		// The "room" scene gets no menu music; every other scene keeps this object alive across
		// loads.
		if(Application.loadedLevelName == "room")
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad (gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
