/*
 * Activates one car path chosen by LoadMission.CarPathId and drives it and its paired target path
 * through play, pause, stop and slow motion, with the car's audio following those states at a
 * volume scaled from the effects setting.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
	
	void Start () {
		// CarPathId counts from 1: 3 selects index 2, 0 clamps to index 0, and an id past the
		// array length falls back to the first path.
		if(LoadMission.CarPathId > cars_path.Length){
			cars_path[0].gameObject.SetActive(true);
		}else{
			cars_path[Mathf.Max(0,LoadMission.CarPathId-1)].gameObject.SetActive(true);
		}
		
	}
	
	void Update () {
		
	}
	public void slowmotion_ON(){
		// Quadruples the time to cross the path, so the car moves at a quarter of its speed;
		// pathtime is only captured in start_car_game, which has to run first.
		cars_path[Mathf.Max(0,LoadMission.CarPathId-1)].pathTime = pathtime * 4;
		cars_targets_path[Mathf.Max(0,LoadMission.CarPathId-1)].pathTime = pathtime * 4;
		if(myaudio != null){
			myaudio.pitch = 0.5f;
		}
	}
	public void slowmotion_OFF(){
		cars_path[Mathf.Max(0,LoadMission.CarPathId-1)].pathTime = pathtime;
		cars_targets_path[Mathf.Max(0,LoadMission.CarPathId-1)].pathTime = pathtime;
		if(myaudio != null){
			myaudio.pitch = 1;
		}
	}
	 
	public void start_audio(){
		if((DeadHunter.effects_volumen > 0) && (myaudio != null)){
			myaudio.volume = DeadHunter.effects_volumen * 0.75f;
			myaudio.Play();
		}
	}
	public void pause_audio(){
		if((DeadHunter.effects_volumen > 0) && (myaudio != null)){
			myaudio.Pause();
		}
	}
	
	public void pause_car(bool activar){
		if(activar == true){
			cars_path[Mathf.Max(0,LoadMission.CarPathId-1)].Pause();
			pause_audio();
		}else{
			cars_path[Mathf.Max(0,LoadMission.CarPathId-1)].Play();
			start_audio();
		}
	}
	public void stop_car(){
		if((DeadHunter.effects_volumen > 0) && (myaudio != null)){
			myaudio.Stop();
		}
		cars_path[Mathf.Max(0,LoadMission.CarPathId-1)].Stop();
	}
	
	public void audio_slowly_off(){
		if((DeadHunter.effects_volumen > 0) && (myaudio != null)){
		// Fades this object's audio volume to zero over one second.
		iTween.AudioTo(gameObject,iTween.Hash("volume",0,"time",1f,"easetype",iTween.EaseType.easeInQuad));
		}
		
	}
	
	public void start_car_game(){
		cars_path[Mathf.Max(0,LoadMission.CarPathId-1)].Play();
		cars_targets_path[Mathf.Max(0,LoadMission.CarPathId-1)].Play();
		pathtime = cars_path[Mathf.Max(0,LoadMission.CarPathId-1)].pathTime;
		
	}
	
	
	public CameraPathBezierAnimator[] cars_path;
	public CameraPathBezierAnimator[] cars_targets_path;
	public AudioSource myaudio;
	public float pathtime;
}
