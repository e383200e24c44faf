/*
 * Switches among three login panels. Showing one (true) turns the other two off, while passing
 * false only hides that panel and reveals no other. HideAll turns all three off.
 */
using UnityEngine;

public class FBLoginUI : MonoBehaviour {
	public GameObject FirstLoginUI;
	public GameObject NotConnectedUI;
	public GameObject LoginUI;
	
	void Start () {
	
	}
	
	public void HideAll(){
		FirstLoginUI.SetActive(false);
		LoginUI.SetActive(false);
		NotConnectedUI.SetActive(false);
	}
	
	public void ShowFirstLogin(bool visibility){
		if(FirstLoginUI) FirstLoginUI.SetActive(visibility);
		if(visibility){
			LoginUI.SetActive(false);
			NotConnectedUI.SetActive(false);
		}
	}
	
	public void ShowNotConnectedUI(bool visibility){
		if(NotConnectedUI) NotConnectedUI.SetActive(visibility);
		if(visibility){
			FirstLoginUI.SetActive(false);
			LoginUI.SetActive(false);
		}
	}
	
	public void ShowLoginUI(bool visibility){
		if(LoginUI) LoginUI.SetActive(visibility);
		if(visibility){
			FirstLoginUI.SetActive(false);
			NotConnectedUI.SetActive(false);
		}
	}
}
