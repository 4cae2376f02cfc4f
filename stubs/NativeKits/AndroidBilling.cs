// Stand-in for the Android native kit's in-app billing: answers at once, and purchases are canceled unless a test allows the next one.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleProductTemplate
{
    public string SKU;
    public string Title;
    public string OriginalJson;
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class AndroidInventory
{
    public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
}

public class BillingResult
{
    public int Response;
    public string Message;
    public GooglePurchaseTemplate Purchase;

    public bool IsSuccess => Response == 0;
}

public class AndroidInAppPurchaseManager
{
    static AndroidInAppPurchaseManager client;
    public static AndroidInAppPurchaseManager Client => client ??= new AndroidInAppPurchaseManager();

    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;

    // Only a test sets this: the next Purchase then succeeds; it goes back to false after that Purchase.
    public static bool NextPurchaseSucceeds;

    static List<string> skus = new List<string>();
    static AndroidInventory inventory = new AndroidInventory();

    public AndroidInventory Inventory => inventory;

    public void AddProduct(string sku)
    {
        if (!skus.Contains(sku)) skus.Add(sku);
    }

    public void Connect()
    {
        // Reports success at once, within the same call, whereas the real kit answers only after
        // connecting to the billing service.
        ActionBillingSetupFinished?.Invoke(new BillingResult { Response = 0, Message = "OK" });
    }

    public void RetrieveProducDetails()
    {
        inventory.Products.Clear();
        foreach (string sku in skus)
            inventory.Products.Add(new GoogleProductTemplate { SKU = sku, Title = sku, OriginalJson = "{\"productId\":\"" + sku + "\"}" });
        ActionRetrieveProducsFinished?.Invoke(new BillingResult { Response = 0, Message = "OK" });
    }

    public void Purchase(string sku)
    {
        bool ok = NextPurchaseSucceeds;
        NextPurchaseSucceeds = false;
        Engine.Record("purchase", sku + (ok ? " purchased" : " canceled"));
        ActionProductPurchased?.Invoke(ok
            ? new BillingResult { Response = 0, Message = "OK", Purchase = new GooglePurchaseTemplate { SKU = sku } }
            : new BillingResult { Response = 1, Message = "canceled" });
    }
}
