// Stand-in for the billing and notification plug-ins (Ultimate Mobile, Android native, iOS native): a store that answers unpaid, and a local notification list (each schedule and cancel written to the log).
using System;
using System.Collections.Generic;
using UnityEngine;

// One object per manager type, made on first use and kept across scenes.
public class SA_Singleton<T> where T : MonoBehaviour
{
    private static T s_Instance;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<T>();
            }
            return s_Instance;
        }
    }

    public static T instance
    {
        get { return Instance; }
    }
}

public class ISN_Singleton<T> : SA_Singleton<T> where T : MonoBehaviour
{
}

// ---- Ultimate Mobile: the product list the game is configured with ----

public class UM_InAppProduct
{
    private GoogleProductTemplate m_AndroidTemplate;
    private IOSProductTemplate m_IOSTemplate;

    public string AndroidId { get; set; }
    public string IOSId { get; set; }
    public bool IsConsumable { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public string LocalizedPrice { get; set; }
    public string ActualPrice { get; set; }

    public void SetTemplate(GoogleProductTemplate template)
    {
        m_AndroidTemplate = template;
    }

    public void SetTemplate(IOSProductTemplate template)
    {
        m_IOSTemplate = template;
    }

    public override string ToString()
    {
        return "UM_InAppProduct AndroidId: " + AndroidId + " IOSId: " + IOSId + " Title: " + Title
            + " Price: " + LocalizedPrice + " Consumable: " + IsConsumable;
    }
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
    public GooglePurchaseTemplate Google_PurchaseInfo;
    public IOSStoreKitResult IOS_PurchaseInfo;
}

public class UltimateMobileSettings
{
    private static UltimateMobileSettings s_Instance;

    public static UltimateMobileSettings Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new UltimateMobileSettings();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// The list starts empty here, where the plug-in's settings asset holds the products set up in
    /// the editor, so both lookups give null until a caller adds products.
    /// </summary>
    public List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();

    public UM_InAppProduct GetProductByAndroidId(string id)
    {
        return InAppProducts.Find(p => p.AndroidId == id);
    }

    public UM_InAppProduct GetProductByIOSId(string id)
    {
        return InAppProducts.Find(p => p.IOSId == id);
    }
}

// ---- Google Play billing ----

public class GoogleProductTemplate
{
    public string SKU;

    public GoogleProductTemplate(string sku)
    {
        SKU = sku;
    }
}

public class GooglePurchaseTemplate
{
    public string SKU;
    public string token;

    public GooglePurchaseTemplate(string sku, string purchaseToken)
    {
        SKU = sku;
        token = purchaseToken;
    }
}

public class BillingResult
{
    public const int BILLING_RESPONSE_RESULT_OK = 0;
    public const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
    public const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        this.response = response;
        this.message = message;
        this.purchase = purchase;
    }

    public int response { get; private set; }
    public string message { get; private set; }
    public GooglePurchaseTemplate purchase { get; private set; }

    public bool isSuccess
    {
        get { return response == BILLING_RESPONSE_RESULT_OK; }
    }

    public bool isFailure
    {
        get { return !isSuccess; }
    }
}

public class AndroidInventory
{
    private readonly Dictionary<string, GoogleProductTemplate> m_Products = new Dictionary<string, GoogleProductTemplate>();
    private readonly Dictionary<string, GooglePurchaseTemplate> m_Purchases = new Dictionary<string, GooglePurchaseTemplate>();

    public GoogleProductTemplate GetProductDetails(string sku)
    {
        GoogleProductTemplate template;
        return sku != null && m_Products.TryGetValue(sku, out template) ? template : null;
    }

    public bool IsProductPurchased(string sku)
    {
        return sku != null && m_Purchases.ContainsKey(sku);
    }

    internal void AddProduct(GoogleProductTemplate template)
    {
        m_Products[template.SKU] = template;
    }

    internal GooglePurchaseTemplate RemovePurchase(string sku)
    {
        GooglePurchaseTemplate purchase;
        if (sku == null || !m_Purchases.TryGetValue(sku, out purchase))
        {
            return null;
        }
        m_Purchases.Remove(sku);
        return purchase;
    }
}

// Answers every call at once. Connecting and listing products succeed; a purchase is never paid.
public class AndroidInAppPurchaseManager : MonoBehaviour
{
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    private readonly List<string> m_ProductIds = new List<string>();
    private readonly AndroidInventory m_Inventory = new AndroidInventory();

    public AndroidInventory inventory
    {
        get { return m_Inventory; }
    }

    public void AddProduct(string sku)
    {
        if (!m_ProductIds.Contains(sku))
        {
            m_ProductIds.Add(sku);
        }
    }

    public void LoadStore()
    {
        Raise(ActionBillingSetupFinished, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Setup successful."));
    }

    /// <summary>
    /// Each template gets only its SKU, with no title or price, where the Google Play plug-in fills
    /// the product details from the store.
    /// </summary>
    public void RetrieveProducDetails()
    {
        foreach (string sku in m_ProductIds)
        {
            m_Inventory.AddProduct(new GoogleProductTemplate(sku));
        }
        Raise(ActionRetrieveProducsFinished, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Inventory refresh done."));
    }

    public void Purchase(string sku)
    {
        Raise(ActionProductPurchased, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE,
            "Purchase not paid: no store on this machine.", new GooglePurchaseTemplate(sku, string.Empty)));
    }

    public void Consume(string sku)
    {
        // Nothing in this stub ever adds a purchase to the inventory, so this is always null and
        // every consume answers ITEM_NOT_OWNED.
        GooglePurchaseTemplate purchase = m_Inventory.RemovePurchase(sku);
        if (purchase != null)
        {
            Raise(ActionProductConsumed, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Successful consume.", purchase));
        }
        else
        {
            Raise(ActionProductConsumed, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED,
                "Item not owned.", new GooglePurchaseTemplate(sku, string.Empty)));
        }
    }

    private static void Raise(Action<BillingResult> handler, BillingResult result)
    {
        if (handler != null)
        {
            handler(result);
        }
    }
}

// ---- iOS StoreKit ----

public class ISN_Error
{
    public string Description { get; private set; }
}

public class ISN_Result
{
    public ISN_Result(bool isSucceeded, ISN_Error error = null)
    {
        IsSucceeded = isSucceeded;
        Error = error;
    }

    public bool IsSucceeded { get; private set; }
    public ISN_Error Error { get; private set; }

    public bool IsFailed
    {
        get { return !IsSucceeded; }
    }
}

public enum PurchaseFinishState
{
    PurchaseFinished
}

public class IOSStoreKitResult : ISN_Result
{
    public IOSStoreKitResult(bool isSucceeded, ISN_Error error = null) : base(isSucceeded, error)
    {
    }

    public string ProductIdentifier { get; set; }
    public int TransactionErrorCode { get; set; }
    public PurchaseFinishState State { get; set; }
}

public class IOSStoreKitRestoreResult : ISN_Result
{
    public IOSStoreKitRestoreResult(bool isSucceeded, ISN_Error error = null) : base(isSucceeded, error)
    {
    }
}

public class IOSStoreKitVerificationResponse
{
    public int status;
}

public class IOSProductTemplate
{
    public string Id;

    public IOSProductTemplate(string id)
    {
        Id = id;
    }
}

// Answers every call at once: the store opens with the products the caller added, there is nothing
// to restore, and no transaction ever completes.
public class IOSInAppPurchaseManager : MonoBehaviour
{
    public static event Action<ISN_Result> OnStoreKitInitComplete;
    public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete;
#pragma warning disable CS0067 // no purchase is made, so no transaction or receipt is ever answered
    public static event Action<IOSStoreKitResult> OnTransactionComplete;
    public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;
#pragma warning restore CS0067

    private readonly Dictionary<string, IOSProductTemplate> m_Products = new Dictionary<string, IOSProductTemplate>();

    public void AddProductId(string productId)
    {
        if (productId != null && !m_Products.ContainsKey(productId))
        {
            m_Products.Add(productId, new IOSProductTemplate(productId));
        }
    }

    public void LoadStore()
    {
        if (OnStoreKitInitComplete != null)
        {
            OnStoreKitInitComplete(new ISN_Result(true));
        }
    }

    public IOSProductTemplate GetProductById(string productId)
    {
        IOSProductTemplate template;
        return productId != null && m_Products.TryGetValue(productId, out template) ? template : null;
    }

    public void RestorePurchases()
    {
        if (OnRestoreComplete != null)
        {
            // Restore reports success with no transactions, where StoreKit would replay the user's
            // earlier purchases through the transaction event.
            OnRestoreComplete(new IOSStoreKitRestoreResult(true));
        }
    }
}

// ---- Android local notifications ----

public class LocalNotificationTemplate
{
    public int Id;
    public string Title;
    public string Message;
    public int DelaySeconds;
}

public class AndroidNotificationManager : MonoBehaviour
{
    private readonly List<LocalNotificationTemplate> m_Scheduled = new List<LocalNotificationTemplate>();
    private int m_LastId;

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        // The notification is only kept in this list and logged, and nothing appears on the
        // device, where the plug-in hands it to the Android system to show after the delay.
        m_LastId++;
        m_Scheduled.Add(new LocalNotificationTemplate { Id = m_LastId, Title = title, Message = message, DelaySeconds = seconds });
        Debug.Log("[notifications] scheduled " + m_LastId + " in " + seconds + " s: " + title + " / " + message + " (" + m_Scheduled.Count + " scheduled)");
        return m_LastId;
    }

    public void CancelAllLocalNotifications()
    {
        Debug.Log("[notifications] " + m_Scheduled.Count + " cancelled");
        m_Scheduled.Clear();
    }
}
