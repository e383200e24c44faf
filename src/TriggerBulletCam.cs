using UnityEngine;
using System.Collections.Generic;

public class TriggerBulletCam : MonoBehaviour {
	public Camera camref_whenzombiemuerde; // camara por la cual aparecera mirando la cabeza del zombier
	public List<int> spawns_with_camera;
	public List<Camera> camref;
	
	void Start () {
	}
	
	void Update () {
	}
	
	/// <summary>
	/// The two lists are parallel: a spawn id's index in spawns_with_camera selects its camera in
	/// camref. Spawns that are not listed get null. A repeated id uses its first entry.
	/// </summary>
	public Camera CameraFromSpawn(int id){
		if(spawns_with_camera.Contains(id))
			return camref[spawns_with_camera.IndexOf(id)];
		else 
			return null;
	}
}
