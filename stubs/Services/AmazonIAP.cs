// Plain stand-in for the Amazon billing plug-in: billing is not rebuilt, every request answers
// failed or unpaid.
using System.Collections.Generic;
using UnityEngine;

public class AmazonItem
{
}

public class AmazonReceipt
{
	public string sku;
}

public class AmazonIAPManager
{
	public static event System.Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event System.Action<string> purchaseFailedEvent;
	public static event System.Action itemDataRequestFailedEvent;
	public static event System.Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;

	internal static void PurchaseFailed(string why)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(why);
	}

	internal static void ItemDataRequestFailed()
	{
		if (itemDataRequestFailedEvent != null) itemDataRequestFailedEvent();
	}
}

public class AmazonIAP
{
	public static void initiateItemDataRequest(string[] skus)
	{
		Debug.Log("[amazon iap] item data request for " + (skus == null ? 0 : skus.Length) + " skus: failed (stand-in)");
		// The failure event fires before this call returns, whereas a real store request answers
		// later.
		AmazonIAPManager.ItemDataRequestFailed();
	}

	public static void initiatePurchaseRequest(string sku)
	{
		Debug.Log("[amazon iap] purchase " + sku + ": unpaid");
		AmazonIAPManager.PurchaseFailed("unpaid");
	}
}
