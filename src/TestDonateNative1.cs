/*
 * Sets up Android in-app billing for one product and handles its events. Start registers the
 * product, subscribes static handlers, loads the store and requests product details.
 * OnBillingConnected then removes itself and, on success, requests the details again and listens
 * once for their completion. A successful COINS_ITEM purchase is then consumed. Purchase failures,
 * consume failures and connection results are shown in Android dialogs and logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestDonateNative1 : MonoBehaviour {

	public const string COINS_ITEM = "none_ads";
	public const string BONUS_TRACK = "";


	/// <summary>
	/// Built on first use and maps an SKU to the case index used in OnProcessingPurchasedProduct.
	/// </summary>
	private static Dictionary<string, int> _SKUMap;
	private static Dictionary<string, int> _SKUMapConsume;

	// Use this for initialization
	void Start () {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct (TestDonateNative1.COINS_ITEM);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct (TestDonateNative1.COINS_ITEM);
		


		// These two handlers stay subscribed, while the setup and product-details handlers remove
		// themselves after firing.
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed  += OnProductConsumed;

		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore ();

		SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
	}
	
	public void Buy () {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.Purchase (COINS_ITEM);
	}
	
	
	
	private static void OnProductPurchased(BillingResult result) {
		if (result.isSuccess) {
			//Purchase Successful
			OnProcessingPurchasedProduct (result.purchase);
		} else {
			AndroidMessage.Create ("Product Purchase Failed", result.response.ToString () + " " + result.message);
		}
		
		Debug.Log("Purchased Responce: " + result.response.ToString () + " " + result.message);
	}
	
	
	/// <summary>
	/// A successful consume goes to the consume handler.
	/// </summary>
	private static void OnProductConsumed(BillingResult result) {
		if (result.isSuccess) {
			//Purchase Successful
			OnProcessingConsumeProduct (result.purchase);
		} else {
			AndroidMessage.Create ("Product Purchase Failed", result.response.ToString () + " " + result.message);
		}
		
		Debug.Log("Purchased Responce: " + result.response.ToString () + " " + result.message);
		
		
		
	}


	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		string sku = purchase.SKU;

		if (sku != null) {
			if (_SKUMap == null) {
                    // COINS_ITEM maps to 0 and BONUS_TRACK to 1, so an SKU matching neither skips
                    // the switch.
                    _SKUMap = new Dictionary<string, int>(2) { { COINS_ITEM, 0 }, { BONUS_TRACK, 1 } };
			}
			int index;
			// A COINS_ITEM purchase finds index 0 and is consumed; index 1 takes no action.
			if (_SKUMap.TryGetValue(sku, out index)) {
				switch (index) {
				case 0:
					// Requests consumption of the product; OnProductConsumed, subscribed in Start,
					// handles the outcome.
					SA_Singleton<AndroidInAppPurchaseManager>.instance.consume (COINS_ITEM);
					break;
				case 1:
					break;
				}
			}
		}
		
        
	}


	   private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
        string sku = purchase.SKU;
        // COINS_ITEM matches but takes no action, so a successful consume only produces the log
        // line in OnProductConsumed.
        switch (sku) {
            case COINS_ITEM:
                break;
        }
    }

	private static void OnBillingConnected(BillingResult result) {

		// Removing itself first keeps this handler one-shot.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		if(result.isSuccess) {
			//Store connection is Successful. Next we loading product and customer purchasing details
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
			// The completion handler removes itself when it fires; a failed setup skips this and
			// only reports the response.
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
		}
		
		AndroidMessage.Create("Connection Responce", result.response.ToString() + " " + result.message);
		Debug.Log("Connection Responce: " +  result.response.ToString() + " " + result.message);
	}

	private static void OnRetriveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
		
		if(result.isSuccess) {
			// Reports how many purchases the inventory holds.
			AndroidMessage.Create("Success", "Billing init complete inventory contains: " +  SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count + " products");
		} else {
			AndroidMessage.Create("Connection Responce", result.response.ToString() + " " + result.message);
		}
		
		Debug.Log("Connection Responce: " +  result.response.ToString() + " " + result.message);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
