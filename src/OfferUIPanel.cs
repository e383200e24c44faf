using UnityEngine;

public class OfferUIPanel : MonoBehaviour {

    public RotateStar TweenAnimation;
    private iTween anim;

	public OfferUIPanel() {
		
	}
	
	
	/// <summary>
	/// Restarts the star tween by hand because iTween does not resume correctly after the object
	/// was hidden.
	/// </summary>
	public void OnShow()
	{
		// iTween no se desactiva correctamente tras ocultar el objeto.
		if(TweenAnimation) {
			if(!anim) {
				anim = TweenAnimation.GetComponent<iTween>(); 
			}
			if(anim && !anim.isRunning && anim.NeedToRestart()) {
				anim.isRunning = true;
			}
		}
		

	}

	public void OnHide () {

	}
}
