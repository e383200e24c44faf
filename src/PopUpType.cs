using UnityEngine;

// Enum for all the popup types in the game 
public enum PopUpType
{
	/// <summary>
	/// Popup kinds; the order sets each value.
	/// </summary>
	RATE_POPUP,
	GIFT,
	DAILY_POPUP,
	ONE_TIME_OFFER_POPUP,
	STARTERPACK_POPUP
}
