/*
 * Handles the single remove-ads purchase on both the Android and iOS store paths. Awake keeps one
 * persistent instance. Once per run, Start registers the product with the Android billing client,
 * subscribes to the Android purchase and setup events and to the iOS transaction event, and then
 * connects. A successful billing setup chains into a product details request, and each setup
 * handler detaches itself after it runs. Any path that reports a purchase or a restore sets
 * AdsRemoved on LocalPlayerPrefs and hides the Heyzap banner.
 */
using UnityEngine;
using SA.IOSNative.StoreKit;
using SA.Common.Models;
using SA.Common.Pattern;
using SA.IOSNative.Core;

public class IAP_MANAGER : MonoBehaviour {

	//--------------------------------
	// Singleton
	//--------------------------------
	public static IAP_MANAGER _instance = null;
	/// <summary>
	/// One product identifier is shared by the Android registration, the Android purchase call and
	/// both unlock switches, so all of them change together.
	/// </summary>
	public const string REMOVE_ADS = "com.telbetor.chargiogame.noads";

    /// <summary>
    /// Static and set only after every subscription is made, so replacement instances skip
    /// registration and no handler is attached twice.
    /// </summary>
    public static bool IsInitialized;

	void Awake () 
	{
		if (_instance == null) {

			_instance = this;
			DontDestroyOnLoad(gameObject);

		} else {

			DestroyImmediate(_instance.gameObject);
			_instance = this;
			DontDestroyOnLoad(gameObject);

		}
	}
	void Start () 
	{
        if (!IsInitialized)
        {
            // The billing public key and the product list are configured before the client
            // connects.
            AndroidNativeSettings.Instance.base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";
			AndroidInAppPurchaseManager.Client.AddProduct(REMOVE_ADS);
			AndroidInAppPurchaseManager.ActionProductPurchased  += OnProductPurchased;
			AndroidInAppPurchaseManager.ActionBillingSetupFinished +=  OnBillingConnected;
			PaymentManager.OnTransactionComplete += OnTransactionComplete;
			AndroidInAppPurchaseManager.Client.Connect();

            IsInitialized = true;
        }
        AndroidInAppPurchaseManager.Client.Connect();
	}

    /// <summary>
    /// iOS purchase entry point; its outcome arrives later through OnTransactionComplete.
    /// </summary>
    public static void buyItem(string productId)
    {
        PaymentManager.Instance.BuyProduct(productId);
    }

    /// <summary>
    /// Only the remove-ads identifier unlocks anything; any other identifier falls through the
    /// switch with no effect.
    /// </summary>
    static void UnlockProducts(string productIdentifier)
    {
        switch (productIdentifier)
        {
            case IAP_MANAGER.REMOVE_ADS:
                LocalPlayerPrefs._instance.AdsRemoved = true;
                Heyzap.HZBannerAd.Hide();
                break;
        }
    }

    static void OnTransactionComplete(PurchaseResult result)
    {
        
        Debug.Log("OnTransactionComplete: " + result.ProductIdentifier);
        Debug.Log("OnTransactionComplete: state: " + result.State);

        switch (result.State)
        {
            // Purchased and Restored both unlock, so a restored transaction brings back the
            // ad-free state.
            case SA.IOSNative.StoreKit.PurchaseState.Purchased:
            case SA.IOSNative.StoreKit.PurchaseState.Restored:


                UnlockProducts(result.ProductIdentifier);
               
                break;

            // A deferred transaction changes nothing; the state stays as it is until a later
            // transaction event reports another state.
            case SA.IOSNative.StoreKit.PurchaseState.Deferred:
              

                break;

            case SA.IOSNative.StoreKit.PurchaseState.Failed:

                Debug.Log("Transaction failed with error, code: " + result.Error.Code);
                Debug.Log("Transaction failed with error, description: " + result.Error.Message);

                
                IOSNativePopUpManager.showMessage("Transaction failed! ", result.Error.Message);

                break;
        }
        if (result.State == SA.IOSNative.StoreKit.PurchaseState.Failed)
        { 
            IOSNativePopUpManager.showMessage("Transaction failed", result.Error.Message);
        }
        else
        {
        }
    }

    static void OnRestoreComplete(SA.IOSNative.StoreKit.RestoreResult res)
    {
        if (res.IsSucceeded)
        {
            IOSNativePopUpManager.showMessage("Success", "Restore Completed");
        }
        else
        {
            IOSNativePopUpManager.showMessage("Error: " + res.Error.Code, res.Error.Message);
        }

    }
    private static void HandleOnVerificationComplete(VerificationResponse response) 
    {
       
        IOSNativePopUpManager.showMessage("Verification", "Transaction verification status: " + response.Status);
        Debug.Log("ORIGINAL JSON: " + response.OriginalJSON);
    }

    static void OnStoreKitInitComplete(SA.Common.Models.Result result)
    {
        if (result.IsSucceeded)
        {
            int avaliableProducts = 0;
            foreach (Product p in PaymentManager.Instance.Products)
            {
                if (p.IsAvailable)
                {
                    avaliableProducts++;
                }
            }
        }
        else
        {
        }
    }
    // ANDROID
    public static void buyItemAndroid()
    {
        // Android purchase entry point; it always buys the remove-ads product, and its result
        // arrives through OnProductPurchased.
        Debug.Log("buyItemAndroid");
        AndroidInAppPurchaseManager.Client.Purchase(REMOVE_ADS);
    }
    private static void OnBillingConnected(BillingResult result) {
		// Detaches first so setup is handled once. Product details are requested only on success,
		// and the response is logged in both cases.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished  -= OnBillingConnected;

		if(result.IsSuccess) {
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
		}

		Debug.Log("Response: " + result.Response.ToString() + " " +  result.Message);
	}

	private static void OnRetrieveProductsFinised(BillingResult result) {
      
		// Detaches itself so each product details request is handled once.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

		//Lets check if we are done
		if(result.IsSuccess) {
			//Logging the available products
			foreach(GoogleProductTemplate p in AndroidInAppPurchaseManager.Client.Inventory.Products) {
				Debug.Log(p.Title);
				Debug.Log(p.OriginalJson);
			}
		} else {
			AndroidMessage.Create("Failed to retrieve products", result.Response.ToString() + " " + result.Message);
		}

		Debug.Log("Connection Response: " +  result.Response.ToString() + " " + result.Message);
	}

	private static void OnProductPurchased(BillingResult result) {

        // A success sets the flag and hides the banner. Any failure is shown to the player as a
        // cancelled transaction, whatever its response code.
        if (result.IsSuccess)
        {
            AndroidMessage.Create("Remove Ads", "Remove Ads Purchased!");
            OnProcessingPurchasedProduct(result.Purchase);
			LocalPlayerPrefs._instance.AdsRemoved = true;
            Heyzap.HZBannerAd.Hide();
		} else {
			AndroidMessage.Create("Product Purchase Failed", "Transaction Cancelled.");
		}

		Debug.Log("Purchased Response: " + result.Response.ToString() + " " + result.Message);
	}


	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
        // Matched by SKU, so only the remove-ads product changes the stored ad state.
        switch (purchase.SKU)
        {
            case IAP_MANAGER.REMOVE_ADS:

                LocalPlayerPrefs._instance.AdsRemoved = true;
                Heyzap.HZBannerAd.Hide();
                break;

        }
	}
}
