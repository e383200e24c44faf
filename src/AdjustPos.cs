using UnityEngine;

/// <summary>
/// Places a control where the player left it: the viewport position saved as "name_x"/"name_y"
/// (UIDragPosition), or its own scene position when none is saved.
/// </summary>
public class AdjustPos : MonoBehaviour {

	public Camera CameraUI;
	private Vector3 initialpos;

	void Awake () {
		initialpos = transform.position;
	}

	void Start () {
		resetUpdateAdjust();
	}

	public void resetUpdateAdjust(){
		if(!SaveLoadData.exist(name + "_x") || !SaveLoadData.exist(name + "_y")){
			transform.position = initialpos;
			return;
		}
		float z = CameraUI.WorldToViewportPoint(transform.position).z;
		transform.position = CameraUI.ViewportToWorldPoint(new Vector3(SaveLoadData.loadFloat(name + "_x", 0), SaveLoadData.loadFloat(name + "_y", 0), z));
	}
}
