/*
 * Saves this control's viewport position, as seen by CameraUI, under ui_name plus "_x"/"_y"; an
 * empty ui_name only prints.
 */
using UnityEngine;

public class UIDragPosition : MonoBehaviour {
	public string ui_name;
	public Camera CameraUI;
	
	void Start () {
	}
	
	void Update () {
	}
	
	void updatePos(){
		Vector3 pos = CameraUI.WorldToViewportPoint(transform.position);
		print (ui_name + "_x:" + pos.x );
		print (ui_name + "_y:" + pos.y );
		if(ui_name.Length>0){
			SaveLoadData.saveFloat (ui_name+"_x",pos.x);
			SaveLoadData.saveFloat (ui_name+"_y",pos.y);
		}
	}
}
