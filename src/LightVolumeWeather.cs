/*
 * Once on Start, moves the scene light to a marker chosen by the mission weather, copying the
 * marker's position and rotation, and sets the shadow volume's black tint opacity.
 */
using UnityEngine;

public class LightVolumeWeather : MonoBehaviour {

	public ShadowVolumeSource shadow_volume;
	public Transform trlight;
	/// <summary>
	/// Indexed by weather: 0 sunny, 1 night, 2 rain.
	/// </summary>
	public Transform[] weathers_pos;

	void Start () 
	{
		//posicionamos la luz del escenario en base al tiempo
		switch(LoadMission.weather)
		{
			// Any other weather string leaves the light and shadow colour as they are in the
			// scene.
			case "sunny":
				trlight.position = weathers_pos[0].position;
				trlight.rotation = weathers_pos[0].rotation;
				shadow_volume.ShadowColor = new Color(0.0f, 0.0f, 0.0f, 0.3f);
				break;
			case "night":
				trlight.position = weathers_pos[1].position;
				trlight.rotation = weathers_pos[1].rotation;
				shadow_volume.ShadowColor = new Color(0.0f, 0.0f, 0.0f, 0.2f);
				break;
			case "rain":
				trlight.position = weathers_pos[2].position;
				trlight.rotation = weathers_pos[2].rotation;
				shadow_volume.ShadowColor = new Color(0.0f, 0.0f, 0.0f, 0.2f);
				break;
		}
	}
	
	void Update () {
	
	}
}
