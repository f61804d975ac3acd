// Stand-in for the OpenIAB in-app billing plugin (OnePF): a store that answers unpaid; only a test's own call lets one purchase succeed.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING, SKIP, VERIFY_ONLY_KNOWN }

    public enum SearchStrategy { INSTALLER, BEST_FIT, INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public OptionsVerifyMode verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        public string[] prefferedStoreNames = new string[0];
        public string[] availableStoreNames = new string[0];
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
        public SearchStrategy storeSearchStrategy = SearchStrategy.INSTALLER;
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Purchase
    {
        public string Sku { get; set; }
        public string DeveloperPayload { get; set; } = "";

        public static Purchase CreateFromSku(string sku)
        {
            return new Purchase { Sku = sku };
        }

        public override string ToString() { return "Purchase " + Sku; }
    }

    // The store stand-in holds no purchases, so the inventory is always empty.
    public class Inventory
    {
    }

#pragma warning disable CS0414 // events the store stand-in never raises, kept for the callers
    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        static OpenIABEventManager()
        {
            UnityEngine.EngineHost.Resetting += () =>
            {
                billingSupportedEvent = null;
                billingNotSupportedEvent = null;
                queryInventorySucceededEvent = null;
                queryInventoryFailedEvent = null;
                purchaseSucceededEvent = null;
                purchaseFailedEvent = null;
                consumePurchaseSucceededEvent = null;
                consumePurchaseFailedEvent = null;
            };
        }

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        internal static void InventoryQueried(Inventory inventory) { queryInventorySucceededEvent?.Invoke(inventory); }
        internal static void PurchaseSucceeded(Purchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
        internal static void PurchaseFailed(int code, string message) { purchaseFailedEvent?.Invoke(code, message); }
        internal static void ConsumeSucceeded(Purchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
    }
#pragma warning restore CS0414

    public static class OpenIAB
    {
        public static Options InitOptions { get; private set; }
        public static List<(string sku, string storeName, string storeSku)> MappedSkus { get; } = new List<(string, string, string)>();
        public static List<string> Consumed { get; } = new List<string>();
        static bool succeedNext;

        static OpenIAB()
        {
            UnityEngine.EngineHost.Resetting += () =>
            {
                InitOptions = null;
                MappedSkus.Clear();
                Consumed.Clear();
                succeedNext = false;
            };
        }

        // Test-only: lets the NEXT purchaseProduct succeed (one purchase; cleared after use and on engine reset).
        public static void SucceedNextPurchase()
        {
            succeedNext = true;
        }

        public static void mapSku(string sku, string storeName, string storeSku)
        {
            MappedSkus.Add((sku, storeName, storeSku));
        }

        public static void init(Options options)
        {
            InitOptions = options;
            // Billing is reported as supported before init returns, with no store connection. The
            // plugin reports this later, once the store answers.
            OpenIABEventManager.BillingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            // The inventory is reported at once and is empty, whatever skus are asked for. The
            // plugin returns the purchases the store holds.
            OpenIABEventManager.InventoryQueried(new Inventory());
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            if (!succeedNext)
            {
                // No store dialog is shown here. The failure, with code 1, is raised before
                // purchaseProduct returns.
                OpenIABEventManager.PurchaseFailed(1, "Purchase not completed");
                return;
            }
            succeedNext = false;
            OpenIABEventManager.PurchaseSucceeded(new Purchase { Sku = sku, DeveloperPayload = developerPayload });
        }

        public static void consumeProduct(Purchase purchase)
        {
            // Consuming always succeeds at once. The purchase is only recorded, and it is not
            // checked against any earlier purchase.
            Consumed.Add(purchase.Sku);
            OpenIABEventManager.ConsumeSucceeded(purchase);
        }
    }
}
