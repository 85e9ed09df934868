/*
 * Handles the single non-consumable no-ads product through Unity IAP. Start begins initialization
 * once. The static store controller and extension provider are set only in the OnInitialized
 * callback, so buy and restore calls just log a failure until that callback has run. A completed
 * purchase arrives in ProcessPurchase, which sets Items.IsNoAds and hides the purchase buttons
 * through GuiControl.instance. RestorePurchases works only on Apple platforms, and restored items
 * also come back through ProcessPurchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class InappController : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so another instance or a reloaded scene reuses an already initialized store instead
    /// of initializing again.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// The same string serves as the product id and as the store-specific id for both stores.
    /// </summary>
    private static string kProductIDNonConsumable = "com.example.armor.noads";
    private static string kProductNameNoAds = "com.example.armor.noads";

    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Registers the product under both the Apple App Store and Google Play names, then starts
        // asynchronous initialization with this object as the listener.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable, new IDs()
        {
            {kProductNameNoAds, AppleAppStore.Name},
            {kProductNameNoAds, GooglePlay.Name}
        });

        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Both references must be set; OnInitialized assigns them together.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }

    /// <summary>
    /// The purchase starts only when the store is initialized and the product is known and
    /// available. The outcome arrives later in ProcessPurchase or OnPurchaseFailed, and any
    /// exception raised here is caught and logged.
    /// </summary>
    public void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Only iPhone and macOS players restore here; every other platform just logs and returns.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback result reports only whether the restore request ran; restored products
            // are delivered through ProcessPurchase.
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Only the no-ads id changes any state, and it relies on GuiControl.instance already being
    /// set. Every product, matched or not, returns Complete, which tells Unity IAP the purchase is
    /// finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Items.IsNoAds = true;
            GuiControl.instance.noAdsButton.SetActive(false);
            GuiControl.instance.restoreBtn.SetActive(false);
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id rather than the generic product id.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
