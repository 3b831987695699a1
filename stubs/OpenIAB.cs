// Stand-in for the OnePF OpenIAB billing plug-in: no store is reached, and a purchase answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

/// <summary>
/// Holds the store events the billing calls raise; listeners subscribe to the static events.
/// </summary>
public class OpenIABEventManager : MonoBehaviour
{
    // Some events are never raised here (the stand-in never fails those ways), only subscribed to.
#pragma warning disable 0067
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<OnePF.Inventory> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<OnePF.Purchase> purchaseSucceededEvent;
    public static event Action<int, string> purchaseFailedEvent;
    public static event Action<OnePF.Purchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore 0067

    internal static void RaiseBillingSupported()
    {
        if (billingSupportedEvent != null)
            billingSupportedEvent();
    }

    internal static void RaiseQueryInventorySucceeded(OnePF.Inventory inventory)
    {
        if (queryInventorySucceededEvent != null)
            queryInventorySucceededEvent(inventory);
    }

    internal static void RaisePurchaseSucceeded(OnePF.Purchase purchase)
    {
        if (purchaseSucceededEvent != null)
            purchaseSucceededEvent(purchase);
    }

    internal static void RaisePurchaseFailed(int errorCode, string errorMessage)
    {
        if (purchaseFailedEvent != null)
            purchaseFailedEvent(errorCode, errorMessage);
    }

    internal static void RaiseConsumePurchaseSucceeded(OnePF.Purchase purchase)
    {
        if (consumePurchaseSucceededEvent != null)
            consumePurchaseSucceededEvent(purchase);
    }
}

namespace OnePF
{
    /// <summary>
    /// Billing calls; each one records what was asked and answers at once through OpenIABEventManager.
    /// A purchase fails (unpaid) unless a test has set AnswerPaid.
    /// </summary>
    public static class OpenIAB
    {
        /// <summary>
        /// Only the test assembly can set this; nothing in the game or the host does.
        /// </summary>
        internal static bool AnswerPaid;

        public static void mapSku(string sku, string storeName, string storeSku)
        {
            Engine.Record("OpenIAB: mapSku " + sku + " -> " + storeName + " " + storeSku);
        }

        public static void init(Options options)
        {
            Engine.Record("OpenIAB: init");
            OpenIABEventManager.RaiseBillingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            Engine.Record("OpenIAB: queryInventory " + string.Join(", ", skus));
            OpenIABEventManager.RaiseQueryInventorySucceeded(new Inventory());
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            Engine.Record("OpenIAB: purchaseProduct " + sku);
            if (AnswerPaid)
                OpenIABEventManager.RaisePurchaseSucceeded(Purchase.CreateFromSku(sku));
            else
                OpenIABEventManager.RaisePurchaseFailed(6, "no store in this build, " + sku + " not paid");
        }

        public static void consumeProduct(Purchase purchase)
        {
            Engine.Record("OpenIAB: consumeProduct " + purchase.Sku);
            OpenIABEventManager.RaiseConsumePurchaseSucceeded(purchase);
        }
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING
    }

    public enum SearchStrategy
    {
        INSTALLER_THEN_BEST_FIT
    }

    /// <summary>
    /// Store settings given to init; kept as given, nothing reads them.
    /// </summary>
    public class Options
    {
        public OptionsVerifyMode verifyMode;
        public string[] prefferedStoreNames;
        public string[] availableStoreNames;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }

    public class Purchase
    {
        public string Sku { get; private set; }

        public static Purchase CreateFromSku(string sku)
        {
            Purchase purchase = new Purchase();
            purchase.Sku = sku;
            return purchase;
        }

        public override string ToString()
        {
            return "Purchase " + Sku;
        }
    }

    /// <summary>
    /// Always empty: nothing is ever owned.
    /// </summary>
    public class Inventory
    {
        public override string ToString()
        {
            return "Inventory (empty)";
        }
    }
}
