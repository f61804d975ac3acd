/*
 * Runs in-app purchases through OpenIAB against the Google store. OnEnable and OnDisable attach
 * and detach all billing event handlers. Start maps each Android SKU to itself and initialises the
 * store with the licence key. A purchase keeps the caller's callback, which the success or failure
 * event later invokes with a PurchaseCallBack, and a successful purchase is consumed straight
 * away. Inventory and consume results are only logged.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;

public class InAppManager : Rooster.Singleton<InAppManager>
{
    /// <summary>
    /// Set to true once the store reports billing support.
    /// </summary>
    private bool _isInitialized;
    /// <summary>
    /// Holds the last non-null callback given to PurchaseProduct; it is not cleared after a result,
    /// so a later purchase made with a null callback reports to the earlier one.
    /// </summary>
    private System.Action<PurchaseCallBack> inAppCallback;
    public string lincenseKey;

    public List<string> skuListAndroid;
    public List<string> skuListIOS;
    public List<string> skuListWP;

    #region Init

    void OnEnable()
    {
        // Listen to all billing events
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    void OnDisable()
    {
        // Remove all event handlers
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    // Use this for initialization
    void Start()
    {
        foreach (var item in skuListAndroid)
        {
            // Maps each SKU to the same name for the Google store, so game code uses the store SKU
            // directly.
            OpenIAB.mapSku(item, OpenIAB_Android.STORE_GOOGLE, item);
        }

        var options = new Options();
        // The options ask OpenIAB to verify purchases, limit the store search to the Google store
        // and supply lincenseKey as that store's key.
        options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        options.prefferedStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE };
        options.availableStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE };
        options.storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE, lincenseKey } };
        options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
        OpenIAB.init(options);
    }

    public void QueryInventory(string[] skus) {
      OpenIAB.queryInventory(skus);
    }

    #endregion Init

    #region PurchaseCall

    public void PurchaseProduct(string sku, System.Action<PurchaseCallBack> callback)
    {
        if (callback != null) inAppCallback = callback;
        // The second argument is the developer payload, passed empty.
        OpenIAB.purchaseProduct(sku, string.Empty);
    }

    public void ConsumeProduct(OnePF.Purchase purchase)
    {
        OpenIAB.consumeProduct(purchase);
    }

    public void ConsumeProduct(string sku)
    {
        // Builds a Purchase from the SKU alone, so a product can be consumed without the original
        // purchase record.
        OpenIAB.consumeProduct(OnePF.Purchase.CreateFromSku(sku));
    }

    #endregion PurchaseCall

    #region Initial BillEvent

    private void billingSupportedEvent()
    {
        _isInitialized = true;
        Debug.Log("billingSupportedEvent");
    }

    private void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    private void queryInventorySucceededEvent(Inventory inventory)
    {
        Debug.Log("queryInventorySucceededEvent: " + inventory);
    }

    private void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }

    private void purchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        if (inAppCallback != null)
        {
            var p = new PurchaseCallBack();
            p.success = true;
            inAppCallback(p);
        }

        // Consumption follows the callback and happens whether or not a callback was set.
        ConsumeProduct(purchase);
    }

    /// <summary>
    /// errorCode is not used; the callback receives only success set to false.
    /// </summary>
    private void purchaseFailedEvent(int errorCode, string errorMessage)
    {
        Debug.Log("purchaseFailedEvent: " + errorMessage);
        if (inAppCallback != null)
        {
            var p = new PurchaseCallBack();
            p.success = false;
            inAppCallback(p);
        }
    }

    private void consumePurchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }

    private void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }
}
#endregion Initial BillEvent

/// <summary>
/// Result passed to the purchase callback: success is true after a completed purchase and false
/// after a failed one.
/// </summary>
public class PurchaseCallBack
{
    public bool success;
}
