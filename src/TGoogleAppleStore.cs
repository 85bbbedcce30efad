/*
 * Wraps the TInAppPurchase billing singleton as a single store object and turns its many callbacks
 * into a few static notifications. The constructor subscribes every handler to TInAppPurchase, so
 * the first use of Instance wires the whole flow. Initial leads to the support callbacks, which
 * set IsInitial, and a received product list fills ProductList. A purchase is reported as
 * successful only after a chain of steps: the BillingResult is stored, an access token is fetched,
 * the stored SKU and token are checked, and then s_PurchaseSuccessfulCB fires. Failures, cancels
 * and token errors all end in s_PurchaseFailedCB, while a failed check raises s_VerifyFailedCB.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

public class TGoogleAppleStore {
    /// <summary>
    /// Created on demand by Create and set back to null by Release.
    /// </summary>
    protected static TGoogleAppleStore s_Instance = null;

    public static event PurchaseSuccessfulDelegate s_PurchaseSuccessfulCB;
    public static event PurchaseFailedDelegate s_PurchaseFailedCB;
    public static event VerifyFailedDelegate s_VerifyFailedCB;

    /// <summary>
    /// These are plain delegate fields rather than events, so any code can assign or replace them,
    /// and not just add to them; each is checked for null before it is called.
    /// </summary>
    public static System.Action s_ProductListReceiveSuccessful;
    public static System.Action<string> s_ProductListReceiveFail;

    public enum PURCHASE_TYPE : int {
        PURCHASE = 0,   //已付款
        CANCEL = 1,     //已取消
        REFUND = 2,     //已退款
        /// <summary>
        /// MAX follows the last real state and equals the number of states, 3.
        /// </summary>
        MAX,
    }

    /// <summary>
    /// One entry per product in the list received from billing; GoogleProductListReceivedDelegate
    /// fills every field except m_ProductSymbol.
    /// </summary>
    public class TProductData {
        public string m_ProductID = null;
        public string m_ProductName = null;
        public string m_ProductDesc = null;
        public string m_ProductPrice = null;
        public string m_ProductSymbol = null;
        public string m_Price = null;
    }

    public class TPurchaseData {
        /// <summary>
        /// 購買的APP的唯一對應値
        /// </summary>
        public string m_PackageName = null;
        /// <summary>
        /// 訂單號碼
        /// </summary>
        public string m_OrderId = null;
        /// <summary>
        /// 購買的項目 ID 
        /// </summary>
        public string m_ProductId = null;
        /// <summary>
        /// 購買的時間
        /// </summary>
        public long m_PurchaseTime = 0;
        /// <summary>
        /// 狀態
        /// </summary>
        public PURCHASE_TYPE m_PurchaseState;
        /// <summary>
        /// 購買的Token
        /// </summary>
        public string m_PurchaseToken = null;
        /// <summary>
        /// 簽章
        /// </summary>
        public string m_Signature = null;
        /// <summary>
        /// 原始json
        /// </summary>
        public string m_OriginalJson = null;
    }

    /// <summary>
    /// Only ever appended to: each product list received is added after any entries already
    /// present.
    /// </summary>
    protected List<TProductData> m_ProductList = new List<TProductData>();
    /// <summary>
    /// The last BillingResult passed to GooglePurchaseSuccessfulDelegate; the verification step
    /// reads purchase.SKU and purchase.token from it.
    /// </summary>
    protected BillingResult m_PurchaseData = null;

    /// <summary>
    /// True only after billing reports support, and set back to false when it reports no support.
    /// </summary>
    protected bool m_IsInitial = false;

    protected string m_BuyProductID = "";

    protected int m_BuyCount = 0;

    /// <summary>
    /// Protected, so instances come only from Create; the constructor subscribes the handlers,
    /// which ties the callback wiring to the creation of the singleton.
    /// </summary>
    protected TGoogleAppleStore() {
        RegisterCallback();
    }

    /// <summary>
    /// Calls Create first, so this never returns null.
    /// </summary>
    public static TGoogleAppleStore Instance {
        get  {
            Create();
            return s_Instance;
        }
    }

    public List<TProductData> ProductList {
        get { return m_ProductList; }
    }

    public BillingResult PurchaseData {
        get { return m_PurchaseData; }
    }

    public bool IsInitial {
        get { return m_IsInitial; }
    }

    ~TGoogleAppleStore() {
        m_ProductList.Clear();
        m_ProductList = null;

        m_PurchaseData = null;
    }

    public static void Create() {
        if(s_Instance == null) {
            s_Instance = new TGoogleAppleStore();
        }
    }

    /// <summary>
    /// Drops only the static reference and does not detach the handlers added by RegisterCallback,
    /// so a later Create subscribes a second instance.
    /// </summary>
    public static void Release() {
        if(s_Instance != null) {
            s_Instance = null;
        }
    }

    /// <summary>
    /// Every += adds a new subscription, so each extra call makes each handler run once more per
    /// callback.
    /// </summary>
    public void RegisterCallback() {
        TInAppPurchase.Instance.m_GoogleIABSupportedCB += GoogleIABSupported;
        TInAppPurchase.Instance.m_GoogleIABNotSupportedCB += GoogleIABNotSupported;
        TInAppPurchase.Instance.m_GoogleProductListReceivedCB += GoogleProductListReceivedDelegate;
        TInAppPurchase.Instance.m_GoogleProductListReceivedFailCB += GoogleProductListReceivedFailDelegate;

        TInAppPurchase.Instance.m_GooglePurchaseSuccessfulCB += GooglePurchaseSuccessfulDelegate;
        TInAppPurchase.Instance.m_GooglePurchaseFailedDelegateCB += GooglePurchaseFailedDelegate;

        TInAppPurchase.Instance.m_GoogleComsumePurchaseSuccessfulCB += GoogleComsumePurchaseSuccessfulDelegate;
        TInAppPurchase.Instance.m_GoogleComsumePurchaseFailCB += GoogleComsumePurchaseFailDelegate;

        TInAppPurchase.Instance.m_GooglePurchaseCompleteAwaitingVerificationCB += GooglePurchaseCompleteAwaitingVerificationDelegate;

        TInAppPurchase.Instance.m_PurchaseCancelledCB += GoogleSPurchaseCancel;
    }
    
    /// <summary>
    /// The outcome comes back asynchronously through GoogleIABSupported or GoogleIABNotSupported.
    /// </summary>
    public void Initial() {
        TInAppPurchase.Instance.Initial();
    }

    /// <summary>
    /// Stores the product ID and count, then starts the purchase with the ID alone; the result
    /// arrives through the registered callbacks.
    /// </summary>
    public void Purchase(string iProductID , int iCount) {
        m_BuyProductID = iProductID;
        m_BuyCount = iCount;
        TInAppPurchase.Instance.Purchase(iProductID);

    }

    protected void GoogleIABSupported() {
        TDebug.Log("IAB is supported");
        m_IsInitial = true;
    }

    protected void GoogleIABNotSupported(string iMsg) {
        TDebug.Log(iMsg);
        m_IsInitial = false;
    }

    protected void GoogleProductListReceivedDelegate(List<UM_InAppProduct> iPurchases, List<UM_InAppProduct> iSkus) {
        TDebug.Log("Receive Product List");
        // Already-owned purchases are only logged and are not added to the product list.
        foreach(UM_InAppProduct item in iPurchases) {
            TDebug.Log(item.ToString());
        }

        foreach(UM_InAppProduct item in iSkus) {
            TProductData productData = new TProductData();
            productData.m_ProductID = item.AndroidId;
            productData.m_ProductPrice = item.LocalizedPrice;
            productData.m_ProductName = item.Title;
            productData.m_ProductDesc = item.Description;
            productData.m_Price = item.ActualPrice;

            // Appended without clearing, so receiving a second list leaves earlier entries in
            // place alongside the new ones.
            m_ProductList.Add(productData);

            TDebug.Log("Android Id : " + item.AndroidId + "  LocalizedPrice : " + item.LocalizedPrice + "  Title : " + item.Title 
                + "  Description : " + item.Description + "  Price : " + item.ActualPrice);
        }

        if(s_ProductListReceiveSuccessful != null) {
            s_ProductListReceiveSuccessful();
        }
    }

    protected void GoogleProductListReceivedFailDelegate(string iMsg) {
        TDebug.Log(iMsg);

        if(s_ProductListReceiveFail != null) {
            s_ProductListReceiveFail(iMsg);
        }
    }

    /// <summary>
    /// A null result is ignored. Success is not announced here; the stored result waits for the
    /// verification chain.
    /// </summary>
    protected void GooglePurchaseSuccessfulDelegate(BillingResult iResult) {
        if(iResult == null) {
            return;
        }

        m_PurchaseData = iResult;
    }

    protected void GooglePurchaseFailedDelegate(string iError) {
        TDebug.Log("Error : " + iError);

        if(s_PurchaseFailedCB != null) {
            s_PurchaseFailedCB();
        } else {
            TDebug.Log("s_PurchaseFailedCB is null");
        }
    }

    /// <summary>
    /// Only logs the result, and it reads iPurchaseData.purchase without a null check.
    /// </summary>
    protected void GoogleComsumePurchaseSuccessfulDelegate(BillingResult iPurchaseData) {
           TDebug.Log("Comsume Purchase Successful : " + iPurchaseData.purchase.SKU);
    }
    protected void GoogleComsumePurchaseFailDelegate(string iError) {
        
        TDebug.Log("Comsume Purchase Fail : " + iError);
        if(s_PurchaseFailedCB != null) {
            s_PurchaseFailedCB();
        } else {
            TDebug.Log("s_PurchaseFailedCB is null");
        }
    }

    /// <summary>
    /// Starts verification by requesting an access token; the two handlers below receive the token
    /// result.
    /// </summary>
    public void GooglePurchaseCompleteAwaitingVerificationDelegate() {
        TDebug.Log("Purchase Complete Awaiting Verification");

        TInAppPurchaseVerify.Instance.GetGoogleAccessToken(GoogleIABGetAccessTokenSuccessful , GoogleIABGetAccessTokenFail);        
    }

    /// <summary>
    /// Expects iMsg to be a JSON object with an "access_token" member; if the parse returns null
    /// the chain stops here, with no callback fired.
    /// </summary>
    protected void GoogleIABGetAccessTokenSuccessful(string iMsg){
        TDebug.Log("Google IAB Get AccessToken Successful");

        //解Json
        var dict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(iMsg);
        //判斷是否有值
        if (dict == null) {
            TDebug.Log("[GoogleIABGetAccessTokenSuccessful] Json Fail : " + iMsg);
            return;
        }
        // Relies on m_PurchaseData having been stored by GooglePurchaseSuccessfulDelegate; if
        // "access_token" is missing, the dictionary indexer throws KeyNotFoundException.
        TInAppPurchaseVerify.Instance.CheckGoogleIABOK(m_PurchaseData.purchase.SKU , m_PurchaseData.purchase.token , dict["access_token"].ToString(),GoogleIABVerifySuccessful , GoogleIABVerifyFail);
    }

    protected void GoogleIABGetAccessTokenFail(string iMsg) {
        TDebug.Log("Google IAB Get AccessToken Fail : " + iMsg);
        if (s_PurchaseFailedCB != null) {
            s_PurchaseFailedCB();
        } else {
            TDebug.Log("s_PurchaseFailedCB is null");
        }
        
    }

    protected void GoogleIABVerifySuccessful(string iMsg) {
        TDebug.Log("Google IAB Verify Successful : " + iMsg);

        // This is the only place s_PurchaseSuccessfulCB fires, so subscribers hear of a purchase
        // only once verification succeeds.
        if (s_PurchaseSuccessfulCB != null) {
            s_PurchaseSuccessfulCB();
        }
    }

    protected void GoogleIABVerifyFail(string iMsg) {
        TDebug.Log("Google IAB Verify Fail : " + iMsg);
        if (s_VerifyFailedCB != null) {
            s_VerifyFailedCB();
        }
    }

    /// <summary>
    /// A cancel is reported through the same failure callback as a real error.
    /// </summary>
    protected void GoogleSPurchaseCancel(string iError) {
        TDebug.Log("Purchase Cancel : " + iError);
        if (s_PurchaseFailedCB != null) {
            s_PurchaseFailedCB();
        } else {
            TDebug.Log("s_PurchaseFailedCB is null");
        }
    }

    /// <summary>
    /// These delegates take no parameters, so subscribers must read PurchaseData to find out which
    /// purchase the notification is about.
    /// </summary>
    public delegate void PurchaseSuccessfulDelegate();
    public delegate void PurchaseFailedDelegate();
    public delegate void VerifyFailedDelegate();
}
