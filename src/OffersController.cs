/*
 * Decides whether to display a one-time offer. It loads offers through OffersManager when they are
 * not loaded yet, then asks for the first offer whose conditions hold; if one exists it
 * instantiates the ui_ontimeoffer prefab and records that in OfferShown.
 */
using System.Collections;
using UnityEngine;

public class OffersController
{
    bool offerShown;

    public bool OfferShown
    {
        get { return offerShown; }
    }

    public void DoOffersLogic()
    {
        offerShown = false;
        if (!OffersManager.OffersLoaded)
            OffersManager.Load_Offers();

        if (OffersManager.OffersLoaded)
        {
            int offerToShow = OffersManager.checkifShowOffers();
            if (offerToShow > -1)
            {
                GameObject offer = MonoBehaviour.Instantiate(Resources.Load("Prefabs/ui_ontimeoffer")) as GameObject;
                offerShown = true;
            }
        }
    }

    public IEnumerator DoOffersLogicCoroutine()
    {
        // Reset first, so a run that finds no offer reports false.
        offerShown = false;
        if (!OffersManager.OffersLoaded)
        {						
			ServerOffersLoader offersLoader = MonoBehaviour.FindObjectOfType<ServerOffersLoader>();
			// Downloads the offer bundle only when a ServerOffersLoader exists and reports no
			// bundle, and waits for the download before loading.
			if (offersLoader && !offersLoader.ExistsBundle())
			{
				yield return offersLoader.StartCoroutine(offersLoader.DownloadOffersFromServer());	
			}
            OffersManager.Load_Offers();
        }

        if (OffersManager.OffersLoaded)
        {
			Debug.Log(LoadMission.last_map_played);
            int offerToShow = OffersManager.checkifShowOffers();
            if (offerToShow > -1)
            {
                GameObject offer = MonoBehaviour.Instantiate(Resources.Load("Prefabs/ui_ontimeoffer")) as GameObject;
                offerShown = true;
            }
        }
    }
}
