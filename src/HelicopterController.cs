using UnityEngine;

/// <summary>
/// The helicopter's engine sound, paused and resumed with the game like CarController's.
/// </summary>
public class HelicopterController : MonoBehaviour {

	public AudioSource myaudio;

	public void start_audio () {
		if((DeadHunter.effects_volumen > 0) && (myaudio != null)){
			myaudio.volume = DeadHunter.effects_volumen;
			myaudio.Play();
		}
	}

	public void pause_audio () {
		if((DeadHunter.effects_volumen > 0) && (myaudio != null)){
			myaudio.Pause();
		}
	}
}
