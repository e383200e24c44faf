/*
 * Keeps the one-time offers in a static list and tracks which one is currently offered.
 * Load_Offers takes the offer text from the server asset bundle when it starts with "offerID" and
 * otherwise from the built-in resource. If parsing fails, it falls back to the built-in text and
 * unloads the bundle. Each line becomes a ZHunterOffer, and the list is sorted by descending
 * priority and then ascending ID. checkOffers stores the index of the first offer whose conditions
 * hold, and cancelLastOffer marks that offer done in memory and under the PlayerPrefs key "offer"
 * plus ID, which the parser reads back and ResetOffers deletes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;

public class OffersManager : MonoBehaviour {

    

    private static List<IOffer> CURRENT_OFFERS = new List<IOffer>();

    /// <summary>
    /// Index into the sorted CURRENT_OFFERS list, or -1 when no offer is selected.
    /// </summary>
    private static int offerToShow = -1;
    private static bool offersLoaded = false;
    private static int numOffers = 0;

    public static int OfferToShow
    {
        get { return offerToShow; }
    }

    public static bool OffersLoaded
    {
        get { return offersLoaded; }
    }

    public static int NumOffers
    {
        get { return numOffers; }
        set { numOffers = value; }
    }

    public static void cancelLastOffer()
    {
        Debug.Log("cancelada la oferta:" + offerToShow);
        // Call only while an offer is selected, since GetOfferToShow returns null when offerToShow
        // is -1.
        PlayerPrefs.SetInt("offer" + GetOfferToShow().ID, 1);
        IOffer offer = GetOfferToShow();
        offer.OfferDone = true;
        offerToShow = -1;
    }

    public static void flurryCancelLastOffer()
    {
        // Logs the rejection metric for the selected offer and does nothing when no offer is
        // selected.
        if (offerToShow != -1)
        {
            IOffer offer = GetOfferToShow();
			Metricas.flurry_logOfertaOneTime(WeaponsManager.arma_name[offer.WeaponID], offer.PercentageOffered + "", "RechazadaDespuesVerOferta", string.Empty);
            if (DeadHunter.sendGA) {
                string arma = WeaponsManager.arma_name[offer.WeaponID] + "_" + offer.PercentageOffered;
			}
        }
    }

    public static void ResetOffers()
    {
        // Deletes the saved done flags of every loaded offer; the in-memory OfferDone values stay
        // as they are until the offers are parsed again.
        for (int i = 0; i < numOffers; i++)
        {
            IOffer offer = GetOffer(i);
            string offerKey = "offer" + offer.ID;
            if (PlayerPrefs.HasKey(offerKey))
            {
                PlayerPrefs.DeleteKey(offerKey);
            }
        }
    }

    public static void Load_Offers()
    {
        Debug.Log("LOAD One Time Offers ");
		string fileName = "OneTimeOffers";
		AssetBundle bundle = AssetBundleLoaderManager.getAssetBundle(ServerOffersLoader.BUNDLE_NAME);
		
		TextAsset text = new TextAsset();
		
		bool cacheAssetBundleNotFound = true;
		
		if(bundle)
		{
			TextAsset serverBundleText = bundle.Load(fileName, typeof(TextAsset)) as TextAsset;
			
			// The bundle text is used only when it is non-empty and starts with "offerID"; any
			// other content falls back to the built-in file.
			if(serverBundleText && serverBundleText.text.Length > 0 && serverBundleText.text.StartsWith("offerID"))
			{
				Debug.Log("LOAD Offers, CACHE ASSET BUNDLE:" + fileName);
				text = serverBundleText;
				cacheAssetBundleNotFound = false;
			}
		}
		else {
			Debug.Log("[Load_Offers] No bundle available");
		}
		
		// No existe el bundle o algo ha fallado en la carga, levantamos el built in
		if(cacheAssetBundleNotFound)
		{
			text = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
		}
	
		try
		{
			LoadOffers(text);        
		}
		catch(ParsingOfferException e)
		{
			// A failure in the built-in text is not caught here, so it propagates and offersLoaded
			// stays false.
			Debug.LogError(e.Message + "Rolling back to built in version");
			text = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
			LoadOffers(text);  
			
			// si ha fallado el parseo, pues fuera	
			AssetBundleLoaderManager.Unload(ServerOffersLoader.BUNDLE_NAME, true);
		}
		offersLoaded = true;
    }

    public static void LoadOffers(TextAsset data)
    {
        // Each load builds a fresh list, so a rollback does not keep offers from a failed parse.
        CURRENT_OFFERS = new List<IOffer>();

        parseZHunterOffers(data);

        CURRENT_OFFERS.Sort(OffersComparer);
        NumOffers = CURRENT_OFFERS.Count;
    }

    static int OffersComparer(IOffer o1, IOffer o2)
    {
        // Higher priority sorts first and ties sort by ascending ID, so priorities 5 (ID 7), 5 (ID
        // 2) and 1 (ID 3) end up ordered ID 2, ID 7, ID 3.
        if (o1.Priority > o2.Priority)
        {
            return -1;
        }
        else if (o1.Priority < o2.Priority)
        {
            return 1;
        }
        else
        {
            return (o1.ID >= o2.ID) ? 1 : -1;
        }
    }

    static void parseZHunterOffers(TextAsset data)
    {
        Stream stream = new MemoryStream(data.bytes);
        StreamReader b = new StreamReader(stream);

        try
        {
            using (var reader = new StreamReader(stream))
            {
                string linea;
                while ((linea = reader.ReadLine()) != null)
                {
                    ZHunterOffer offer = new ZHunterOffer();
                    // Fields sit at odd indices 1 to 27 and even indices are not read; pairs from
                    // index 28 onward go to parseOptionalFields.
                    string[] campos = linea.Split(';');

                    int id = int.Parse(campos[1]);
                    offer.ID = id;
                    offer.OfferDone = PlayerPrefs.GetInt("offer" + id, 0) == 1;
                    offer.Title = campos[3];
                    offer.WeaponID = int.Parse(campos[5]);
                    offer.WeaponUpgradeLevel = int.Parse(campos[7]);
                    offer.CustomCoin = int.Parse(campos[9]) == 1;
                    offer.CustomCoinPrice = int.Parse(campos[11]);
                    offer.MoneyOrGold = int.Parse(campos[13]);
                    offer.PercentageOffered = int.Parse(campos[15]);

                    int timePlayed = int.Parse(campos[17]);
                    // A time of zero or less keeps the always-true default, as do mission "0" and
                    // gold or money bounds that are both zero below.
                    if (timePlayed > 0)
                    {
                        offer.TimeCond = (int time) => { return time > timePlayed; };
                    }

                    string lastMissionToClear = campos[19];
                    if (lastMissionToClear != "0")
                    {
                        offer.MissionCond = (string mission) => { return mission == lastMissionToClear; };
                    }

                    int minGold = int.Parse(campos[21]);
                    int maxGold = int.Parse(campos[23]);
                    if (minGold != 0 || maxGold != 0)
                    {
                        // The range excludes the lower bound and includes the upper one: with 100
                        // and 500, gold 100 fails and 500 passes.
                        offer.GoldCond = (int gold) => { return gold > minGold && gold <= maxGold; };
                    }

                    int minMoney = int.Parse(campos[25]);
                    int maxMoney = int.Parse(campos[27]);
                    if (minMoney != 0 || maxMoney != 0)
                    {
                        offer.MoneyCond = (int money) => { return money > minMoney && money <= maxMoney; };
                    }

                    parseOptionalFields(offer, campos);

                    CURRENT_OFFERS.Add(offer);
                }
            }
        }
        catch (Exception)
        {
            // Any failure, such as a missing field or a non-numeric value, becomes a
            // ParsingOfferException, which Load_Offers handles by rolling back.
            throw new ParsingOfferException("Error while parsing offers");
        }
        finally
        {
            b.Close();
            stream.Close();
        }
    }

    static void parseOptionalFields(ZHunterOffer offer, string[] ps)
    {
        // Reads name/value pairs from index 28 onward; only PRIORITY, in any letter case, is
        // recognised, so a trailing ";PRIORITY;5" sets priority 5.
        for (int i = 0 + 28; i < ps.Length; i += 2)
        {
            if (ps[i].ToUpper() == "PRIORITY")
            {
                offer.Priority = int.Parse(ps[i + 1]);
            }
        }
    }

    public static int checkifShowOffers()
    {
        return checkOffers();
    }

    static int checkOffers()
    {
        offerToShow = -1;
        // Because the list is sorted, the first passing offer is the one with the highest
        // priority.
        for (int i = 0; i < CURRENT_OFFERS.Count; i++)
        {
            if (CURRENT_OFFERS[i].CheckCondition())
            {
                offerToShow = i;
                return i;
            }
        }
        return -1;
    }

    public static IOffer GetOfferToShow()
    {
        if (offerToShow != -1)
        {
            return GetOffer(offerToShow);
        }
        else
            return null;
    }

    public static IOffer GetOffer(int i)
    {
        return CURRENT_OFFERS[i];
    }
}

public class ParsingOfferException : Exception
{
    private string p;

    public ParsingOfferException(string p) : base(p)
    {
        this.p = p;
    }
}
