using UnityEngine;

public class MusicControl : MonoBehaviour {
	
	private AudioSource myaudio;
	public AudioClip[] clips;
	
	void Awake ()
	{
		myaudio = GetComponent<AudioSource>();
		if (myaudio)
		{
			// Random.Range with int arguments excludes the max, so any index fits; an empty clips
			// array would throw here.
			int random = Random.Range(0, clips.Length);
			myaudio.clip = clips[random];		
		}
	}

	// Use this for initialization
	void Start () {
	

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
