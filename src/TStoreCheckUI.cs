/*
 * Confirmation dialog for gem purchases in the store. FadeIn sets the title, text and icon for the
 * requested purchase type and fades the panel in. The confirm button spends gems, applies the gain
 * to local player data and sends the matching request to the server. Both fades block input
 * through TMaskUI.s_IsCanInput, and the finish callbacks release it. FadeOutFinish deletes the
 * STORE_CHECK mask and opens the success dialog only when m_IsCheck says the purchase was paid; a
 * gem shortfall opens the warning dialog instead.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TStoreCheckUI : MonoBehaviour
{
    #region Variable Defind
    protected static TStoreCheckUI s_Instance = null;
    private const int PIC_WIDTH = 140;
    private const int PIC_HEIGHT = 110;
    /// <summary>
    /// Kept from FadeIn so that OnConfirmClick and FadeOutFinish act on the same purchase type.
    /// </summary>
    protected TStoreButton.STATUS_TYPE e_StoreType = TStoreButton.STATUS_TYPE.STAMINA_RECOVER;
    #endregion

    #region Extern Variable Defind
    public UISprite m_Pic;
    public UILabel m_Title;
    public UILabel m_Content;
    public GameObject m_ConfirButton;
    public GameObject m_BackButton;
    public UIPanel m_Panel;
    #endregion

    #region Normalization Function
    public TStoreCheckUI()
    {
    }
    public static TStoreCheckUI Instance
    {
        get { return s_Instance; }
    }
    #endregion

    #region Unity Funciton
    /// <summary>
    /// The first instance wires the buttons and becomes the singleton. A later one destroys only
    /// this component, not its GameObject.
    /// </summary>
    private void Awake()
    {
        if (s_Instance == null)
        {
            UIEventListener.Get(m_ConfirButton).onClick = OnConfirmClick;
            UIEventListener.Get(m_BackButton).onClick = OnBackClick;
            s_Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }
    private void OnDestroy()
    {
        // Clears the singleton only when it still points here, so destroying a duplicate does not
        // erase the live instance.
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }
    #endregion

    #region Private Function
    #endregion

    #region Public Function
    public void FadeIn(TStoreButton.STATUS_TYPE iType)
    {
        TMaskUI.s_IsCanInput = false;
        e_StoreType = iType;
        // BUY_GEM and any other type keep the text and icon from the previous showing.
        switch (e_StoreType)
        {
            case TStoreButton.STATUS_TYPE.STAMINA_RECOVER:
                m_Title.text = TLocalizationSystem.Instance.GetText("BUY_STAMINA");
                m_Content.text = TLocalizationSystem.Instance.GetText("STAMINA_FULL_MSG");
                m_Pic.spriteName = "Icon_StaminaRecover";
                break;
            case TStoreButton.STATUS_TYPE.BACKBAG_EXPAND:
                m_Title.text = TLocalizationSystem.Instance.GetText("BUY_PARTNERLIST");
                m_Content.text = TLocalizationSystem.Instance.GetText("BUY_PARTNERLIST_MSG");
                m_Pic.spriteName = "Icon_Compansion";
                break;
            case TStoreButton.STATUS_TYPE.FRIEND_LIMIT:
                m_Title.text = TLocalizationSystem.Instance.GetText("BUY_FRIENDLIST");
                m_Content.text = TLocalizationSystem.Instance.GetText("BUY_FRIENDLIST_MSG");
                m_Pic.spriteName = "Icon_AddFriends";
                break;
        }

        m_Pic.MakePixelPerfect();
        gameObject.SetActive(true);
        // Alpha is reset before the 0.5 s blend so each opening starts invisible.
        m_Panel.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine,
                                0.0f, 1, true, FadeInFinish, null, false, false);
    }
    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }
    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        // Stops a fade-in that may still be running before the fade-out starts.
        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine,
                                  0.0f, 1, true, FadeOutFinish, null, false, false);
    }
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        gameObject.SetActive(false);
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.STORE_CHECK);
        // OnConfirmClick sets this flag: true after a paid purchase, false on a gem shortfall.
        if (m_IsCheck)
        {
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_SUCCESS_CHECK, e_StoreType);
        }
    }

    protected bool m_IsCheck = false;
    protected void OnConfirmClick(GameObject iObj)
    {
        // The check plus the immediate lock ignores a second tap made before the fade-out starts.
        if (TMaskUI.s_IsCanInput == false) return;
        TMaskUI.s_IsCanInput = false;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        m_IsCheck = true;
        switch (e_StoreType)
        {
            case TStoreButton.STATUS_TYPE.BACKBAG_EXPAND:
                // Gems are deducted locally before the server call. The limit grows by
                // GEM_GET_BACKBACK_LIMIT times BUY_BACKPACK_BASE; for example, 5 × 2 would add 10
                // slots.
                if (TPlayer.Instance.PlayerData.m_Gems >= TFenvelinCloudData.BACKBAG_EXPAND_GEM)
                {
                    TPlayer.Instance.PlayerData.m_Gems -= TFenvelinCloudData.BACKBAG_EXPAND_GEM;
                    TPlayer.Instance.PlayerData.m_MonsterLimit += TFenvelinCloudData.GEM_GET_BACKBACK_LIMIT * TFenvelinCloudData.BUY_BACKPACK_BASE;
                    TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_AddBags());
                }
                else
                {
                    // Shortfall: clearing m_IsCheck makes FadeOutFinish skip the success dialog.
                    // The warning opens while this dialog is still fading out.
                    m_IsCheck = false;
                    TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_WARNING_CHECK, TStoreWarningCheckUI.WARNING_TYPE.GEM);
                }
                break;
            case TStoreButton.STATUS_TYPE.FRIEND_LIMIT:
                if (TPlayer.Instance.PlayerData.m_Gems >= TFenvelinCloudData.FRIEND_EXPAND_GEM)
                {
                    TPlayer.Instance.PlayerData.m_Gems -= TFenvelinCloudData.FRIEND_EXPAND_GEM;
                    TPlayer.Instance.PlayerData.m_FriendLimitPoint += TFenvelinCloudData.GEM_GET_FRIEND_LIMIT;
                    TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_AddFrindSlot());
                }
                else
                {
                    m_IsCheck = false;
                    TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_WARNING_CHECK, TStoreWarningCheckUI.WARNING_TYPE.GEM);
                }
                break;
            case TStoreButton.STATUS_TYPE.STAMINA_RECOVER:
                if (TPlayer.Instance.PlayerData.m_Gems >= TFenvelinCloudData.ENERGY_GEM)
                {
                    TPlayer.Instance.PlayerData.m_Gems -= TFenvelinCloudData.ENERGY_GEM;
                    // Clears both recovery timers and adds a full max-energy amount to the current
                    // points. For example, 3 of 20 becomes 23, so the result can exceed the
                    // maximum.
                    TPlayer.Instance.PlayerData.m_EnergyUseTimeTick = 0;
                    TPlayer.Instance.PlayerData.m_EnergyRecoverTime = 0;
                    TPlayer.Instance.PlayerData.m_CurrentEnergyPoint += TPlayer.Instance.PlayerData.m_MaxEnergyPoint;

                    // Counts this recovery for hidden achievements, checks behaviour achievements,
                    // then reports both to the server.
                    TPlayer.Instance.AchievementManager.m_HideAchievementData.m_RecoverEnergyTimes++;
                    TPlayer.Instance.AchievementManager.CheckReachAchByType(TGlobalEnum.REACH_ACH.BEHAVIOR);
                    TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_RequestHideAchievementData(false, TGlobalEnum.REACH_ACH.BEHAVIOR));
                    TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_EnergyRecover());
                }
                else
                {
                    m_IsCheck = false;
                    TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_WARNING_CHECK, TStoreWarningCheckUI.WARNING_TYPE.GEM);
                }
                break;
            // BUY_GEM spends nothing, but m_IsCheck stays true, so the fade-out still opens the
            // success dialog.
            case TStoreButton.STATUS_TYPE.BUY_GEM:
                break;
            default:
                break;
        }

        FadeOut();
    }

    protected void OnBackClick(GameObject iObj)
    {
        // Back plays its own sound and fades out without touching gems or m_IsCheck.
        if (TMaskUI.s_IsCanInput == false) return;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
        FadeOut();
    }
    #endregion
}
