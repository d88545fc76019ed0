/*
 * Wraps Unity IAP: registers the game's products, starts purchases and credits completed ones. The
 * store controller, the extension provider and the pending purchase are static, so every Purchaser
 * instance and the static BuyProductID share them. Start initializes only if no controller exists
 * yet, and the store answers asynchronously through OnInitialized or OnInitializeFailed.
 * BuyProductID remembers the requested item before asking the store. ProcessPurchase later matches
 * the purchased ID against that remembered item and credits it through StoreController.AddNewBuy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    /// <summary>
    /// Stays null until OnInitialized runs; IsInitialized and every purchase path depend on it.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Only the most recent BuyProductID request is held, so a second request made before the first
    /// completes replaces it.
    /// </summary>
    private static ItemBuy itemBuyStatic;
    private static ConsumableType consumableTypeStatic;

    private static GameObject positionCoin;

    private void Start()
    {
        if (m_StoreController == null)
            InitializePurchasing();
    }

    public void InitializePurchasing()
    {
        if (IsInitialized()) return;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Money items register as consumables that can be bought repeatedly, and noAds items
        // register as non-consumables.
        List<ItemBuy> moneys = ConsumablesHelper.consumables[ConsumableType.Money];
        foreach (var item in moneys)
            builder.AddProduct(item.id, ProductType.Consumable);

        List<ItemBuy> noAds = ConsumablesHelper.consumables[ConsumableType.noAds];
        foreach (var item in noAds)
            builder.AddProduct(item.id, ProductType.NonConsumable);

        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);

        // The subscription maps one shared product ID to separate store-specific identifiers for
        // the Apple App Store and Google Play.
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs {
            { kProductNameAppleSubscription, AppleAppStore.Name },
            { kProductNameGooglePlaySubscription, GooglePlay.Name },
        });

        UnityPurchasing.Initialize(this, builder);
    }

    private static bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public static void BuyProductID(ItemBuy item, ConsumableType consumableType, GameObject _positionCoin = null)
    {
        // These are stored before the initialization check, so the pending item is replaced even
        // when no purchase is started.
        itemBuyStatic = item;
        consumableTypeStatic = consumableType;
        positionCoin = _positionCoin;

        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(item.id);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // This call is asynchronous; the outcome arrives in ProcessPurchase or
                // OnPurchaseFailed.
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

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Only iPhone and macOS players are treated as supporting restore; other platforms just
        // log.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Uses an ordinal comparison against the remembered item. A match credits it and, when a
        // position object was passed, spawns a coin at that object's position in the menu scene.
        if (string.Equals(args.purchasedProduct.definition.id, itemBuyStatic.id, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            StoreController.AddNewBuy(itemBuyStatic, consumableTypeStatic);
            if (positionCoin != null)
                CoinHelper.CreateCoin_SceneMenu(positionCoin.transform.position, null);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Completing every product, recognised or not, tells the store not to redeliver this
        // purchase.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
