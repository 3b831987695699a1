/*
 * Runs in-app purchases through OpenIAB, limited to the Google store. Start maps each Android SKU
 * to itself and starts billing with the license key. The event handlers attached in OnEnable and
 * detached in OnDisable log each result. PurchaseProduct stores its callback, and the success or
 * failure event later calls it. A successful purchase is consumed right away, so the same item can
 * be bought again. Only one callback is kept, so a newer purchase replaces the callback of an
 * earlier pending one.
 */
using System;
using System.Collections.Generic;
using RenbeDor;
using com.dalralio.tools;
using OnePF;
using Rooster;
using UnityEngine;

namespace Rooster
{
    public class PurchaseCallBack
    {
        public bool success;
    }

    public class InAppManager : Singleton<InAppManager>
    {
        private bool _isInitialized;
        /// <summary>
        /// The callback is kept after it runs, so a later purchase made without a callback reports
        /// to the previous caller's callback.
        /// </summary>
        private Action<PurchaseCallBack> inAppCallback;

        public string lincenseKey;

        public List<string> skuListAndroid;
        public List<string> skuListIOS;
        public List<string> skuListWP;

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed manager
        /// from receiving OpenIAB events.
        /// </summary>
        void OnEnable()
        {
            // Listen to all events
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

        void Start()
        {
            // Each Android SKU is mapped to the same id in the Google store, so callers pass the
            // store's product ids directly.
            foreach (string id in skuListAndroid)
                OpenIAB.mapSku(id, OpenIAB_Android.STORE_GOOGLE, id);

            var options = new Options();
            // Verification uses the license key listed under the Google store in storeKeys below.
            options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
            options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
            options.availableStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
            options.storeKeys = new Dictionary<string, string>() { { OpenIAB_Android.STORE_GOOGLE, lincenseKey } };
            // Prefers the store that installed the app, then the best match among the stores
            // listed above.
            options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

            OpenIAB.init(options);
        }

        public void QueryInventory(string[] skus)
        {
            OpenIAB.queryInventory(skus);
        }

        public void PurchaseProduct(string sku, Action<PurchaseCallBack> callback = null)
        {
            if (callback != null)
                inAppCallback = callback;

            // The developer payload is sent empty.
            OpenIAB.purchaseProduct(sku, string.Empty);
        }

        public void ConsumeProduct(Purchase purchase)
        {
            OpenIAB.consumeProduct(purchase);
        }

        public void ConsumeProduct(string sku)
        {
            // Builds a Purchase from the SKU alone, for consuming an item when no Purchase object
            // is at hand.
            OpenIAB.consumeProduct(Purchase.CreateFromSku(sku));
        }

        private void billingSupportedEvent()
        {
            _isInitialized = true;
            Debug.Log(EncryptManager.decode("FhsNAkcDBj0dXhgaHBMRFiQYSwMV"));
        }

        private void billingNotSupportedEvent(string error)
        {
            Debug.Log(EncryptManager.decode("FhsNAkcDBiAHWjsAHhcbABULSigXCwZaUlU=") + error);
        }

        private void queryInventorySucceededEvent(Inventory inventory)
        {
            Debug.Log(EncryptManager.decode("BQcEHFckDxgNQBwaHB4nBwINSwgFCwxrHhAAE05S") + inventory);
        }

        private void queryInventoryFailedEvent(string error)
        {
            Debug.Log(EncryptManager.decode("BQcEHFckDxgNQBwaHB4yEwgCSwkkGA1AHE9O") + error);
        }

        private void purchaseSucceededEvent(Purchase purchase)
        {
            Debug.Log(EncryptManager.decode("BAcTDUYMEgs7WwsWCwIQFwUrWAgPGlIO") + purchase);
            // The callback sees success before the item is consumed; if consuming fails,
            // consumePurchaseFailedEvent only logs it.
            if (inAppCallback != null)
            {
                var p = new PurchaseCallBack();
                p.success = true;
                inAppCallback(p);
            }
            ConsumeProduct(purchase);
        }

        private void purchaseFailedEvent(int errorCode, string errorMessage)
        {
            Debug.Log(EncryptManager.decode("BAcTDUYMEgsuTwEZCwMxBAQAWldB") + errorMessage);
            // The error code and message are not passed on; the callback only learns that success
            // is false.
            if (inAppCallback != null)
            {
                var p = new PurchaseCallBack();
                p.success = false;
                inAppCallback(p);
            }
        }

        private void consumePurchaseSucceededEvent(Purchase purchase)
        {

            Debug.Log(EncryptManager.decode("Fx0PHVsABD4dXAsdDxQRIRQNTQgECg1KLQMLCQBIQQ==") + purchase);
        }

        private void consumePurchaseFailedEvent(string error)
        {
            Debug.Log(EncryptManager.decode("Fx0PHVsABD4dXAsdDxQRNAAHQggFKx5LBgFURw==") + error);
        }

    }
}
