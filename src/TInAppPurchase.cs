using System.Collections.Generic;
using UnityEngine;

#if (UNITY_ANDROID || UNITY_IOS)
/// <summary>
/// 使用第三方工具Ultimate Mobile
/// </summary>
public class TInAppPurchase : MonoBehaviour
{
#region 外部參數
    public string m_GoogleIABAuthorizeKey;
    public string[] m_ProductIDs;

    public string m_GoogleIABAuthorizeKey2;
#endregion
#region 外部事件
    public event GoogleIABNotSupported m_GoogleIABNotSupportedCB;
    public event GoogleIABSupported m_GoogleIABSupportedCB;

    public event GoogleProductListReceivedDelegate m_GoogleProductListReceivedCB;
    public event GoogleProductListReceivedFailDelegate m_GoogleProductListReceivedFailCB;
    public event GooglePurchaseSuccessfulDelegate m_GooglePurchaseSuccessfulCB;
    public event GooglePurchaseFailedDelegate m_GooglePurchaseFailedDelegateCB;
    public event GoogleComsumePurchaseSuccessfulDelegate m_GoogleComsumePurchaseSuccessfulCB;
    public event GoogleComsumePurchaseFailDelegate m_GoogleComsumePurchaseFailCB;
    public event GooglePurchaseCompleteAwaitingVerificationDelegate m_GooglePurchaseCompleteAwaitingVerificationCB;

    public delegate void GoogleIABNotSupported(string iMsg);
    public delegate void GoogleIABSupported();
    public delegate void GoogleProductListReceivedDelegate(List<UM_InAppProduct> iPurchases, List<UM_InAppProduct> iSkus);
    public delegate void GoogleProductListReceivedFailDelegate(string iMsg);
    public delegate void GooglePurchaseSuccessfulDelegate(BillingResult iResult);
    public delegate void GooglePurchaseFailedDelegate(string iError);
    public delegate void GoogleComsumePurchaseSuccessfulDelegate(BillingResult iPurchaseData);
    public delegate void GoogleComsumePurchaseFailDelegate(string iError);
    public delegate void GooglePurchaseCompleteAwaitingVerificationDelegate();

    // iOS回呼事件及代理
    public event IsCanMakePaymentDelegate m_iOSIsCanMakePaymentCB;
    public event ProductListReceivedEventDelegate m_iOSProductListReceivedEventCB;
    public event ProductListRequestFailedEventDelegate m_iOSProductListRequestFailedEventCB;
    public event PurchaseSuccessfulEventDelegate m_iOSPurchaseSuccessfulEventCB;
    public event PurchaseFailedEventDelegate m_iOSPurchaseFailedEventCB;
    public event RestoreTransactionFailedEventDelegate m_iOSRestoreTransactionFailedEventCB;
    public event RestoreTransactionFinishEventDelegate m_iOSRestoreTransactionFinishEventCB;
    public event ProductPurchaseAwaitingConfirmationDelegate m_iOSProductPurchaseAwaitingConfirmationCB;

    public delegate void IsCanMakePaymentDelegate(bool iIsSupport);
    public delegate void ProductListReceivedEventDelegate(List<UM_InAppProduct> iProductList);
    public delegate void ProductListRequestFailedEventDelegate(string iError);
    public delegate void PurchaseSuccessfulEventDelegate(IOSStoreKitResult iTransaction);
    public delegate void PurchaseFailedEventDelegate(string iError);
    public delegate void RestoreTransactionFailedEventDelegate(string iError);
    public delegate void RestoreTransactionFinishEventDelegate();
    public delegate void ProductPurchaseAwaitingConfirmationDelegate(IOSStoreKitResult iTransaction);

    // 購買物品被取消
    public event PurchaseCancelledDelegate m_PurchaseCancelledCB;
    public delegate void PurchaseCancelledDelegate(string iError);
    // 恢復購買內容
    public event RestoreProductDelegate m_RestoreProductCB;
    public delegate void RestoreProductDelegate();
#endregion
    // 實輯
    public static TInAppPurchase Instance
    {
        get
        {
            return s_Instance;
        }
    }
    protected static TInAppPurchase s_Instance = null;
    // 是否可以購買 - 依系統來決定
    public bool IsCanBuy
    {
        get
        {
            return m_IsCanBuy;
        }
    }
    protected bool m_IsCanBuy = false;

    #region
    // 目前購買資訊
    protected PurchaseData m_PurchaseData = new PurchaseData();
    // 購買資訊
    public class PurchaseData
    {
        // 購買物品
        public string m_PurchaseID;
        // 交易流水號
        public string m_ReceiptKey;
    }
    // 內容
    protected List<ProductData> m_ProductDataList;
    public class ProductData
    {
        // 產品ID - 內購編號
        public string m_ProductID;
        // 產品 - 名稱
        public string m_ProductName;
        // 產品 - 解釋
        public string m_ProductDesc;
        // 產品 - 價格
        public string m_ProductPrice;
        // 產品 - 幣別符號(NTD...)
        public string m_ProductSymbol;
    }
    // 是否復原
    protected bool m_IsRestore = false;
#endregion
    void Awake()
    {
        // 檢查是否有建立實體
        if (s_Instance == null)
        {
            // 無建立
            s_Instance = this;
        }
        else
        {
            // 已建立過了
            TDebug.Log("Just only one can be create!!!");
            Destroy(this.gameObject);
        }
    }

    protected void OnDestroy()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                {
                    AndroidInAppPurchaseManager.ActionBillingSetupFinished -= Android_OnBillingConnected;
                    AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= Android_OnRetrieveProductsFinised;
                    AndroidInAppPurchaseManager.ActionProductPurchased -= Android_ActionProductPurchased; 
                    AndroidInAppPurchaseManager.ActionProductConsumed -= Android_OnProductConsumed;
                }
                break;
            case RuntimePlatform.IPhonePlayer:
                {
                    IOSInAppPurchaseManager.OnStoreKitInitComplete -= IOS_OnStoreKitInitComplete;
                    IOSInAppPurchaseManager.OnTransactionComplete -= IOS_OnTransactionComplete;
                    IOSInAppPurchaseManager.OnRestoreComplete -= IOS_OnRestoreComplete;
                    IOSInAppPurchaseManager.OnVerificationComplete -= IOS_OnVerificationComplete;
                }
                break;
            default:
                break;
        }
    }
#region 初始化
    public void Initial()
    {
        AddEventListeners();
        InitialIAP();
    }

    protected void AddEventListeners()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                {
                    // 當連接中
                    AndroidInAppPurchaseManager.ActionBillingSetupFinished += Android_OnBillingConnected;
                    // 當檢討產品中
                    AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += Android_OnRetrieveProductsFinised;
                    // 選購產品
                    AndroidInAppPurchaseManager.ActionProductPurchased += Android_ActionProductPurchased; 
                    // 當消耗產品中
                    AndroidInAppPurchaseManager.ActionProductConsumed += Android_OnProductConsumed;
                }
                break;
            case RuntimePlatform.IPhonePlayer:
                {
                    IOSInAppPurchaseManager.OnStoreKitInitComplete += IOS_OnStoreKitInitComplete;
                    IOSInAppPurchaseManager.OnTransactionComplete += IOS_OnTransactionComplete;
                    IOSInAppPurchaseManager.OnRestoreComplete += IOS_OnRestoreComplete;
                    IOSInAppPurchaseManager.OnVerificationComplete += IOS_OnVerificationComplete;
                }
                break;
            default:
                break;
        }
    }
    public void InitialIAP()
    {
        TDebug.Log("=== Initial IAP ===");
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                {
                    foreach (UM_InAppProduct _Product in UltimateMobileSettings.Instance.InAppProducts)
                    {
                        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(_Product.AndroidId);
                    }
                    SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();
                }
                break;
            case RuntimePlatform.IPhonePlayer:
                {
                    foreach (UM_InAppProduct _Product in UltimateMobileSettings.Instance.InAppProducts)
                    {
                        ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(_Product.IOSId);
                    }

                    ISN_Singleton<IOSInAppPurchaseManager>.Instance.LoadStore();
                }
                break;
            default:
                break;
        }
    }
#endregion

#region Android
    private void Android_OnBillingConnected(BillingResult iResult)
    {
        if (iResult == null)
        {
            TDebug.Error("BillingResult is null");
            return;
        }

        TDebug.Log("=== Billing Connected ===");

        if (iResult.isSuccess)
        {
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();

            GoogleIABSupport();
        }
        else
        {
            GoogleIABNotSupport("Android Billing Connected is fail : " + iResult.message);
        }
    }

    private void Android_OnRetrieveProductsFinised(BillingResult iResult)
    {
        if (iResult == null)
        {
            TDebug.Error("BillingResult is null");
            return;
        }

        if (iResult.isSuccess)
        {
            List<UM_InAppProduct> _Products = new List<UM_InAppProduct>();
            List<UM_InAppProduct> _SkuList = new List<UM_InAppProduct>();

            foreach (UM_InAppProduct _Product in UltimateMobileSettings.Instance.InAppProducts)
            {
                GoogleProductTemplate _Template = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails(_Product.AndroidId);
                if (_Template != null)
                {
                    _Product.SetTemplate(_Template);
                    _Products.Add(_Product);

                    if (!_Product.IsConsumable && SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(_Product.AndroidId))
                    {
                        _SkuList.Add(_Product);
                    }
                }
            }

            GoogleReceiveProductList(_SkuList, _Products);
        }
        else
        {
            GoogleReceiveProductListFailed("Android Retrieve Products is fail : " + iResult.message);
        }
    }

    private void Android_ActionProductPurchased(BillingResult iResult)
    {
        TDebug.Log("=== Product Purchased ===");
        if (iResult == null)
        {
            TDebug.Error("BillingResult is null");
            return;
        }

        if (iResult.isFailure)
        {
            TDebug.Log("=== Product Purchased fail===");
            var iap = UltimateMobileSettings.Instance.GetProductByAndroidId(iResult.purchase.SKU);
            if (iap != null && iap.IsConsumable && iResult.message.Contains("Item Already Owned)"))
            {
                TDebug.Log("=== Product Item Already Owned so Consume it ===");
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(iResult.purchase.SKU);
            }
            GooglePurchaseFailed(iResult.message);
        }
        else if (iResult.isSuccess)
        {
            var iap = UltimateMobileSettings.Instance.GetProductByAndroidId(iResult.purchase.SKU);
            if (iap != null && iap.IsConsumable)
            {
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(iResult.purchase.SKU);
            }
            GooglePurchaseSuccessful(iResult);
        }
        else
        {
            TDebug.Log("=== Product Purchased fail===");
            var iap = UltimateMobileSettings.Instance.GetProductByAndroidId(iResult.purchase.SKU);
            if (iap != null && iap.IsConsumable && iResult.message.Contains("Item Already Owned)"))
            {
                TDebug.Log("=== Product Item Already Owned so Consume it ===");
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(iResult.purchase.SKU);
            }

            PurchaseCancelled(iResult.message);
        }
    }

    private void Android_OnProductConsumed(BillingResult iResult)
    {
        TDebug.Log("=== Product Consumed ===");
        if (iResult == null)
        {
            TDebug.Error("BillingResult is null");
            return;
        }
        UM_InAppProduct _Product = UltimateMobileSettings.Instance.GetProductByAndroidId(iResult.purchase.SKU);

        if (_Product != null)
        {
            UM_PurchaseResult _Result = new UM_PurchaseResult();
            _Result.isSuccess = iResult.isSuccess;
            _Result.product = _Product;
            _Result.Google_PurchaseInfo = iResult.purchase;
            RestorePurchase(_Result);

            GoogleConsumePurchaseSuccessful(iResult);
        }
        else
        {
            GoogleConsumePurchaseFailed("No product found : " + iResult.message);
        }
    }
    #endregion

    #region iOS
    private void IOS_OnStoreKitInitComplete(ISN_Result iRes)
    {
        if (iRes == null)
        {
            TDebug.Error("ISN_Result is null");
            return;
        }

        TDebug.Log("=== iOS Init IsSucceeded : ===" + iRes.IsSucceeded);
        iOSIsCanMakePayment(iRes.IsSucceeded);

        if (iRes.IsSucceeded)
        {
            List<UM_InAppProduct> _Products = new List<UM_InAppProduct>();
            foreach (UM_InAppProduct _Product in UltimateMobileSettings.Instance.InAppProducts)
            {
                IOSProductTemplate _Template = ISN_Singleton<IOSInAppPurchaseManager>.Instance.GetProductById(_Product.IOSId);
                if (_Template != null)
                {
                    _Product.SetTemplate(_Template);
                    _Products.Add(_Product);
                }
                else
                {
                    TDebug.Log("No Product : " + _Product.IOSId);
                }
            }

            if (_Products.Count != 0)
            {
                iOSReceiveProductList(_Products);
            }
        }
        else if (iRes.Error != null)
        {
            iOSReceiveProductListFailed(iRes.Error.Description);
        }
    }

    private void IOS_OnTransactionComplete(IOSStoreKitResult iResponce)
    {
        TDebug.Log("=== Transaction Complete ===");
        if (iResponce == null)
        {
            TDebug.Error("responce is null");
            return;
        }

        if (iResponce.IsSucceeded)
        {
            TDebug.Error("responce.IsSucceeded is true");

            UM_InAppProduct product = UltimateMobileSettings.Instance.GetProductByIOSId(iResponce.ProductIdentifier);
            if (product != null)
            {
                TDebug.Error("UM_InAppProduct is true");
                iOSPurchaseSuccessful(iResponce);
                UM_PurchaseResult _Result = new UM_PurchaseResult();
                _Result.product = product;
                _Result.IOS_PurchaseInfo = iResponce;
                RestorePurchase(_Result);
            }
            else
            {
                iOSPurchaseFailed(iResponce.TransactionErrorCode.ToString());
            }
        }
        if (iResponce.IsFailed)
        {
            if (iResponce.Error == null)
            {
                PurchaseCancelled("iResponce.Error is null");
            }
            else
            {
                PurchaseCancelled(iResponce.Error.Description);
            }
        }
    }

    private void IOS_OnRestoreComplete(IOSStoreKitRestoreResult iRes)
    {
        TDebug.Log("=== Restore Complete ===");
        if (iRes == null)
        {
            TDebug.Error("IOSStoreKitRestoreResult is null");
            return;
        }

        if (iRes.IsSucceeded)
        {
            iOSRestoreFinished();
        }
        if (iRes.IsFailed)
        {
            if (iRes.Error == null)
            {
                iOSRestoreFailed("_Res.Error is null");
            }
            else
            {
                iOSRestoreFailed(iRes.Error.Description);
            }
        }
    }

    private void IOS_OnVerificationComplete(IOSStoreKitVerificationResponse iRes)
    {
        TDebug.Log("=== Verification Complete ===");
        if (iRes == null)
        {
            TDebug.Error("IOSStoreKitVerificationResponse is null");
            return;
        }
        if (iRes.status == 0)
        {
            TDebug.Log("=== Transaction is valid ===");
        }
    }
    #endregion
    private void RestorePurchase(UM_PurchaseResult iResult)
    {
        TDebug.Log("=== Restore Purchase ===");
        if (iResult == null)
        {
            TDebug.Error("UM_PurchaseResult is null");
            return;
        }
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                break;
            case RuntimePlatform.IPhonePlayer:
                {
                    if (iResult.IOS_PurchaseInfo != null)
                    {
                        if (iResult.IOS_PurchaseInfo.State == PurchaseFinishState.PurchaseFinished)
                        {
                            ISN_Singleton<IOSInAppPurchaseManager>.Instance.RestorePurchases();
                        }
                    }
                }
                break;
            default:
                break;
        }
    }
    public void Purchase(string iProductId)
    {
        TDebug.Log("=== Purchase : === " + iProductId);
        UM_InAppProduct product = UltimateMobileSettings.Instance.GetProductByAndroidId(iProductId);
        if (product != null)
        {
            TDebug.Warning(product.ToString());
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(product.AndroidId);
        }
    }
#region 事件列表
    //
    // 購買狀態
    //
    // iOS
    protected void iOSIsCanMakePayment(bool iIsSupport)
    {
        if (m_iOSIsCanMakePaymentCB != null)
        {
            m_iOSIsCanMakePaymentCB(iIsSupport);
        }
    }
    protected void iOSReceiveProductList(List<UM_InAppProduct> iProducts)
    {
        TDebug.Log("Receive IAP Product List");
        if (m_iOSProductListReceivedEventCB != null)
        {
            m_iOSProductListReceivedEventCB(iProducts);
        }
    }

    protected void iOSReceiveProductListFailed(string iError)
    {
        TDebug.Log("Failed Receive IAP Product List");
        if (m_iOSProductListRequestFailedEventCB != null)
        {
            m_iOSProductListRequestFailedEventCB(iError);
        }
    }

    protected void iOSPurchaseSuccessful(IOSStoreKitResult iTransaction)
    {
        if (iTransaction == null) { return; }
        TDebug.Log("Purchase Successful");
        if (m_iOSPurchaseSuccessfulEventCB != null)
        {
            m_iOSPurchaseSuccessfulEventCB(iTransaction);
        }
        else
        {
            TDebug.Error("No set m_iOSPurchaseSuccessfulEventCB !!!");
        }
        iOSProductPurchaseAwaitingConfirmation(iTransaction);
    }

    protected void iOSPurchaseFailed(string iError)
    {
        TDebug.Log("Failed Purchase");
        if (m_iOSPurchaseFailedEventCB != null)
        {
            m_iOSPurchaseFailedEventCB(iError);
        }
    }

    protected void iOSRestoreFinished()
    {
        TDebug.Log("Restore Finish");
        if (m_iOSRestoreTransactionFinishEventCB != null)
        {
            m_iOSRestoreTransactionFinishEventCB();
        }
    }

    protected void iOSRestoreFailed(string iError)
    {
        TDebug.Log("Restore Fail = " + iError);
        if (m_iOSRestoreTransactionFailedEventCB != null)
        {
            m_iOSRestoreTransactionFailedEventCB(iError);
        }
    }

    protected void iOSProductPurchaseAwaitingConfirmation(IOSStoreKitResult iTransaction)
    {
        TDebug.Log("Product Purchase Confirmation");
        if (m_iOSProductPurchaseAwaitingConfirmationCB != null)
        {
            m_iOSProductPurchaseAwaitingConfirmationCB(iTransaction);
        }
        else
        {
            TDebug.Error("No set m_iOSProductPurchaseAwaitingConfirmationCB !!!");
        }
    }

    // Android
    protected void GoogleIABSupport()
    {
        TDebug.Log("Google IAB Support");
        if (m_GoogleIABSupportedCB != null)
        {
            m_GoogleIABSupportedCB();
        }
    }

    protected void GoogleIABNotSupport(string iError)
    {
        TDebug.Log("Google IAB Not Support : " + iError);
        if (m_GoogleIABNotSupportedCB != null)
        {
            m_GoogleIABNotSupportedCB(iError);
        }
    }

    protected void GoogleReceiveProductList(List<UM_InAppProduct> iPurchases, List<UM_InAppProduct> iSkus)
    {
        TDebug.Log("Receive IAB Product List");
        if (m_GoogleProductListReceivedCB != null)
        {
            m_GoogleProductListReceivedCB(iPurchases, iSkus);
        }
    }
    protected void GooglePurchaseSuccessful(BillingResult iResult)
    {
        TDebug.Log("Purchase Successful");
        if (iResult == null) { TDebug.Error("BillingResult is null"); return; }
        if (m_GooglePurchaseSuccessfulCB != null)
        {
            m_GooglePurchaseSuccessfulCB(iResult);
        }

        // 目前暫時用假設 - 採購完成時才呼叫
        GooglePurchaseCompleteAwaitingVerification();
    }

    protected void GoogleConsumePurchaseSuccessful(BillingResult iPurchase)
    {
        TDebug.Log("Consume Purchase Successful");
        if (iPurchase == null) { TDebug.Error("BillingResult is null"); return; }
        if (m_GoogleComsumePurchaseSuccessfulCB != null)
        {
            m_GoogleComsumePurchaseSuccessfulCB(iPurchase);
        }
    }

    protected void GoogleConsumePurchaseFailed(string iError)
    {
        TDebug.Log("Consume Purchase Failed = " + iError);
        if (m_GoogleComsumePurchaseFailCB != null)
        {
            m_GoogleComsumePurchaseFailCB(iError);
        }
    }
    protected void GoogleReceiveProductListFailed(string iError)
    {
        TDebug.Log("Receive Product List Failed : " + iError);
        if (m_GoogleProductListReceivedFailCB != null)
        {
            m_GoogleProductListReceivedFailCB(iError);
        }
    }

    protected void GooglePurchaseFailed(string iError)
    {
        TDebug.Log("Purchase Failed : " + iError);
        if (m_GooglePurchaseFailedDelegateCB != null)
        {
            m_GooglePurchaseFailedDelegateCB(iError);
        }
    }

    protected void GooglePurchaseCompleteAwaitingVerification()
    {
        TDebug.Log("Purchase Complete Awaiting Verification");
        if (m_GooglePurchaseCompleteAwaitingVerificationCB != null)
        {
            m_GooglePurchaseCompleteAwaitingVerificationCB();
        }
    }
    protected void PurchaseCancelled(string iError)
    {
        TDebug.Log("Purchase Cancelled : " + iError);
        if (m_PurchaseCancelledCB != null)
        {
            m_PurchaseCancelledCB(iError);
        }
    }
#endregion
}
#endif
