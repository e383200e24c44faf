using UnityEngine;

/// <summary>
/// Per-spawn values set in the Inspector. The component has no behaviour of its own, since Start is
/// empty.
/// </summary>
public class SpawnPlayerValues : MonoBehaviour {
	
	public bool ladooPuesto;
	public float offsetZ_min; //depende de las diferencias en la posicionessssssssssssss de los spawn
	public float offsetZ_max;
	/// <summary>
	/// Defaults to 1.
	/// </summary>
	public int invertX = 1;
	
	public float offsetX_min = -3.4f; //depende de las diferencias en la posicionesssssssssss de los spawn
	public float offsetX_max = 18.4f; //depende de las diferencias en la posicionesssssssssss de los spawn
	
	public float yaw_min = 75; // mirar la posicion la orientacion del vector donde esta el tocho
	public float yaw_max = 280;
	public float pitch_min = 43;
	public float pitch_max =350;
	
	public float corrector_zoom=1;
	
	void Start () {
		
	}
}
