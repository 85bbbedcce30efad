/*
 * Drives the dialog that offers a rewarded ad and then shows its result, for either a battle
 * continue or the result screen. OnConfirm starts the ad and a synchronize mask. Update then waits
 * until TGlobal.s_IsWaitAds, TSynchronizeUI.s_IsCanFadeOut and TSSend_Ads.s_IsReceive are all
 * true, and ChangeToReward fades the panel out. It then either raises a warning for a continue
 * reward or fills the reward board and fades back in. The fades clear TMaskUI.s_IsCanInput,
 * FadeInfinish and FadeOutFinish set it again, and OnCancel and OnConfirm return while it is
 * false.
 */
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TAdsCheckUI : MonoBehaviour
{
    public enum ADS_REWARD_TYPE
    {
        NONE,
        BATTLE,
        RESULT,
        MAX,
    }
    public static TAdsCheckUI s_Instance;
    public GameObject m_CheckBoard;
    public GameObject m_RewardBoard;
    public UIPanel m_Panel;
    public UILabel m_CheckContent;

    /// <summary>
    /// Static, so the mode chosen in FadeIn is still read later by OnConfirm, OnCancel and
    /// FadeOutFinish.
    /// </summary>
    public static ADS_REWARD_TYPE se_AdsType = ADS_REWARD_TYPE.NONE;
    protected static TAdsCheckUI Instance
    {
        get { return s_Instance; }
    }
    /// <summary>
    /// The first instance becomes s_Instance and resets the ad-wait flag; any later copy destroys
    /// its own GameObject.
    /// </summary>
    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            TGlobal.s_IsWaitAds = false;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void Update()
    {
        // Both flags are cleared before ChangeToReward, so one ad response triggers the reward
        // change only once.
        if (TGlobal.s_IsWaitAds && TSynchronizeUI.s_IsCanFadeOut && TSSend_Ads.s_IsReceive)
        {
            TGlobal.s_IsWaitAds = false;
            TSSend_Ads.s_IsReceive = false;
            ChangeToReward();
        }
    }
    /// <summary>
    /// 特殊進入OPEN TWEEN
    /// </summary>
    /// <param name="ieType"></param>
    public void FadeIn(ADS_REWARD_TYPE ieType)
    {
        se_AdsType = ieType;
        TMaskUI.s_IsCanInput = false;
        if (se_AdsType == ADS_REWARD_TYPE.BATTLE)
        {
            m_CheckContent.text = TLocalizationSystem.Instance.GetText("ADS_CONTINUE_INFO");
        }
        else if (se_AdsType == ADS_REWARD_TYPE.RESULT)
        {
            m_CheckContent.text = " " + TLocalizationSystem.Instance.GetText("ADS_INFO");
        }
        m_Panel.alpha = 0.0f;
        // Fades alpha from 0 to 1 over 0.25 s; input comes back in FadeInfinish.
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true, FadeInfinish, null, false, false);
    }
    protected void ChangeToReward()
    {
        TMaskUI.s_IsCanInput = false;
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true, ChangeToRewardFinish, null, false, false);
    }
    protected void ChangeToRewardFinish()
    {
        // A continue reward shows a warning dialog instead of the reward board and does not fade
        // the panel back in. Either way the check board is hidden and the synchronize mask is
        // released.
        if (TSSend_Ads.s_AdsRewardType == TGlobalEnum.ADS_REWARD_TYPE.ADS_REWAED_CONTINUE)
        {
            TMaskUI.Instance.EnableWarningUI(
                TLocalizationSystem.Instance.GetText("ADS"),
                TLocalizationSystem.Instance.GetText("ADS_CONTINUE_REWARD"),
                TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                TWarningUIButton.BUTTON_TYPE.ADS_CHECK_UI,
                string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
        }
        else
        {
            TAdsRewardInfo tAdsRewardInfo = m_RewardBoard.GetComponent<TAdsRewardInfo>();
            if (tAdsRewardInfo != null)
            {
                tAdsRewardInfo.Initial();
            }
            TCoreTools.BlendingToOne(m_Panel, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true, FadeInfinish, null, false, false);
        }
        m_CheckBoard.SetActive(false);
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
    }
    /// <summary>
    /// FADE IN 結束
    /// </summary>
    protected void FadeInfinish()
    {
        TMaskUI.s_IsCanInput = true;
    }
    /// <summary>
    /// CLOSE TWEEN
    /// </summary>
    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        // Stops any tween still running on the panel before starting the fade-out, so an earlier
        // fade does not keep running against this one.
        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true, FadeOutFinish, null, false, false);
    }
    /// <summary>
    /// FADE OUT 結束
    /// </summary>
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        if (TBattle.Instance != null)
        {
            TDebug.Log(se_AdsType + " | " + TSSend_Ads.s_AdsRewardType);
            if (se_AdsType == ADS_REWARD_TYPE.BATTLE
                && TSSend_Ads.s_AdsRewardType == TGlobalEnum.ADS_REWARD_TYPE.ADS_REWAED_CONTINUE)
            {
                TBattle.Instance.NoUseGemConntinue();
            }
        }
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.ADS);
        // Reset to MAX so a later FadeOutFinish does not repeat the battle continue.
        TSSend_Ads.s_AdsRewardType = TGlobalEnum.ADS_REWARD_TYPE.MAX;
    }
    public void OnCancel()
    {
        if (!TMaskUI.s_IsCanInput)
            return;
        // The result screen, which stopped its input when it opened the dialog, takes taps again.
        if (se_AdsType == ADS_REWARD_TYPE.RESULT && TResultUI.Instance != null)
        {
            TResultUI.Instance.CancelAd();
        }
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ADS);
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
    }

    public void OnConfirm()
    {
        if (!TMaskUI.s_IsCanInput)
            return;
        if (se_AdsType == ADS_REWARD_TYPE.RESULT)
        {
            if (TResultUI.Instance != null)
            {
                TResultUI.Instance.CloseAd();
            }
        }
        else if (se_AdsType == ADS_REWARD_TYPE.BATTLE)
        {
            if (TBattle.Instance != null)
            {
                TBattle.Instance.AdsButtonClose();
            }
        }
        // Input stays off while the ad plays; Update's three-flag wait then moves on to the
        // reward.
        TMaskUI.s_IsCanInput = false;
        TAds.Instance.ShowUnityAds(TAds.Instance.m_UnityAdsZone);
        TSynchronizeUI.s_IsLoop = true;
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI, null);
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
    }
}
