using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Ralrenix
{
    // Deriving from IStoreListener enables this class to receive messages from Unity Purchasing.
    public class IAPManager : IStoreListener
    {
        public class Sales
        {
            public ProductType type;
            public string allPlatformsID;
            public IDs platformSpecificIDs;
        }

        public const string STORYPURCHASE = "FULLSTORYPURCHASED";

        IStoreController controller; // The Unity Purchasing system.
        IExtensionProvider extensions; // The store-specific Purchasing subsystems.
        bool restoring;

        public IAPManager()
        {
            ConfigurationBuilder tempBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // This intializes the ids, so they can be used. They are specific for each sale. 
            Sales gemSale = new Sales
                    {
                        allPlatformsID = "100_gold_coins",
                        platformSpecificIDs = new IDs
                        {
                            { "100_gold_coins_google", GooglePlay.Name },
                            { "100_gold_coins_mac", MacAppStore.Name },
                        }
                    };

            // Adds the given sale to the builder, which then gets initialized.
            AddSale(tempBuilder, gemSale);

            // The purchases are initialized right away to see if the app can buy in app products.
            UnityPurchasing.Initialize(this, tempBuilder);
        }

        // Alternatively the constructor can take an array of sales, if they are already written down.
        public IAPManager(Sales[] sales)
        {
            ConfigurationBuilder tempBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var sale in sales)
            {
                AddSale(tempBuilder, sale);
            }

            // The purchases are initialized right away to see if the app can buy in app products.
            UnityPurchasing.Initialize(this, tempBuilder);
        }

        public IAPManager(Sales sale)
        {
            ConfigurationBuilder tempBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            AddSale(tempBuilder, sale);

            // The purchases are initialized right away to see if the app can buy in app products.
            UnityPurchasing.Initialize(this, tempBuilder);
        }



        public event Action OnPurchaseReady;         // Called, when successfully initialized.
        public event Action OnInitialisationFailed;  // Called if purchasing cannot be initialized for some reason.
        public event Action OnPurchaseSucceeded;     // Called after a purchase was succesfull.
        public event Action OnPurchaseHasFailed;     // Called, if the purchase fails. No need to cehck at what point the purchase failed. Just restart.
        public event Action<bool> OnPurchasesRestored;     // Called after restoring purchases, with whether restoring succeeded.

        public bool Initialized
        {
            get
            {
                // Only say we are initialized if both the Purchasing references are set.
                return controller != null && extensions != null;
            }
        }

        public Product[] PurchasedProducts
        {
            get
            {
                if (controller == null)
                    return null;

                return controller.products.all;
            }
        }

        void AddSale(ConfigurationBuilder builder, Sales sale)
        {
            builder.AddProduct(sale.allPlatformsID, sale.type, sale.platformSpecificIDs);
        }


        /// <summary>
        /// Starts the purchase of the given sale.
        /// </summary>
        /// <returns>Whether the purchase could be started.</returns>
        /// <param name="sale">The sale to buy.</param>
        public bool Buy(Sales sale)
        {
            if (!Initialized)
            {
                return false;
            }

            // This initializes the purchase by the platform used.
            controller.InitiatePurchase(sale.allPlatformsID);
            return true;
        }

        public bool IsPurchased(Sales sale)
        {
            return (Initialized && controller.products.WithID(sale.allPlatformsID).hasReceipt) || PlayerPrefs.HasKey(STORYPURCHASE);
        }

        public void ResetPurchase()
        {
            PlayerPrefs.DeleteKey(STORYPURCHASE);
        }

        public string GetPriceOf(Sales sale)
        {
            if (!Initialized)
            {
                return string.Empty;
            }

            return controller.products.WithID(sale.allPlatformsID).metadata.localizedPriceString;
        }


        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;

            if (OnPurchaseReady != null)
                OnPurchaseReady();
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            if (OnInitialisationFailed != null)
                OnInitialisationFailed();
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            PlayerPrefs.SetInt(STORYPURCHASE, 1);

            if (OnPurchaseSucceeded != null)
                OnPurchaseSucceeded();

            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            if (OnPurchaseHasFailed != null)
                OnPurchaseHasFailed();
        }
        public void RestorePurchases()
        {
            if (!Initialized)
            {
                return;
            }

            if (restoring)
            {
                return;
            }

            restoring = true;

            IAppleExtensions apple = extensions.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                restoring = false;

                if (result)
                {
                    PlayerPrefs.SetInt(STORYPURCHASE, 1);
                }

                if (OnPurchasesRestored != null)
                {
                    OnPurchasesRestored(result);
                }
            });
        }
    }
}
