/*
 * Shows the current pack offer from a PacksManager inside this panel, with a no-offers panel as
 * the fallback. OnAwake subscribes to the manager's new-pack event, whose handler reparents the
 * offer under this object and toggles the panel. OnShow and OnHide show or hide the offer through
 * its OfferUIPanel, with the hide delayed in a coroutine. A looping coroutine can flip the offer
 * round to reveal a no-ads offer and flip it back. isPanelVisible holds the last OnShow or OnHide,
 * so the offer is reactivated only when the panel should be visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGameOffersUI : NewsPanelUI {

	public GameObject NoOffersPanel;

	private MeshRenderer noOffersTextRenderer;

	public PacksManager Manager;
	
	public GameObject NoAdsOffer;
	public float TimeToShowBecomeAPremium;
	public float FrequencyToShowBecomeAPremiumInSeconds;
	private Coroutine noAdsCoroutineRef;
	private bool isPanelVisible = false;
	
	// Use this for initialization
	protected override void OnAwake(){
		if(Manager){
			Manager.OnNewPack += HandleOnNewOffer;
		}
	}

	/// <summary>
	/// Endless cycle: flip to no-ads, hold for TimeToShowBecomeAPremium seconds, flip back, reset,
	/// then wait FrequencyToShowBecomeAPremiumInSeconds. It ends only through StopCoroutine on
	/// noAdsCoroutineRef.
	/// </summary>
	IEnumerator updateNoAdsOffer(){
		while(true){
			yield return StartCoroutine(premiumAnimationIn());
			yield return new WaitForSeconds(TimeToShowBecomeAPremium);
			yield return StartCoroutine(premiumAnimationOut());
			
			restablish();

			yield return new WaitForSeconds(FrequencyToShowBecomeAPremiumInSeconds);
		}
	}
	
	IEnumerator premiumAnimationIn(){
		GameObject go = Manager.CurrentOffer;
		if(!go)
			go = NoOffersPanel;
		
		// Two 90-degree turns about the object's local up axis make a half flip. At 10 degrees per
		// frame, each turn takes 9 frames, and the content is swapped at the edge-on midpoint.
		Quaternion to = go.transform.rotation*Quaternion.AngleAxis(90, Vector3.up);
		
		while(go.transform.rotation != to){
			go.transform.rotation = Quaternion.RotateTowards(go.transform.rotation, to, 10f);
			yield return 0;
		}
		
		if(NoAdsOffer)
			NoAdsOffer.SetActive(true);
		
		if(Manager.CurrentOffer)
			Manager.CurrentOffer.SetActive(false);
		else 
			NoOffersPanel.SetActive(false);
		
		to = go.transform.rotation*Quaternion.AngleAxis(90, Vector3.up);
		while(go.transform.rotation != to){
			go.transform.rotation = Quaternion.RotateTowards(go.transform.rotation, to, 10f);
			yield return 0;
		}
		
		yield return 0;
	}
	
	IEnumerator premiumAnimationOut(){
		GameObject go = Manager.CurrentOffer;
		if(!go)
			go = NoOffersPanel;
		
		Quaternion to = go.transform.rotation*Quaternion.AngleAxis(90, Vector3.up);
		
		while(go.transform.rotation != to){
			go.transform.rotation = Quaternion.RotateTowards(go.transform.rotation, to, 10f);
			yield return 0;
		}
		
		if(NoAdsOffer)
			NoAdsOffer.SetActive(false);
		
		// At the midpoint the offer comes back only if the panel is currently visible, while the
		// no-offers panel is always shown again.
		if(Manager.CurrentOffer)
			Manager.CurrentOffer.SetActive(isPanelVisible);
		else 
			NoOffersPanel.SetActive(true);
		
		to = go.transform.rotation*Quaternion.AngleAxis(90, Vector3.up);
		while(go.transform.rotation != to){
			go.transform.rotation = Quaternion.RotateTowards(go.transform.rotation, to, 10f);
			yield return 0;
		}
		
		yield return 0;
	}
	
	/// <summary>
	/// Sets world rotation back to identity, so a cycle stopped mid-turn does not leave the offer
	/// edge-on.
	/// </summary>
	void restablish(){
		if(NoAdsOffer)
			NoAdsOffer.SetActive(false);
		
		if(Manager.CurrentOffer){
			Manager.CurrentOffer.transform.rotation = Quaternion.identity;
			Manager.CurrentOffer.SetActive(isPanelVisible);
		}
		else {
			NoOffersPanel.transform.rotation = Quaternion.identity;
			NoOffersPanel.SetActive(true);
		}
	}

	protected override void OnStart ()
	{
		if (Manager) {
			// Without an offer the no-offers text is hidden until init runs. Its renderer is
			// disabled, or the object is deactivated if it has no MeshRenderer.
			if (!Manager.CurrentOffer) {
				if(NoOffersPanel){
					noOffersTextRenderer = NoOffersPanel.GetComponent<MeshRenderer>();
					if(noOffersTextRenderer)
						noOffersTextRenderer.enabled = false;
					else 
						NoOffersPanel.SetActive(false);
				}
				
				StartCoroutine(init());
			} else {
				StartCoroutine(init());
			}
		}
	}
	
	IEnumerator init(){
		// The check below runs one frame later, so an offer assigned during that frame keeps the
		// panel active.
		yield return 0;
		
		if(Manager && !Manager.CurrentOffer){
			if(noOffersTextRenderer)
				noOffersTextRenderer.enabled = true;
			else if(NoOffersPanel)
				NoOffersPanel.SetActive(true);
			
			// With no offer, the no-offers text is restored but this whole panel is deactivated,
			// and notifyStateChange reports the change.
			gameObject.SetActive(false);
			notifyStateChange();
		}
		
		if(NoAdsOffer)
			NoAdsOffer.SetActive(false);
	
		if(showPremiumAdvantages())
			noAdsCoroutineRef = StartCoroutine(updateNoAdsOffer());
	}

	private void HandleOnNewOffer ()
	{		
		if (Manager.CurrentOffer) {
			// Zero local position, identity rotation and unit scale make the offer sit exactly in
			// this panel's frame, wherever it was created.
			Manager.CurrentOffer.transform.parent = this.transform;
			Manager.CurrentOffer.transform.localPosition = Vector3.zero;
			Manager.CurrentOffer.transform.localRotation = Quaternion.identity;
			Manager.CurrentOffer.transform.localScale = Vector3.one;
			gameObject.SetActive (true);
			notifyStateChange();
		} else {
			gameObject.SetActive (false);
			notifyStateChange();
		}

		if(!showPremiumAdvantages() && noAdsCoroutineRef != null)
		{
			StopCoroutine(noAdsCoroutineRef);
			restablish();
		}
	}

	public override void OnShow ()
	{
		if (Manager && Manager.CurrentOffer) {
			// Cancels a pending delayed hide, so a quick hide-then-show does not deactivate the
			// offer afterwards.
			StopCoroutine ("hide");

			// While the no-ads side is showing, the offer stays inactive, and the flip restores it
			// later.
			if(Manager.CurrentOffer && (!NoAdsOffer || !NoAdsOffer.activeSelf))
			{
				OfferUIPanel offPanel = Manager.CurrentOffer.GetComponent<OfferUIPanel>();
				if(offPanel)
				{
					offPanel.OnShow();
				}

				Manager.CurrentOffer.SetActive(true);
			}

		}
		isPanelVisible = true;
	}

	public override void OnHide ()
	{
		if (Manager) {
			StartCoroutine ("hide");
		}
		isPanelVisible = false;
	}

	IEnumerator hide(){		
		// The 0.025-second delay is the window in which OnShow can still cancel the hide.
		yield return new WaitForSeconds(0.025f);

		if (Manager.CurrentOffer) {
			OfferUIPanel offPanel = Manager.CurrentOffer.GetComponent<OfferUIPanel>();
			if(offPanel)
			{
				offPanel.OnHide();
			}

			Manager.CurrentOffer.SetActive(false);
		}
	}

	void OnDestroy ()
	{
		if (Manager) {
			Manager.OnNewPack -= HandleOnNewOffer;
		}
	}

	bool showPremiumAdvantages()
	{
		return false;
	}
	
	public void NoAds_OnClick()
	{
		// Reuses a scene object named uiIAPurchases, or instantiates the prefab and renames it, so
		// later clicks find the same instance.
		GameObject iapIAP = GameObject.Find("uiIAPurchases");
		
		if(!iapIAP)
		{
			iapIAP = Instantiate(Resources.Load("Prefabs/uiIAPurchases")) as GameObject;
			iapIAP.name = "uiIAPurchases";
		}

		DHStorekit sk = iapIAP.GetComponent<DHStorekit>();
		if(sk){
			sk.pre_load_store((int)DHProductName.removeads, null);
		}
	}
}
