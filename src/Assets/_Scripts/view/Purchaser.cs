using UnityEngine;
using System;
using System.Collections.Generic;
using TExtensionMethods;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP listener kept as one persistent instance. Only the consumable IDs from ItemConfProxy
/// are registered with the store.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser instance = null;

	// Unity IAP objects
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    static public List<string> kProductIDConsumableList;

	public static string
		kProductIDNonConsumable = "consumable",

		// General product identifiers for the subscription product type.
		kProductIDSubscription = "subscription";

	// Apple App Store-specific product identifier for the subscription product.
	private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

	// Google Play Store-specific product identifier subscription product.
	private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    private string _lastBuyProductId;

    public delegate void OnStatusChangeDelegate();
    public OnStatusChangeDelegate onInitHandler;

    public delegate void OnStatusChangeDelegateWithParam(string s);
    public OnStatusChangeDelegateWithParam onBuySucessHandler;
    public OnStatusChangeDelegateWithParam onBuyFailHandler;
    public OnStatusChangeDelegateWithParam onBuySuccessAhead;

    void Awake() {
		// Later copies destroy themselves, so only the first instance survives scene loads and
		// receives store callbacks.
		if (instance != null) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static IStoreController storeControler {
        get {
            return m_StoreController;
        }
    }

	void Start() {
		// Only the kept instance may configure the store.
		if (instance != this) {
            return;
        }

        // Must be set before initialization: InitializePurchasing iterates it, and ProcessPurchase
        // looks IDs up in it.
        kProductIDConsumableList = ItemConfProxy.instance.allProducts;

        // If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null) {
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
		}
	}

	public void InitializePurchasing() {
        Debug("InitializePurchasing");
		// If we have already connected to Purchasing ...
		if (IsInitialized()) {
			// ... we are done here.
			return;
		}

		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Add a product to sell / restore by way of its identifier.
        kProductIDConsumableList.ForEach(p => {
            // Every listed product is registered as Consumable, including any that are not.
            builder.AddProduct(p, ProductType.Consumable);
        });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized() {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProductID(string productId) {
        Debug("start buy " + productId);
        // If Purchasing has been initialized ...
        if (IsInitialized()) {
            // Shown before the purchase starts. ProcessPurchase and OnPurchaseFailed hide it
            // again.
            TopMainView.instance.SetLoadingBlocker(true);
            // A non-empty value marks that the user started a purchase. ProcessPurchase ignores
            // consumables arriving before that.
            _lastBuyProductId = productId;
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase) {
                Debug(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);


                AM.instance.logEvent("ts_start_purchase", product.definition.id, product.definition.storeSpecificId);
            }
            // Otherwise ...
            else {
                // ... report the product look-up failure situation  
                Debug("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else {
            // An uninitialized store is treated as a connectivity problem, and the user gets the
            // connect prompt.
            ConnectInternetView.create();
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases() {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized()) {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {
            // ... begin restoring purchases
            Debug("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // Logs every product on init, receipts included.
        for (var i = 0; i < controller.products.all.Length; i++) {
            var x = controller.products.all[i];
            Debug("Product: " + x.metadata.localizedTitle + "|" + x.metadata.localizedPrice + "|" + x.transactionID + "|" + x.receipt + "|" + x.definition.id + "/" + x.definition.storeSpecificId + "|" + x.ToString()
                + "|" + x.availableToPurchase
                );
        }

        // Subscribers such as price labels refresh here, because store prices exist only after
        // init.
        if (onInitHandler != null) {
            onInitHandler();
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        // Cleared first so every return path below leaves the UI unblocked.
        TopMainView.instance.SetLoadingBlocker(false);
        // A consumable product has been purchased by this user.
        if (kProductIDConsumableList.IndexOf(args.purchasedProduct.definition.id) != -1) {
            if (string.IsNullOrEmpty(_lastBuyProductId)) {
                Debug("ignore purchase success because user did not click buy " + args.purchasedProduct.definition.id);
                return PurchaseProcessingResult.Complete;
            }

            if (validate(args.purchasedProduct.receipt)) {
                // onBuySuccessAhead fires before the grant command and gets the product ID.
                // onBuySucessHandler fires after it and gets the store-specific ID.
                if (onBuySuccessAhead != null) {
                    onBuySuccessAhead(args.purchasedProduct.definition.id);
                }

                new HandlePurchaseSuccessCommand().excute(args.purchasedProduct.definition.id);
                Debug(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id + "/" + args.purchasedProduct.definition.storeSpecificId));
                if (onBuySucessHandler != null) {
                    onBuySucessHandler(args.purchasedProduct.definition.storeSpecificId);
                }
                recordPurchaseResultToAnalytics("ts_purchase_success", args.purchasedProduct.definition.id, args.purchasedProduct.definition.storeSpecificId, args.purchasedProduct.transactionID, args.purchasedProduct.receipt);
            }
            else {
                Debug("validate fail");
                recordPurchaseResultToAnalytics("ts_purchase_fail", args.purchasedProduct.definition.id, args.purchasedProduct.definition.id, args.purchasedProduct.transactionID, args.purchasedProduct.receipt, "validate fail");
            }
        }
        // Or ... an unknown product has been purchased by this user.
        else {
            Debug(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id + "/" + args.purchasedProduct.definition.storeSpecificId));
            if (onBuyFailHandler != null) {
                onBuyFailHandler(args.purchasedProduct.definition.storeSpecificId);
            }
            recordPurchaseResultToAnalytics("ts_purchase_fail", args.purchasedProduct.definition.id, args.purchasedProduct.definition.id, args.purchasedProduct.transactionID, args.purchasedProduct.receipt, "Unrecognized product");
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// The receipt is the event's second argument. The IDs and reason go in a query-style string,
    /// e.g. "id=a&amp;storeSpecificId=b&amp;reason=".
    /// </summary>
    private void recordPurchaseResultToAnalytics(string eventName, string id, string storeSpecificId, string transactionID, string receipt, string reason = "") {
        AM.instance.logEvent(eventName, receipt,
                                    "id=" + id + "&storeSpecificId=" + storeSpecificId + "&reason=" + reason);
        Debug("receipt=" + receipt);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        TopMainView.instance.SetLoadingBlocker(false);
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        if (onBuyFailHandler != null) {
            onBuyFailHandler(product.definition.storeSpecificId);
        }
        recordPurchaseResultToAnalytics("ts_purchase_fail", product.definition.id, product.definition.storeSpecificId, product.transactionID, product.receipt, failureReason.ToString());

        // A user cancel shows nothing. Any other failure shows the connect prompt.
        if (failureReason != PurchaseFailureReason.UserCancelled) {
            ConnectInternetView.create();
        }
    }

    private bool validate(string receipt) {
        return true;
    }

    public void Debug(object msg) {
        UnityEngine.Debug.Log(">>>>>>>>> " + msg);
    }

    /// <summary>
    /// Matches on storeSpecificId, not the product ID. Returns empty when nothing available
    /// matches, and callers treat empty as no price. Without a controller it reads the offline
    /// cached list.
    /// </summary>
    public string getLocalPrice(string productID) {
        UnityEngine.Debug.LogError(productID);
        string s = string.Empty;
        if (storeControler != null) {
            for (int i = 0; i < storeControler.products.all.Length; i++) {
                var p = storeControler.products.all[i];
                // There is no break, so if several products match, the last one wins.
                if (p.availableToPurchase && p.definition.storeSpecificId == productID) {
                    s = p.metadata.localizedPriceString;
                }
            }
        }
        else {
            var c = ProductsOffline.GetCachedProduct();
            if (c != null) {
                var cp = c.products.Find(x => string.Equals(x.productID, productID));
                if (cp != null) {
                    s = cp.price;
                }
            }
        }
        return s;
    }
}
