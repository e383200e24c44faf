/*
 * Declares an offer's priority, identity, weapon and price data, a completion flag, and an
 * eligibility check.
 */
using UnityEngine;

public interface IOffer{
	int Priority{ get; set;}
	int ID{ get; set;}
	bool OfferDone{ get; set;}
	string Title{ get; set; }
	int WeaponID{ get; set; }
	int WeaponUpgradeLevel{ get; set; }
	bool CustomCoin{ get; set; }
	int CustomCoinPrice{ get; set; }
	int MoneyOrGold{ get; set; }
	int PercentageOffered{ get; set;}
	bool CheckCondition();
}
