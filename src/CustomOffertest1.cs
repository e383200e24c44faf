/*
 * Holds offer properties that can be set freely. CheckCondition always returns false, so
 * OffersManager.checkOffers skips this offer whenever it is in the list.
 */
using UnityEngine;

public class CustomOfferTest1: IOffer
{
    public CustomOfferTest1()
    {
    }

    public int Priority { get; set; }
    public int ID { get; set; }
    public bool OfferDone { get; set; }
    public string Title { get; set; }
    public int WeaponID { get; set; }
    public int WeaponUpgradeLevel { get; set; }
    public bool CustomCoin { get; set; }
    
    public int CustomCoinPrice { get; set; }
    public int MoneyOrGold { get; set; }
    public int PercentageOffered { get; set; }
    
    public bool CheckCondition(){ return false; }
}
