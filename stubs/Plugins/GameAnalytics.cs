// Stands in for the GameAnalytics SDK: each event is logged.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GA_Design
	{
		public static void NewEvent(string eventName) { Debug.Log("[GA] design " + eventName); }

		public static void NewEvent(string eventName, float eventValue) { Debug.Log("[GA] design " + eventName + " = " + eventValue); }
	}

	public static class GA_Business
	{
		/// <summary>
		/// Receipt and signature go unused here; the SDK sends them on for validation.
		/// </summary>
		public static void NewEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			Debug.Log("[GA] business " + itemType + " " + itemId + " " + amount + " " + currency + " (" + cartType + ")");
		}
	}
}
