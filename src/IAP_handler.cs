/*
 * Runs in-app purchases as a small state machine that the UI polls through purchase_result.
 * purchase_product moves the result from none to waiting, or straight to success or failed, and
 * platform callbacks later set success, failed or cancelled along with item_purchased. The UI must
 * call reset_purchase_result before another purchase, because purchase_product ignores requests
 * unless the result is none. initialize, gated by enable_IAP, registers Amazon or Google Play
 * callbacks; available turns true once Amazon item data arrives or Play reports billing support.
 * consume_product and quit are Play cleanup steps.
 */
using UnityEngine;

public class IAP_handler
{
	public static bool testing_android_play = false;
	public static bool enable_IAP = false;
	public static bool testing_IAP = false;
	
	static string _item_purchased = string.Empty;
	public static bool available  //use this to know whether or not to show gui purchasing elements.
	{
		get{
			// Inside the editor this always reports true, so the purchase UI shows without any
			// store.
			if(Application.isEditor) return true;
			return _available;
	   }
	}
	public static string item_purchased
	{
		get
		{
			return _item_purchased;
		}
	}
	
	static purchase_result_enum _purchase_result = purchase_result_enum.none;
	public static purchase_result_enum purchase_result
	{
		get{return _purchase_result;}
	}
	
	/// <summary>
	/// Store ids are built as bundle_id + "." + product_id, and on Play ANDROID_PLAY_IAP_SUFFIX is
	/// also appended.
	/// </summary>
	public static void purchase_product(string product_id)
	{
		//disable button/panel pressing while this is running.
		if(purchase_result != purchase_result_enum.none) return;
		
		//just pretend it always works when in the editor
		if(Application.isEditor || testing_IAP)
		{
			// Reports success with no store call, and item_purchased stays empty.
			_purchase_result = purchase_result_enum.success;
			return;
		}
		
		// The editor case has already returned above, so this reads the real store state.
		if(!available)
		{
			Debug.Log ("purchasing unavailable");
			_purchase_result = purchase_result_enum.failed;
			return;
		}
		
		// The result stays waiting until one of the callbacks registered in initialize changes it.
		_purchase_result = purchase_result_enum.waiting;
		
		switch(globals.platform)
		{
		case platform_enum.android_amazon:
			AmazonIAP.initiatePurchaseRequest(globals.bundle_id + "." + product_id);
		break;
		case platform_enum.android_play:
			if(testing_android_play)
			{
				GoogleIAB.purchaseProduct("android.test.purchased"); //testing purposes only.
			}
			else
			{
				GoogleIAB.purchaseProduct(globals.bundle_id + "." + product_id + globals.ANDROID_PLAY_IAP_SUFFIX);
			}
		break;
		}
	}
	
	////// amazon
	static void amazon_data_request_failed()
	{
		Debug.Log ("amazon IAP data request failed.");
		//data request was unable to complete
	}
	
	static void amazon_data_request_response(System.Collections.Generic.List<string> unavailableSkus, System.Collections.Generic.List<AmazonItem> availableItems)
	{
		// Purchases become available even when some skus come back unavailable.
		_available = true;
		//item data request has completed.
		Debug.Log("amazon IAP data request complete. unavailable skus: " + 
			unavailableSkus.Count + ", available items: " + availableItems.Count);
	}
	
	static void amazon_purchase_successful(AmazonReceipt t)
	{
		_item_purchased = t.sku;
		_purchase_result = purchase_result_enum.success;
	}
	
	////// android's google play
	
	static void play_billing_supported()
	{
		_available = true;
	}
	
	static void play_billing_not_supported(string s)
	{
		Debug.Log ("play billing not supported\n"+s);
		_available = false;
	}
	
	static void play_unconsumed_items(System.Collections.Generic.List<GooglePurchase> item, System.Collections.Generic.List<GoogleSkuInfo> sku)
	{
		// Only the first unconsumed purchase is reported, and it is treated as a fresh success.
		if(item.Count > 0)
		{
			_item_purchased = item[0].productId;
			_purchase_result = purchase_result_enum.success;
			Debug.Log ("unconsumed item found: " + _item_purchased);
		}
	}
	
	static void play_purchase_successful(GooglePurchase t)
	{
		//Purchase successful.
		_item_purchased = t.productId;
		_purchase_result = purchase_result_enum.success;
	}
	
	public static void consume_product()
	{
		// Consumes whatever item_purchased holds, so call it before reset_purchase_result clears
		// the item.
		GoogleIAB.consumeProduct(item_purchased);
	}
	
	////// various overlapping failure responses
	static public void purchase_failed(string s)
	{
		// Shared failure handler for both platforms; the message is ignored.
		_purchase_result = purchase_result_enum.failed;
	}
	static public void purchase_cancelled(string s)
	{
		_purchase_result = purchase_result_enum.cancelled;
	}
	
	///// ui functions
	static bool initialized = false;
	static bool _available = false;
	public static void initialize()
	{
		// Runs once. With enable_IAP false, nothing is registered and available stays false
		// outside the editor.
		if(initialized || !enable_IAP) return;
		initialized = true;
		
		string[] pids = globals.iap_pids;
		switch(globals.platform)
		{
		
		//amazon's android
		case platform_enum.android_amazon:
			AmazonIAPManager.purchaseSuccessfulEvent += amazon_purchase_successful;
			AmazonIAPManager.purchaseFailedEvent += purchase_failed;
			AmazonIAPManager.itemDataRequestFailedEvent += amazon_data_request_failed;
			AmazonIAPManager.itemDataRequestFinishedEvent += amazon_data_request_response;
			AmazonIAP.initiateItemDataRequest(pids);
		break;
		
		//google play's android
		case platform_enum.android_play:
			GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
			// On Play, available depends only on the billing supported and not-supported events
			// below.
			GoogleIABManager.purchaseSucceededEvent += play_purchase_successful;
			GoogleIABManager.purchaseFailedEvent += purchase_failed;
			
			GoogleIABManager.billingSupportedEvent += play_billing_supported;
			GoogleIABManager.billingNotSupportedEvent += play_billing_not_supported;
			
			GoogleIABManager.queryInventorySucceededEvent += play_unconsumed_items;
		break;
		}
	}
	
	public static void reset_purchase_result()
	{
		// Until this runs, purchase_product returns immediately.
		_purchase_result = purchase_result_enum.none;
		_item_purchased = string.Empty;
	}
	
	public static void quit()
	{
		if(globals.platform == platform_enum.android_play)
		{
			// Releases the Play billing service binding; other platforms do nothing here.
			GoogleIAB.unbindService();
		}
	}
}
