/*
 * Success dialog shown after a store purchase. FadeIn sets the title, message and icon for the
 * purchase type and fades the panel in. For the partner and friend types it appends the new limit
 * read from player data. Input is blocked during both fades through TMaskUI.s_IsCanInput. Confirm
 * asks TMaskUI to disable the STORE_SUCCESS_CHECK mask, and FadeOutFinish deletes that mask when
 * the fade-out ends.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TStoreSuccessCheckUI : MonoBehaviour
{
    #region Variable Defind
    protected static TStoreSuccessCheckUI s_Instance = null;
    protected TStoreButton.STATUS_TYPE e_StoreType = TStoreButton.STATUS_TYPE.STAMINA_RECOVER;
    #endregion

    #region Extern Variable Defind
    public UISprite m_Pic;
    public UILabel m_Title;
    public UILabel m_Content;
    public GameObject m_ConfirButton;
    public UIPanel m_Panel;
    #endregion

    #region Normalization Function
    public TStoreSuccessCheckUI()
    {
    }
    public static TStoreSuccessCheckUI Instance
    {
        get { return s_Instance; }
    }
    #endregion

    #region Unity Funciton
    private void Awake()
    {
        if (s_Instance == null)
        {
            UIEventListener.Get(m_ConfirButton).onClick = OnConfirmClick;
            s_Instance = this;
        }
        else
        {
            // A duplicate removes only this component, not its GameObject.
            Destroy(this);
        }
    }
    private void OnDestroy()
    {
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
        // Other types, such as BUY_GEM, keep the texts and icon from the previous showing.
        switch (e_StoreType)
        {
            case TStoreButton.STATUS_TYPE.STAMINA_RECOVER:
                m_Title.text = TLocalizationSystem.Instance.GetText("BUY_STAMINA");
                m_Content.text = TLocalizationSystem.Instance.GetText("BUY_STAMINA_OK_MSG"); 
                m_Pic.spriteName = "Icon_StaminaRecover";
                break;
            case TStoreButton.STATUS_TYPE.BACKBAG_EXPAND:
                m_Title.text = TLocalizationSystem.Instance.GetText("BUY_PARTNERLIST");
                // The limit is read at display time, so it already includes the slots added by the
                // confirm dialog's local update.
                m_Content.text = TLocalizationSystem.Instance.GetText("BUY_PARTNERLIST_OK_MSG") + 
                                 TPlayer.Instance.PlayerData.m_MonsterLimit.ToString();
                m_Pic.spriteName = "Icon_Compansion";
                break;
            case TStoreButton.STATUS_TYPE.FRIEND_LIMIT:
                m_Title.text = TLocalizationSystem.Instance.GetText("BUY_FRIENDLIST");
                m_Content.text = TLocalizationSystem.Instance.GetText("BUY_FRIENDLIST_OK_MSG") +
                                 TPlayer.Instance.PlayerData.m_FriendLimitPoint.ToString();
                m_Pic.spriteName = "Icon_AddFriends";
                break;
        }

        m_Pic.MakePixelPerfect();
        gameObject.SetActive(true);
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
        // Kills any running fade-in so the two alpha tweens do not overlap.
        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine,
                                  0.0f, 1, true, FadeOutFinish, null, false, false);
    }
    /// <summary>
    /// Unlike the check dialog, this does not deactivate the GameObject; it only deletes the mask.
    /// </summary>
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.STORE_SUCCESS_CHECK);
    }

    protected void OnConfirmClick(GameObject iObj)
    {
        // Clicks are ignored while a fade is running.
        if (TMaskUI.s_IsCanInput == false) return;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.STORE_SUCCESS_CHECK);
    }
    #endregion
}
