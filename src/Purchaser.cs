using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

/// <summary>
/// The game's listener of Unity IAP: it sets the store up with the game's consumable products and
/// hands each purchase and each failure to its owner (PurcharseIOS). Purchases are left pending
/// until the owner confirms them through m_StoreController.
/// </summary>
public class Purchaser : IStoreListener
{
    public static IStoreController m_StoreController;

    public List<string> ProductConsumeableIDList = new List<string>();

    private Action<int> mInitCallback;
    private Action<object> mProcessPurchase;
    private Action<string> mPurchaseFailed;

    /// <summary>initCallback gets 1 once the store is ready, 0 when it could not start.</summary>
    public void Init(List<string> productList, Action<int> initCallback, Action<object> processPurchase, Action<string> purchaseFailed)
    {
        ProductConsumeableIDList = productList;
        mInitCallback = initCallback;
        mProcessPurchase = processPurchase;
        mPurchaseFailed = purchaseFailed;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string productId in productList)
        {
            builder.AddProduct(productId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return m_StoreController != null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        mInitCallback(1);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        TDebug.LogFormat("Purchaser init failed: {0}", error);
        mInitCallback(0);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        mProcessPurchase(e);
        return PurchaseProcessingResult.Pending;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        mPurchaseFailed(reason.ToString());
    }
}
