// Game over panel of a compete battle: there is no continue, its button leads to the result.
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Shows the compete game-over panel. Awake wires the result button and hides the object. FadeIn
/// activates it and blends the panel alpha from 0 to 1 over 0.5 s, with TMaskUI.s_IsCanInput off
/// until FadeInFinish. FadeOut blends the alpha back to 0 and then deactivates the object. The
/// result button asks TModuleSystem for the RESULT module only when input is allowed and no
/// TFadeSystem fade is running.
/// </summary>
public class TGameOverEffectCompete : MonoBehaviour
{
    public UIPanel m_Panel;
    public GameObject m_ResultButton;

    private void Awake()
    {
        UIEventListener.Get(m_ResultButton).onClick = OnResultClick;
        gameObject.SetActive(false);
    }

    public void FadeIn()
    {
        TMaskUI.s_IsCanInput = false;
        gameObject.SetActive(true);

        // Killing the panel's tweens first stops an unfinished FadeOut from reaching FadeOutFinish
        // and hiding the panel during this fade-in.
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

    protected void OnResultClick(GameObject iObj)
    {
        if (TMaskUI.s_IsCanInput == false) return;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        if (TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE)
        {
            TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.RESULT, 2.0f);
        }
    }
}
