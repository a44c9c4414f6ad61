/*
 * Runs in-app purchases on Unity IAP through a Purchaser object. Init creates that object once and
 * registers ProcessPurchase and OnPurchaseFailed as its callbacks. BuyProduct stores the product
 * and order ids, then calls BuyProductID. BuyProductID raises the UI loading flag and starts the
 * purchase on the shared store controller. ProcessPurchase reads the receipt of a recognised
 * consumable and sends a verify request to the game server. ComfirmPendingProductID confirms a
 * pending purchase with the store controller. Every method except OnPurchaseFailed dereferences
 * mPurchaser, so Init must run before them.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class PurcharseIOS
{
    public Purchaser mPurchaser;
    private string mCurProductId;
    private string mPayOrderIdx;

    public string CurTransactionID = string.Empty;

    public PurcharseIOS()
    {
    }

    public void Init(List<string> productList, Action<int> initCallback)
    {
        // Only the first call creates and initialises the Purchaser. Later calls, even with a
        // different product list or callback, are ignored.
        if (mPurchaser == null)
        {
            mPurchaser = new Purchaser();
            mPurchaser.Init(productList, initCallback, ProcessPurchase, OnPurchaseFailed);
        }
    }

    // 6. 购买
    public void ProcessPurchase(object argsObj)
    {
        // The argument arrives as object and is cast directly, so anything other than
        // PurchaseEventArgs throws InvalidCastException.
        PurchaseEventArgs args = (PurchaseEventArgs) argsObj;
        for (int i = 0; i < mPurchaser.ProductConsumeableIDList.Count; i++)
        {
            // Product ids are compared ordinally, which is case-sensitive. The first consumable id
            // that matches and has a receipt sends the verify request and returns.
            if (String.Equals(args.purchasedProduct.definition.id, mPurchaser.ProductConsumeableIDList[i], StringComparison.Ordinal))
            {
                if (null != args.purchasedProduct.receipt)
                {
                    // The receipt JSON is mapped onto PurcharseReceipt to get the store,
                    // transaction id and payload that go to the server.
                    PurcharseReceipt purcharReceipt = JsonMapper.ToObject<PurcharseReceipt>(args.purchasedProduct.receipt);
                    

                    Debug.Log(string.Format("购买返回，向服务器请求. Product: '{0}' | {1}", args.purchasedProduct.definition.id,
                        args.purchasedProduct.receipt.Length));
                    Debug.Log(string.Format("购买返回，向服务器请求.{0}|{1}|{2}", purcharReceipt.Store,
                        purcharReceipt.TransactionID, purcharReceipt.Payload.Length));
                    Recharge recharge = Recharge.RechargeFetcher.GetRechargeByProductIdCopy(args.purchasedProduct.definition.id);
                    // Keeps the transaction id of the most recent purchase sent for verification.
                    CurTransactionID = purcharReceipt.TransactionID;
                    GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_VerifyPayOrder(PurchaserChannel.AppStore, args.purchasedProduct.definition.id, purcharReceipt.TransactionID, purcharReceipt.Store,
                        purcharReceipt.Payload));
                    return;
                }
            }
        }

        // Reached when no consumable id matches, or when the match has a null receipt. In both
        // cases the user sees an error and the id is logged.
        if (UIRootMgr.Instance != null)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("购买失败，商品错误", Color.red);
        }

        Debug.LogError(string.Format("ProcessPurchase: 失败. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
    }

    public void OnPurchaseFailed(string failureReason)
    {
        if (UIRootMgr.Instance != null)
        {
            // Clears the loading flag raised by BuyProductID before showing the reason. Without a
            // UI root nothing is shown at all.
            UIRootMgr.Instance.IsLoading = false;
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(string.Format("购买失败({0})", failureReason.ToString()), Color.red);
        }
    }

    // 7. 通过product ID进行购买（和数据开发约定好购买的商品ID）
    public void BuyProductID(string productId)
    {
        // The loading flag is raised before looking up the product. It is lowered by
        // OnPurchaseFailed, by the product-not-available branch or by the not-initialized branch.
        if (mPurchaser.IsInitialized())
        {
            if (UIRootMgr.Instance != null)
            {
                UIRootMgr.Instance.IsLoading = true;
            }
            // 用买家自己的mStoreController类获取unity中的对应product类
            Product product = Purchaser.m_StoreController.products.WithID(productId);
            // A product that is missing or not purchasable clears the flag at once, because no
            // purchase was started.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("正在购买 product : '{0}'", product.definition.id));
                // 通过mStoreController进行购买
                Purchaser.m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                if (UIRootMgr.Instance != null)
                {
                    UIRootMgr.Instance.IsLoading = false;
                }
            }
        }
        else
        {
            Debug.LogError("BuyProductID FAIL. Not initialized.");
            if (UIRootMgr.Instance != null)
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("购买失败，商品初始化失败", Color.red);
            }
            if (UIRootMgr.Instance != null)
            {
                UIRootMgr.Instance.IsLoading = false;
            }
        }
    }

    public void BuyProduct(int rechargeId, string productId, string orderIdx)
    {
        // An uninitialised store shows an error and returns before the ids are stored or the
        // loading flag is touched.
        if (!mPurchaser.IsInitialized())
        {
        if (UIRootMgr.Instance != null)
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("商店初始失败", Color.red);
            }
            return;
        }
        // 设置参数
        mCurProductId = productId;
        mPayOrderIdx = orderIdx;

        // 第三方支付
        BuyProductID(mCurProductId);
    }

    public void ComfirmPendingProductID(string productId)
    {
        // Unlike BuyProductID, this never raises the loading flag. Only its not-initialised branch
        // clears the flag.
        if (mPurchaser.IsInitialized())
        {
            // 用买家自己的mStoreController类获取unity中的对应product类
            Product product = Purchaser.m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("正在确认购买 product : '{0}'", product.definition.id));
                // 通过mStoreController进行购买
                Purchaser.m_StoreController.ConfirmPendingPurchase(product);
            }
            else
            {
                // The log shows whether the product both exists and is available.
                Debug.Log(string.Format("BuyProductID: FAIL. Not purchasing product: {0}   availableToPurchase:{1}", productId, product != null && product.availableToPurchase));
            }
        }
        else
        {
            Debug.LogError("BuyProductID FAIL. Not initialized.");
            if (UIRootMgr.Instance != null)
            {
                UIRootMgr.Instance.IsLoading = false;
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("购买失败，商品初始化失败", Color.red);
            }
        }
    }
}
