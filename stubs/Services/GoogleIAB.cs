// Plain stand-in for the Google Play billing plug-in: billing is not rebuilt, it reports itself
// unsupported and every purchase answers unpaid.
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
}

public class GoogleIABManager
{
	public static event System.Action<GooglePurchase> purchaseSucceededEvent;
	public static event System.Action<string> purchaseFailedEvent;
	public static event System.Action billingSupportedEvent;
	public static event System.Action<string> billingNotSupportedEvent;
	public static event System.Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;

	internal static void PurchaseFailed(string why)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(why);
	}

	internal static void BillingNotSupported(string why)
	{
		if (billingNotSupportedEvent != null) billingNotSupportedEvent(why);
	}
}

public class GoogleIAB
{
	/// <summary>
	/// The key is ignored, and the not-supported event fires before this call returns.
	/// </summary>
	public static void init(string key)
	{
		Debug.Log("[google iab] init: billing not supported (stand-in)");
		GoogleIABManager.BillingNotSupported("stand-in");
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("[google iab] purchase " + sku + ": unpaid");
		GoogleIABManager.PurchaseFailed("unpaid");
	}

	/// <summary>
	/// This only logs; no consume result is ever reported.
	/// </summary>
	public static void consumeProduct(string sku)
	{
		Debug.Log("[google iab] consume " + sku);
	}

	public static void unbindService()
	{
		Debug.Log("[google iab] unbindService");
	}
}
