/*
 * Shows two members side by side in a panel that fades in and out, with an arrow between them and
 * check and cancel buttons. FadeIn fills both member views and tweens the root panel's alpha. Only
 * when that tween finishes does FadeInFinish start the arrow and fade in the two buttons. A
 * main-menu mask is enabled when each fade starts and disabled in its finish callback.
 * FadeOutFinish puts all three widgets back into the hidden, alpha 0 state that Awake sets, so the
 * next FadeIn starts from the same point.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using static TGlobalEnum;

public class TTeamMemberSwitch : MonoBehaviour {

    public UIPanel m_Root;
    public TTeamSwitchMember m_OriginalMember;
    public TTeamSwitchMember m_TargetMember;
    public TTeamSwitchArrow m_Arrow;
    public UIWidget m_CheckButton;
    public UIWidget m_CancelButton;

    void Awake() {
        m_Root.alpha = 0;
        m_Root.gameObject.SetActive(false);

        m_CheckButton.alpha = 0;
        m_CheckButton.gameObject.SetActive(false);

        m_CancelButton.alpha = 0;
        m_CancelButton.gameObject.SetActive(false);
    }

    public void FadeIn(TPlayerData.TMember iOriginal, TPlayerData.TMember iTarget) {
        TMainMenuUI.Instance.EnableMask();

        m_Root.gameObject.SetActive(true);        
        m_OriginalMember.Initial(iOriginal);
        m_TargetMember.Initial(iTarget);
        TCoreTools.BlendingToOne(m_Root, "alpha", 0.2f, EaseType.EaseOutSine, 0, 1, true, new TweenDelegate.TweenCallback(this.FadeInFinish));                

    }

    public void FadeInFinish() {
        TMainMenuUI.Instance.DisableMask();

        m_Arrow.Initial();
        m_CheckButton.gameObject.SetActive(true);
        TCoreTools.BlendingToOne(m_CheckButton, "alpha", 0.2f, EaseType.EaseOutSine, 0, 1, true);

        m_CancelButton.gameObject.SetActive(true);
        TCoreTools.BlendingToOne(m_CancelButton, "alpha", 0.2f, EaseType.EaseOutSine, 0, 1, true);
    }

    public void FadeOut() {
        TMainMenuUI.Instance.EnableMask();
        TCoreTools.BlendingToZero(m_Root, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, new TweenDelegate.TweenCallback(this.FadeOutFinish));
    }

    public void FadeOutFinish() {
        TMainMenuUI.Instance.DisableMask();

        m_Root.alpha = 0;
        m_Root.gameObject.SetActive(false);
        m_CheckButton.alpha = 0;
        m_CheckButton.gameObject.SetActive(false);
        m_CancelButton.alpha = 0;
        m_CancelButton.gameObject.SetActive(false);
    }
}
