// Stands in for Prime31 Google In-App Billing: it answers unpaid; only a test's own call records a purchase as paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }

	public string productId, signature;
	public GooglePurchaseState purchaseState;

	public override string ToString() { return "<GooglePurchase> productId: " + productId + ", purchaseState: " + purchaseState; }
}

public class GoogleSkuInfo
{
	public string productId, title, price, priceCurrencyCode;

	public override string ToString() { return "<GoogleSkuInfo> productId: " + productId + ", title: " + title + ", price: " + price + " " + priceCurrencyCode; }
}

public class GoogleIAB
{
	// Paid, not yet consumed purchases; the price details queryInventory gives (a test adds them).
	public static List<GooglePurchase> heldPurchases = new List<GooglePurchase>();
	public static List<GoogleSkuInfo> testSkuDetails = new List<GoogleSkuInfo>();

	/// <summary>
	/// The key is ignored, and billing is always reported supported a frame later; the plug-in
	/// checks the device's billing service and may raise billingNotSupportedEvent instead.
	/// </summary>
	public static void init(string publicKey)
	{
		Debug.Log("[GoogleIAB] init");
		PluginFrame.Later(() => GoogleIABManager.billingSupported());
	}

	public static void setAutoVerifySignatures(bool shouldVerify) { Debug.Log("[GoogleIAB] auto verify signatures: " + shouldVerify); }

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>(heldPurchases);
		// Only SKU details that a test placed in testSkuDetails come back; the plug-in fetches
		// titles and prices from Google Play.
		List<GoogleSkuInfo> details = testSkuDetails.FindAll(s => Array.IndexOf(skus, s.productId) >= 0);
		PluginFrame.Later(() => GoogleIABManager.inventory(purchases, details));
	}

	public static void purchaseProduct(string sku, string developerPayload = "")
	{
		Debug.Log("[GoogleIAB] purchase " + sku + ": not paid");
		// Every purchase ends in purchaseFailedEvent with response 1, Google Play's user-cancelled
		// code, and no purchase screen appears.
		PluginFrame.Later(() => GoogleIABManager.purchaseFailed("User canceled", 1));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase p = heldPurchases.Find(h => h.productId == sku);
		if (p != null) heldPurchases.Remove(p);
		PluginFrame.Later(() => GoogleIABManager.consumed(p, sku));
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus)
			if (sku != null) consumeProduct(sku);
	}

	// For tests only (internal: no host step reaches it): the store reports the product as paid.
	internal static void testRecordPurchase(string productId)
	{
		GooglePurchase p = new GooglePurchase { productId = productId, signature = "test", purchaseState = GooglePurchase.GooglePurchaseState.Purchased };
		heldPurchases.Add(p);
		PluginFrame.Later(() => GoogleIABManager.purchaseSucceeded(p));
	}
}

public class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void billingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }

	internal static void inventory(List<GooglePurchase> p, List<GoogleSkuInfo> s) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }

	internal static void purchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }

	internal static void purchaseSucceeded(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }

	internal static void consumed(GooglePurchase p, string sku)
	{
		if (p != null) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
		else if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent("no purchase held for " + sku);
	}
}
