/*
 * Runs a limited gem offer popup whose purchase stores the next midnight as the time the offer
 * opens again. FadeIn matches store products to up to three item slots by product ID, then fades
 * the panel in and blocks input until the tween ends. Store callbacks attached in Awake either
 * reject a purchase or send it to the server and set m_IsConnectToServer. Update then polls the
 * server's feedback and fail flags, shows the result and saves the reopening time. IsFavorableOK
 * reads that saved time back to decide whether the offer is available again.
 */
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TFavorableStoreUI : MonoBehaviour
{
    //static singleton
    protected static TFavorableStoreUI s_Instance = null;     public static TFavorableStoreUI Instance { get { return s_Instance; } }
    /// <summary>
    /// Tick value of the reopening time; Update writes it after a successful purchase, and
    /// IsFavorableOK overwrites it each time it parses the saved value.
    /// </summary>
    public static long s_CheckTime;

    /// <summary>
    /// Indexed by TStoreItem.POP_TYPE cast to int, so the ONE, TWO and THREE slots must all be
    /// assigned.
    /// </summary>
    public TFavorableStoreItem[] m_Items;

    public UIPanel m_Panel;
    public GameObject m_StoreRoot;
    public TFavorableIAPCheck m_IAPCheckRoot;
    public TFavorableResult m_BuyResultRoot;

    /// <summary>
    /// True from the moment a purchase is sent to the server until Update sees a feedback or fail
    /// reply; while it is set, PurchaseFailed ignores store failures.
    /// </summary>
    protected bool m_IsConnectToServer = false;

    void Awake()
    {
        // The first instance becomes the singleton and attaches the store handlers; any later copy
        // removes only this component, leaving its GameObject, and attaches nothing.
        if (s_Instance == null)
        {
            s_Instance = this;

            // Add event.
            TGoogleAppleStore.s_PurchaseSuccessfulCB += PurchaseSuccessful;
            TGoogleAppleStore.s_PurchaseFailedCB += PurchaseFailed;
            TGoogleAppleStore.s_VerifyFailedCB += VerifyFailed;
        }
        else
        {
            //duplicate, destory self
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        // Only the registered instance detaches the handlers, because a duplicate never attached
        // them.
        if (s_Instance == this)
        {
            s_Instance = null;
            TDebug.Log("TFavorableStoreUI is destroy");

            // Remove event.
            TGoogleAppleStore.s_PurchaseSuccessfulCB -= PurchaseSuccessful;
            TGoogleAppleStore.s_PurchaseFailedCB -= PurchaseFailed;
            TGoogleAppleStore.s_VerifyFailedCB -= VerifyFailed;
        }
    }

    public void FadeIn()
    {
        TMaskUI.s_IsCanInput = false;

		// Each product's ID is compared with the configured ID for each slot's IAP type. The first
		// matching slot in the order ONE, TWO, THREE is initialised, and a product that matches no
		// slot is ignored.
		for(int i=0; i < TGoogleAppleStore.Instance.ProductList.Count; ++i)
		{
            if (TGoogleAppleStore.Instance.ProductList[i].m_ProductID.Equals(TInAppPurchase.Instance.m_ProductIDs[(int)m_Items[(int)TStoreItem.POP_TYPE.ONE].e_IAPType]))
            {
                m_Items[(int)TStoreItem.POP_TYPE.ONE].Initial(TGoogleAppleStore.Instance.ProductList[i]);
            }
            else if (TGoogleAppleStore.Instance.ProductList[i].m_ProductID.Equals(TInAppPurchase.Instance.m_ProductIDs[(int)m_Items[(int)TStoreItem.POP_TYPE.TWO].e_IAPType]))
            {
                m_Items[(int)TStoreItem.POP_TYPE.TWO].Initial(TGoogleAppleStore.Instance.ProductList[i]);
            }
            else if (TGoogleAppleStore.Instance.ProductList[i].m_ProductID.Equals(TInAppPurchase.Instance.m_ProductIDs[(int)m_Items[(int)TStoreItem.POP_TYPE.THREE].e_IAPType]))
            {
                m_Items[(int)TStoreItem.POP_TYPE.THREE].Initial(TGoogleAppleStore.Instance.ProductList[i]);
            }
		}
		
        gameObject.SetActive(true);
        
        // Alpha is reset before the tween so the panel always fades from fully transparent; input
        // stays blocked until FadeInFinish turns it back on.
        m_Panel.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutQuad, 0.0f, 1, true, FadeInFinish);

        m_StoreRoot.SetActive(true);
        m_IAPCheckRoot.gameObject.SetActive(false);
        m_BuyResultRoot.gameObject.SetActive(false);
    }

    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }

    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        // Stopping any running tween on the panel first keeps a half-finished fade-in from
        // fighting the fade-out.
        Holoville.HOTween.HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutQuad, 0.0f, 1, true, FadeOutFinish);
    }

    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        // The popup is removed only after the fade-out ends, at the same moment input comes back.
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.FAVORABLE_STORE);
    }

    public void IAPCheck()
    {
        m_IAPCheckRoot.gameObject.SetActive(true);
        m_IAPCheckRoot.FadeIn();
    }

    public void ResultCheck()
    {
        m_IAPCheckRoot.gameObject.SetActive(false);
        m_BuyResultRoot.gameObject.SetActive(true);
        m_BuyResultRoot.FadeIn();
    }

    public void OnCancel()
    {
        TMaskUI.s_IsCanInput = false;
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FAVORABLE_STORE);
    }

    void Update()
    {
        // Polls each frame for the server's reply to TCSend_BuyGem. The feedback flag is checked
        // before the fail flag, and both are cleared so a stale flag cannot trigger on the next
        // purchase.
        if (m_IsConnectToServer == true)
        {

            if (TSSend_BuyGemFeedback.s_IsReceive == true)
            {
                m_IsConnectToServer = false;
                TSSend_BuyGemFail.s_IsReceive = false;
                TSSend_BuyGemFeedback.s_IsReceive = false;

                TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);

                // A reply with zero gems is handled as a failed verification.
                if (TSSend_BuyGemFeedback.s_GemCount == 0)
                {
                    TDebug.Error("儲值有錯誤，無法購買曜石");
                    VerifyFailed();
                }
                else
                {
                    //曜石補充超值為1次
                    Instance.ResultCheck();

                    //存下限定時間
                    long iTodayTime = TTools.GetNowTimeTick();
                    // Reopening time: add one day to now, truncate that date to midnight, then
                    // shift it by the time zone span. For example, at 15:30 on day D the sum is
                    // 15:30 on D+1, which truncates to 00:00 on D+1, plus s_TimeZoneSpan.
                    System.DateTime tTomorrow = new System.DateTime(iTodayTime + new System.TimeSpan(24, 0, 0).Ticks);
                    tTomorrow = new System.DateTime(tTomorrow.Year, tTomorrow.Month, tTomorrow.Day, 0, 0, 0, System.DateTimeKind.Utc);
                    s_CheckTime = tTomorrow.Ticks + TSystem.s_TimeZoneSpan.Ticks;
                    // Stored as a decimal string under the key that IsFavorableOK reads.
                    PlayerPrefs.SetString("FavorableStoreCheckTime", s_CheckTime.ToString());
                    PlayerPrefs.Save();

                    TBattle.Instance.BattleController.ChangeState(TBattle.BATTLE_STATE.REVIVE.ToString());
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

    public void PurchaseSuccessful()
    {
        // If the purchase data reports no success, the purchase is handled as a failed
        // verification and nothing is sent to the server.
        if (TGoogleAppleStore.Instance.PurchaseData.isSuccess == false)
        {
            VerifyFailed();
            return;
        }

        // Record purchase token.
        TStoreAppleGoogle.s_PurchaseToken = TGoogleAppleStore.Instance.PurchaseData.purchase.token;
        TDebug.Log("Purchase Final Successful");
        // A token equal to TCSend_BuyGem.s_PurchaseTokenRecord is rejected, so the same purchase
        // is not sent to the server again.
        if (TCSend_BuyGem.s_PurchaseTokenRecord.Equals(TStoreAppleGoogle.s_PurchaseToken))
        {
            VerifyFailed();
            return;
        }

        m_IsConnectToServer = true;
        // Both flags are cleared before sending so Update reacts only to the reply for this
        // request.
        TSSend_BuyGemFail.s_IsReceive = false;
        TSSend_BuyGemFeedback.s_IsReceive = false;

        TConnectServer.Instance.SendAction(new TCSend_BuyGem(true));

        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.WARNING_UI);

        // Buying is unlocked here even though the server reply is still pending.
        TStoreItem.s_IsCanBuy = true;
    }

    public void PurchaseFailed()
    {
        // A store failure that arrives while the server request is pending is ignored, so it
        // cannot override the server's result.
        if (m_IsConnectToServer == true)
            return;

        TDebug.Log("[TFavorableStoreUI] ---- Purchase Final Failed");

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

    public static bool IsFavorableOK()
    {
        // Returns true when no time is saved, when the saved text is not a valid long, or when the
        // current tick is past the saved time; only a parsable time still in the future returns
        // false. TryParse also sets s_CheckTime, to zero when parsing fails.
        string tRead = PlayerPrefs.GetString("FavorableStoreCheckTime", string.Empty);

        if (string.IsNullOrEmpty(tRead) == true)
        {
            return true;
        }

        if (long.TryParse(tRead, out s_CheckTime) == true)
        {
            if (TTools.GetNowTimeTick() > s_CheckTime)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return true;
    }
}
