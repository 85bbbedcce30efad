// Game over panel of a normal battle: continue for gems, continue after an ad, or give up. A continue sends the request and moves the battle to its revive state, whose entry fades this panel out again.
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TGameOverEffect : MonoBehaviour
{
    public UIPanel m_Panel;
    public UILabel m_GemLabel;
    public GameObject m_ContinueButton;
    public GameObject m_AdsButton;
    public GameObject m_GiveUpButton;

    private void Awake()
    {
        UIEventListener.Get(m_ContinueButton).onClick = OnContinueClick;
        UIEventListener.Get(m_AdsButton).onClick = OnAdsClick;
        UIEventListener.Get(m_GiveUpButton).onClick = OnGiveUpClick;
        gameObject.SetActive(false);
    }

    public void FadeIn()
    {
        TMaskUI.s_IsCanInput = false;
        gameObject.SetActive(true);
        m_GemLabel.text = TFenvelinCloudData.BATTLE_CONTINUE_GEM.ToString();

        HOTween.Kill(m_Panel);
        m_Panel.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish, null, false, false);
    }

    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }

    public void FadeOut()
    {
        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish, null, false, false);
    }

    protected void FadeOutFinish()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The gems are taken locally before the request, as the store dialogs do; without enough
    /// gems the once-a-day offer opens if it is open today, else the not-enough-gems notice.
    /// </summary>
    protected void OnContinueClick(GameObject iObj)
    {
        if (TMaskUI.s_IsCanInput == false) return;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);

        if (TPlayer.Instance.PlayerData.m_Gems >= TFenvelinCloudData.BATTLE_CONTINUE_GEM)
        {
            TPlayer.Instance.PlayerData.m_Gems -= TFenvelinCloudData.BATTLE_CONTINUE_GEM;
            TConnectServer.Instance.SendAction(new TCSend_BattleContinue(true));
            Revive();
        }
        else if (TFavorableStoreUI.IsFavorableOK())
        {
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.FAVORABLE_STORE, null);
        }
        else
        {
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_WARNING_CHECK, TStoreWarningCheckUI.WARNING_TYPE.GEM);
        }
    }

    protected void OnAdsClick(GameObject iObj)
    {
        if (TMaskUI.s_IsCanInput == false) return;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ADS, TAdsCheckUI.ADS_REWARD_TYPE.BATTLE);
    }

    /// <summary>
    /// Reports the loss, drops the snapshots so the battle cannot be resumed, and leaves for the
    /// main menu as the battle exit does.
    /// </summary>
    protected void OnGiveUpClick(GameObject iObj)
    {
        if (TMaskUI.s_IsCanInput == false) return;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);

        TConnectServer.Instance.SendAction(new TCSend_BattleFail());
        TGlobal.s_IsGapTweenSnapshotExists = false;
        TGlobal.s_IsSnapshotExists = false;
        TBattleTimeMachine.Instance.RemoveSnapshot();
        if (TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE)
        {
            TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.MAINMENU, 2.0f);
        }
    }

    /// <summary>
    /// The ad reward granted a continue: no gems are taken.
    /// </summary>
    public void NoUseGemConntinue()
    {
        TConnectServer.Instance.SendAction(new TCSend_BattleContinue(false));
        Revive();
    }

    /// <summary>
    /// An ad was started from this panel; its button goes so the ad is offered once.
    /// </summary>
    public void AdsButtonClose()
    {
        m_AdsButton.SetActive(false);
    }

    protected void Revive()
    {
        TBattleParameter.s_ContinueCount++;
        TBattle.Instance.BattleController.ChangeState(TBattle.BATTLE_STATE.REVIVE.ToString());
    }
}
