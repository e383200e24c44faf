/*
 * Applies the global music volume to this object's AudioSource. Zero mutes it. Any other value
 * unmutes it and restarts playback, fading up from silence over two seconds with iTween.
 */
using UnityEngine;

public class MusicVolume : MonoBehaviour
{

	private AudioSource myaudio;
	
	// Use this for initialization
	void Start ()
	{
		updateVolume();
	}
	
	public void updateVolume()
	{	
		myaudio = GetComponent<AudioSource> ();
		if (!myaudio)
			return;
		
		if (DeadHunter.music_volumen == 0f) {
			myaudio.mute = true;
		} else {
			myaudio.mute = false;
			myaudio.volume = 0f;
			iTween.AudioTo (gameObject, iTween.Hash ("volume", DeadHunter.music_volumen, "time", 2));
			myaudio.Play ();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
