// Stand-in for the OnePF OpenIAB billing plug-in (namespace OnePF). There is no store here: init
// reports billing as supported, queryInventory lists the asked SKUs at one plain price with nothing
// owned but what a test paid for, and purchaseProduct answers unpaid (purchaseFailedEvent) on a
// later frame, as the store's own screen would. Only a test may set OpenIAB.TestPayNext to make the
// next purchase succeed. consumeProduct consumes an owned purchase. The store keeps an account a
// saved values' folder, in memory: a restart of the game keeps what it owns, as a store does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OnePF
{
    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public static class OpenIAB_iOS
    {
        public const string STORE = "appstore";
    }

    public enum SearchStrategy
    {
        INSTALLER,
        BEST_FIT,
        INSTALLER_THEN_BEST_FIT
    }

    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING,
        VERIFY_SKIP,
        VERIFY_ONLY_KNOWN
    }

    public class Options
    {
        public bool checkInventory = true;
        public string[] availableStoreNames = new string[0];
        public string[] prefferedStoreNames = new string[0];
        public SearchStrategy storeSearchStrategy = SearchStrategy.INSTALLER;
        public OptionsVerifyMode verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public class SkuDetails
    {
        public string Sku { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        /// <summary>The price as the store shows it, e.g. "$0.99".</summary>
        public string Price { get; private set; }
        /// <summary>The price as a plain number, e.g. "0.99".</summary>
        public string PriceValue { get; private set; }
        public string CurrencyCode { get; private set; }

        internal SkuDetails(string sku, string price, string priceValue, string currencyCode)
        {
            Sku = sku;
            Title = sku;
            Description = "";
            Price = price;
            PriceValue = priceValue;
            CurrencyCode = currencyCode;
        }
    }

    public class Purchase
    {
        public string Sku { get; private set; }

        internal Purchase(string sku)
        {
            Sku = sku;
        }
    }

    /// <summary>What queryInventory found: a snapshot, later purchases do not change it.</summary>
    public class Inventory
    {
        readonly List<SkuDetails> details;
        readonly List<Purchase> purchases;

        internal Inventory(List<SkuDetails> details, List<Purchase> purchases)
        {
            this.details = details;
            this.purchases = purchases;
        }

        public List<SkuDetails> GetAllAvailableSkus()
        {
            return new List<SkuDetails>(details);
        }

        public List<string> GetAllOwnedSkus()
        {
            return purchases.Select(p => p.Sku).ToList();
        }

        public List<Purchase> GetAllPurchases()
        {
            return new List<Purchase>(purchases);
        }
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        // Billing is always supported and there is no restoreTransactions here, so the
        // not-supported and restore events are never raised.
#pragma warning disable 67
        public static event Action<string> billingNotSupportedEvent;
#pragma warning restore 67
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
#pragma warning disable 67
        public static event Action restoreSucceededEvent;
        public static event Action<string> restoreFailedEvent;
        public static event Action<string> transactionRestoredEvent;
#pragma warning restore 67

        internal static void BillingSupported()
        {
            if (billingSupportedEvent != null) billingSupportedEvent();
        }

        internal static void QueryInventorySucceeded(Inventory inventory)
        {
            if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory);
        }

        internal static void QueryInventoryFailed(string error)
        {
            if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
        }

        internal static void PurchaseSucceeded(Purchase purchase)
        {
            if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
        }

        internal static void PurchaseFailed(int code, string message)
        {
            if (purchaseFailedEvent != null) purchaseFailedEvent(code, message);
        }

        internal static void ConsumePurchaseSucceeded(Purchase purchase)
        {
            if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
        }

        internal static void ConsumePurchaseFailed(string error)
        {
            if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
        }
    }

    public static class OpenIAB
    {
        // Error codes of the store's billing answers.
        const int ERROR_USER_CANCELED = 1;
        const int ERROR_ITEM_UNAVAILABLE = 4;
        const int ERROR_ITEM_ALREADY_OWNED = 7;
        const int ERROR_NOT_INITIALIZED = -1008;

        const string Price = "$0.99";
        const string PriceValue = "0.99";
        const string CurrencyCode = "USD";

        /// <summary>
        /// For tests only, never set by the game: when true, the next purchaseProduct of a mapped SKU
        /// is paid for and succeeds; it is cleared as it is used.
        /// </summary>
        public static bool TestPayNext;

        static bool initialized;
        static string storeName = OpenIAB_Android.STORE_GOOGLE;
        static readonly Dictionary<string, string> storeSkus = new Dictionary<string, string>();
        // Not readonly: a new host keeps this same store, and a new folder gets an empty account.
        static Dictionary<string, List<Purchase>> accounts = new Dictionary<string, List<Purchase>>();
        static List<Purchase> owned
        {
            get
            {
                List<Purchase> account;
                if (!accounts.TryGetValue(Application.persistentDataPath, out account))
                    accounts[Application.persistentDataPath] = account = new List<Purchase>();
                return account;
            }
        }
        static int orders;

        static void Log(string msg)
        {
            Debug.Log("OpenIAB | " + msg);
        }

        public static void mapSku(string sku, string storeName, string storeSku)
        {
            storeSkus[sku] = storeSku;
        }

        public static void init(Options options)
        {
            if (options.availableStoreNames != null && options.availableStoreNames.Length > 0)
            {
                storeName = options.availableStoreNames[0];
            }
            initialized = true;
            Log("init: billing supported (" + storeName + ", " + storeSkus.Count + " SKUs mapped)");
            OpenIABEventManager.BillingSupported();
        }

        public static void queryInventory(string[] inAppSkus)
        {
            if (!initialized)
            {
                OpenIABEventManager.QueryInventoryFailed("Billing is not initialized");
                return;
            }
            List<SkuDetails> details = (inAppSkus ?? new string[0]).Distinct()
                .Select(sku => new SkuDetails(sku, Price, PriceValue, CurrencyCode)).ToList();
            Log("queryInventory: " + details.Count + " SKUs at " + Price + ", " + owned.Count + " owned");
            OpenIABEventManager.QueryInventorySucceeded(new Inventory(details, new List<Purchase>(owned)));
        }

        /// <summary>The answer comes on a later frame: failed (unpaid) unless a test set TestPayNext.</summary>
        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            int code;
            string message;
            if (!initialized)
            {
                code = ERROR_NOT_INITIALIZED;
                message = "Billing is not initialized";
            }
            else if (sku == null || !storeSkus.ContainsKey(sku))
            {
                code = ERROR_ITEM_UNAVAILABLE;
                message = "Item unavailable: " + sku;
            }
            else if (owned.Any(p => p.Sku == sku))
            {
                code = ERROR_ITEM_ALREADY_OWNED;
                message = "Item already owned: " + sku;
            }
            else if (TestPayNext)
            {
                TestPayNext = false;
                Purchase purchase = new Purchase(sku);
                owned.Add(purchase);
                Log("purchaseProduct " + sku + ": paid (test), order " + (++orders));
                PluginCallbacks.RunLater(() => OpenIABEventManager.PurchaseSucceeded(purchase));
                return;
            }
            else
            {
                code = ERROR_USER_CANCELED;
                message = "Purchase not paid: there is no store here";
            }
            Log("purchaseProduct " + sku + ": failed, " + code + " " + message);
            PluginCallbacks.RunLater(() => OpenIABEventManager.PurchaseFailed(code, message));
        }

        public static void consumeProduct(Purchase purchase)
        {
            Purchase mine = purchase == null ? null : owned.FirstOrDefault(p => p.Sku == purchase.Sku);
            if (mine == null)
            {
                Log("consumeProduct: not owned");
                OpenIABEventManager.ConsumePurchaseFailed("Item not owned");
                return;
            }
            owned.Remove(mine);
            Log("consumeProduct " + mine.Sku + ": consumed");
            OpenIABEventManager.ConsumePurchaseSucceeded(purchase);
        }
    }
}
