/*
 * Drives the main store screen, which switches between a gem page of in-app products and a coin
 * page. Awake hides all product slots, attaches handlers for purchase and product-list callbacks,
 * then starts IAP initialisation. When the product list arrives, GetProductList shows and
 * initialises each slot whose configured product ID matches a received product. Purchase callbacks
 * either reject a purchase or send it to the server, and Update polls the server reply flags to
 * show either the gems received or an error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TStoreAppleGoogle : MonoBehaviour
{
    public enum STORE_TYPE
    {
        GEM, COIN, MAX
    }

    #region static value
    public static TGlobalEnum.IAP_TYPE s_IAPType;
    public static int s_BuyCount;
    public static TGoogleAppleStore.TProductData s_SelectProduct = null;
    public static string s_ProductID = null;
    /// <summary>
    /// Public and static, so both this class and TFavorableStoreUI write it on a successful store
    /// callback before the duplicate-token check.
    /// </summary>
    public static string s_PurchaseToken;
    public static int s_PlusValue;
    public static TGlobalEnum.PURCHASE_TYPE s_PurchaseType;
    #endregion

    /// <summary>
    /// True while a TCSend_BuyGem request awaits its reply; only Update clears it.
    /// </summary>
    protected bool m_IsConnectToServer = false;

    /// <summary>
    /// Which page is shown; the default GEM matches the page Awake sets up.
    /// </summary>
    protected STORE_TYPE e_Type;
    public UIWidget m_Store;
    public UILabel m_GotoLabel;

    public TStoreItem[] m_Item;

    public GameObject m_GemObj;
    public GameObject m_CoinObj;

    public Texture m_CoinTexture;
    public Texture m_GemTexture;
    public UITexture m_TitleTexture;

    public TTimeCount m_Time;

    public GameObject m_IAPError;
    public UILabel m_IAPErrorText;

    void Awake()
    {
        // The screen starts on the gem page: coin objects hidden, and the title and link label set
        // for gems.
        m_CoinObj.SetActive(false);

        m_GotoLabel.text = TLocalizationSystem.Instance.GetText("GOTO_COIN_STORE");

        m_TitleTexture.mainTexture = m_GemTexture;

        // Add event.
        TGoogleAppleStore.s_PurchaseSuccessfulCB += PurchaseSuccessful;
        TGoogleAppleStore.s_PurchaseFailedCB += PurchaseFailed;
        TGoogleAppleStore.s_VerifyFailedCB += VerifyFailed;

        TGoogleAppleStore.s_ProductListReceiveSuccessful += GetProductListSuccessful;
        TGoogleAppleStore.s_ProductListReceiveFail += GetProductListFail;

        // Slots stay hidden until GetProductList matches them to received products.
        foreach (TStoreItem tItem in m_Item)
        {
            tItem.gameObject.SetActive(false);
        }

        // Handlers are attached before this call, so any callback raised during initialisation
        // reaches them.
        TInAppPurchase.Instance.InitialIAP();
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        TDebug.Log("TStoreAppleGoogle is destroy");

        // Remove event.
        TGoogleAppleStore.s_PurchaseSuccessfulCB -= PurchaseSuccessful;
        TGoogleAppleStore.s_PurchaseFailedCB -= PurchaseFailed;
        TGoogleAppleStore.s_VerifyFailedCB -= VerifyFailed;
    
        TGoogleAppleStore.s_ProductListReceiveSuccessful -= GetProductListSuccessful;
        TGoogleAppleStore.s_ProductListReceiveFail -= GetProductListFail;
    }

    void Update()
    {
        // Reply flags are cleared before acting so the next purchase starts clean; if both flags
        // are set, the feedback reply wins.
        if (m_IsConnectToServer == true)
        {
            if (TSSend_BuyGemFeedback.s_IsReceive == true)
            {
                m_IsConnectToServer = false;
                TSSend_BuyGemFail.s_IsReceive = false;
                TSSend_BuyGemFeedback.s_IsReceive = false;

                TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
                // The loading mask and the IAP confirmation mask are both closed before the result
                // is shown.
                TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.IAP_CHECK);

                if (TSSend_BuyGemFeedback.s_GemCount == 0)
                {
                    TDebug.Error("儲值有錯誤，無法購買曜石");
                    VerifyFailed();
                }
                else
                {
                    // The message is the localized prefix, then the gem count from the reply, then
                    // the localized unit, e.g. prefix + "100" + unit for a 100-gem reply.
                    TMaskUI.Instance.EnableWarningUI(
                      TLocalizationSystem.Instance.GetText("GEM_STORE"),
                      TLocalizationSystem.Instance.GetText("BUY_GEM_RESULT") + TSSend_BuyGemFeedback.s_GemCount.ToString() + TLocalizationSystem.Instance.GetText("GRAIN_GEM"),
                      TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                      TWarningUIButton.BUTTON_TYPE.NONE, string.Empty,
                      TWarningUIButton.BUTTON_TYPE.CANCEL);

                    TPlayer.Instance.AchievementManager.CheckReachAchByType(TGlobalEnum.REACH_ACH.MEMBER);
                }
            }
            else if (TSSend_BuyGemFail.s_IsReceive == true)
            {
                m_IsConnectToServer = false;
                TSSend_BuyGemFail.s_IsReceive = false;
                TSSend_BuyGemFeedback.s_IsReceive = false;

                VerifyFailed();
            }
        }
    }

    public void FadeIn()
    {
        m_Store.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Store, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutQuad, 0.0f, 1, true, null);
    }

    public void FadeOut()
    {
        Holoville.HOTween.HOTween.Kill(m_Store);
        TCoreTools.BlendingToZero(m_Store, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutQuad, 0.0f, 1, true, null);
    }

    public void GetProductList()
    {
        e_Type = STORE_TYPE.GEM;

        // These two loops only log both ID lists for diagnosis.
        for (int kk = 0; kk < TGoogleAppleStore.Instance.ProductList.Count; kk++)
        {
            TDebug.Warning(TGoogleAppleStore.Instance.ProductList[kk].m_ProductID);
        }
        for (int kk = 0; kk < TInAppPurchase.Instance.m_ProductIDs.Length; kk++)
        {
            TDebug.Warning(TInAppPurchase.Instance.m_ProductIDs[kk]);
        }

        // For each received product, k becomes the index of the last configured product ID equal
        // to it, or -1 when none match. m_Item is indexed by that same k, so its order and length
        // must follow TInAppPurchase.Instance.m_ProductIDs. For example, a product matching
        // m_ProductIDs[2] fills m_Item[2].
        for (int i = 0; i < TGoogleAppleStore.Instance.ProductList.Count; ++i)
        {
            int k = -1;
            for (int j = 0; j < TInAppPurchase.Instance.m_ProductIDs.Length; ++j)
            {
                TDebug.Warning(TGoogleAppleStore.Instance.ProductList[i].m_ProductID + " | " + TInAppPurchase.Instance.m_ProductIDs[j]);
                if (TGoogleAppleStore.Instance.ProductList[i].m_ProductID.Equals(TInAppPurchase.Instance.m_ProductIDs[j]))
                    k = j;
            }
            if (k == -1)
            {
                // A product with no configured ID is logged and gets no slot.
                TDebug.Warning("GG " + TGoogleAppleStore.Instance.ProductList[i].m_ProductID);
            }
            else
            {
                m_Item[k].gameObject.SetActive(true);
                m_Item[k].Initial(TGoogleAppleStore.Instance.ProductList[i]);
            }
        }
        
        // The timer shows the first cash buff's end date and title, or is initialised with zero
        // and null when there is no buff; nothing happens if no timer is assigned.
        List<TBuffInfo> iBuffList = TBOManager.Instance.GetCashBuff();
        if (m_Time != null)
        {
            if (iBuffList != null && iBuffList.Count != 0)
            {
                m_Time.Initial(iBuffList[0].m_To_date, iBuffList[0].m_Title);
            }
            else
            {
                m_Time.Initial(0, null);
            }
        }
    }

    public void PurchaseSuccessful()
    {
        // A missing store instance or missing purchase data is logged and handled as a failed
        // verification before any field is read.
        if(TGoogleAppleStore.Instance == null || TGoogleAppleStore.Instance.PurchaseData == null)
        {
            if(TGoogleAppleStore.Instance == null)
            {
                TDebug.Error("TGoogleAppleStore.Instance is Null");
            }
            else if(TGoogleAppleStore.Instance.PurchaseData == null)
            {
                TDebug.Error("TGoogleAppleStore.Instance.PurchaseData is null");
            }

            VerifyFailed();
            return;
        }

        if (TGoogleAppleStore.Instance.PurchaseData.isSuccess == false)
        {
            VerifyFailed();
            return;
        }

        // Record purchase token.
        s_PurchaseToken = TGoogleAppleStore.Instance.PurchaseData.purchase.token;
        TDebug.Log("Purchase Final Successful");
        // A token equal to the recorded one is rejected and not sent to the server again; both
        // outcomes are logged at error level.
        if (TCSend_BuyGem.s_PurchaseTokenRecord.Equals(s_PurchaseToken))
        {
            VerifyFailed();
            TDebug.Error("Purchase Token is Same");
            return;
        }else
        {
            TDebug.Error("Purchase Token is not Same");
        }

        m_IsConnectToServer = true;
        TSSend_BuyGemFail.s_IsReceive = false;
        TSSend_BuyGemFeedback.s_IsReceive = false;

        TConnectServer.Instance.SendAction(new TCSend_BuyGem(true));

        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.WARNING_UI);

        // Buying is unlocked right after the request is sent, before the server replies.
        TStoreItem.s_IsCanBuy = true;
    }

    public void PurchaseFailed()
    {
        TDebug.Log("[TStoreAppleGoogle] ---- Purchase Final Failed");

        // Unlocks buying and shows a warning with the gem store title and fail text, whereas
        // VerifyFailed uses the error title and error text.
        TStoreItem.s_IsCanBuy = true;
        // Disable loading ui.
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);

        TMaskUI.Instance.EnableWarningUI(
            TLocalizationSystem.Instance.GetText("GEM_STORE"),
            TLocalizationSystem.Instance.GetText("BUY_GEM_FAIL_INFO"),
            TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
            TWarningUIButton.BUTTON_TYPE.NONE, string.Empty,
            TWarningUIButton.BUTTON_TYPE.CANCEL);
    }

    public void VerifyFailed()
    {
        TDebug.Log("Verify Final Failed");
        
        // Disable loading ui.
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);

        TMaskUI.Instance.EnableWarningUI(
            TLocalizationSystem.Instance.GetText("BUY_GEM_ERROR"),
            TLocalizationSystem.Instance.GetText("BUY_GEM_ERROR_INFO"),
            TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
            TWarningUIButton.BUTTON_TYPE.NONE, string.Empty,
            TWarningUIButton.BUTTON_TYPE.CANCEL);

        TStoreItem.s_IsCanBuy = true;
    }

    /// <summary>
    /// A successful product list hides the error panel and rebuilds the slots; a failure instead
    /// shows the error text passed by the callback.
    /// </summary>
    public void GetProductListSuccessful()
    {
        m_IAPError.SetActive(false);
        GetProductList();
    }

    public void GetProductListFail(string iError)
    {
        m_IAPError.SetActive(true);
        m_IAPErrorText.text = iError;
    }

    public void ChangeStore()
    {
        // Toggles between the two pages. The buff timer is refreshed only when switching to coins,
        // and the sound plays after either switch.
        if (e_Type == STORE_TYPE.GEM)
        {
            e_Type = STORE_TYPE.COIN;
            m_GemObj.SetActive(false);
            m_CoinObj.SetActive(true);
            m_TitleTexture.mainTexture = m_CoinTexture;
            m_GotoLabel.text = TLocalizationSystem.Instance.GetText("GOTO_GEM_STORE");

            List<TBuffInfo> iBuffList = TBOManager.Instance.GetCashBuff();
            if (m_Time != null)
            {
                if (iBuffList != null && iBuffList.Count != 0)
                {
                    m_Time.Initial(iBuffList[0].m_To_date, iBuffList[0].m_Title);
                }
                else
                {
                    m_Time.Initial(0, null);
                }
            }
        }
        else if (e_Type == STORE_TYPE.COIN)
        {
            e_Type = STORE_TYPE.GEM;
            m_GemObj.SetActive(true);
            m_CoinObj.SetActive(false);
            m_TitleTexture.mainTexture = m_GemTexture;
            m_GotoLabel.text = TLocalizationSystem.Instance.GetText("GOTO_COIN_STORE");
        }

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString());
    }
}
