/*
 * Lets the player lay out on-screen controls: while enabled it hides othercam, and its actions
 * either clear each UIDragPosition's saved "_x"/"_y" keys or store a preset layout for the current
 * aspect ratio, then ask each control's AdjustPos to reapply positions.
 */
using UnityEngine;

public class UICONFIGURATOR : MonoBehaviour {
	
	public UIDragPosition[]uis;
	public GameObject othercam;
	
	void Start () {
	}
	
	void OnEnable(){
		othercam.SetActive(false);
	}
	
	void Update () {
	}
	
	/// <summary>
	/// Deleting the keys drops any saved placement, so AdjustPos falls back to whatever it does
	/// without them.
	/// </summary>
	void reset_positions(){
		foreach(UIDragPosition ui in uis){
			SaveLoadData.deleteKey(ui.ui_name+"_x");
			SaveLoadData.deleteKey(ui.ui_name+"_y");
		}	
		updatePositions();
	}
	
	void close(){
		othercam.SetActive(true);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Presets cover 1.3–1.34 or exactly 1.5, and 1.7–1.8; e.g. 1920×1080 gives 1.777 and takes the
	/// second branch, while 1.6 saves nothing yet still refreshes positions.
	/// </summary>
	void config1(){
		float aspectratio = (float)Screen.width/(float)Screen.height;
		print ("aspect ratio:" + aspectratio);
		if(((aspectratio>1.3f)&&(aspectratio<1.34f))||(aspectratio==1.5f)){
			// Key names must match a control's ui_name plus "_x" or "_y" to be picked up.
			SaveLoadData.saveFloat("btn_fire_x",1.009f);
			SaveLoadData.saveFloat("btn_fire_y",0.025f);
			
			SaveLoadData.saveFloat("btn_swap_x",0.992f);
			SaveLoadData.saveFloat("btn_swap_y",0.178f);
			
			SaveLoadData.saveFloat("btn_zoom_x",0.443f);
			SaveLoadData.saveFloat("btn_zoom_y",-0.108f);
			
			SaveLoadData.saveFloat("btn_extras_x",0.655f);
			SaveLoadData.saveFloat("btn_extras_y",0.047f);
			
			SaveLoadData.saveFloat("btn_slider_x",0.714f);
			SaveLoadData.saveFloat("btn_slider_y",0.504f);
			
			SaveLoadData.saveFloat("ui_panelbalas_x",1.011f);
			SaveLoadData.saveFloat("ui_panelbalas_y",0.025f);
		}
		else if ((aspectratio>1.7f)&&(aspectratio<1.8f)){
			SaveLoadData.saveFloat("btn_fire_x",0.997f);
			SaveLoadData.saveFloat("btn_fire_y",-0.005f);
			
			SaveLoadData.saveFloat("btn_swap_x",1.006f);
			SaveLoadData.saveFloat("btn_swap_y",-0.010f);
			
			SaveLoadData.saveFloat("btn_zoom_x",0.361f);
			SaveLoadData.saveFloat("btn_zoom_y",-0.117f);
			
			SaveLoadData.saveFloat("btn_extras_x",0.641f);
			SaveLoadData.saveFloat("btn_extras_y",-0.005f);
			
			SaveLoadData.saveFloat("btn_slider_x",0.682f);
			SaveLoadData.saveFloat("btn_slider_y",0.492f);
			
			SaveLoadData.saveFloat("ui_panelbalas_x",0.994f);
			SaveLoadData.saveFloat("ui_panelbalas_y",0.004f);			
		}
		
		updatePositions();
	}
	
	void updatePositions(){
		print ("updatepositions");
		
		// Controls without an AdjustPos are skipped.
		foreach(UIDragPosition ui in uis){
			AdjustPos apos = ui.transform.GetComponent<AdjustPos>();
			if(apos)
				apos.resetUpdateAdjust();			
		}		
	}
}
