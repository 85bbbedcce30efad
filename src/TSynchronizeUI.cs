/*
 * Waiting overlay with a timeout. FadeIn fades the panel in once, and when the fade ends, Update
 * starts timing from that moment. One second later the static s_IsCanFadeOut flag is raised. If
 * SYNCHRONIZE_WAIT_TIME seconds pass with s_IsLoop still false, the SYNCHRONIZE_UI mask is
 * disabled. The game then switches to the RECONNECT module, unless it is already there or a fade
 * is running. FadeOut resets every flag and deactivates the object once the fade ends.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TSynchronizeUI : MonoBehaviour 
{
    #region Variable Defind
    public static bool s_IsCanFadeOut = false;
    public const float SYNCHRONIZE_WAIT_TIME = 60.0f;
    public static bool s_IsLoop = false;
    #endregion

    #region Extern Variable Defind
    public UIPanel m_Panel;
    #endregion

    #region Normalization Function
    public TSynchronizeUI()
    {
    }
    #endregion

    #region Unity Funciton
    private void Awake()
    {
        m_Timer = 0.0f;
    }
    #endregion

    #region Private Function
    #endregion

    #region Public Function
    public void FadeIn()
    {
        // Calls made while a fade-in is running are ignored.
        if (m_IsFadeIn)
        {
            return;
        }

        s_IsCanFadeOut = false;
        m_IsFadeIn = true;
        gameObject.SetActive(true);
        // Update stays off until FadeInFinish, so the timeout counts from the end of the fade.
        enabled = false;
        HOTween.Kill(m_Panel);
        m_Panel.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine,
                                0.0f, 1, true, FadeInFinish, null, false, false);
    }
    protected void FadeInFinish()
    {
        m_IsFadeIn = false;
        m_Timer = Time.time;
        enabled = true;
    }
    public void FadeOut()
    {
        enabled = false;
        m_IsFadeIn = false;
        s_IsCanFadeOut = false;
        s_IsLoop = false;
        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine,
                                  0.0f, 1, true, FadeOutFinish, null, false, false);
    }
    protected void FadeOutFinish()
    {
        HOTween.Kill(this);
        gameObject.SetActive(false);
    }

    protected bool m_IsFadeIn = false;
    protected float m_Timer = 0.0f;
    private void Update()
    {
        if ((s_IsCanFadeOut == false) && (m_IsFadeIn == false) && (Time.time - m_Timer >= 1.0f))
        {
            s_IsCanFadeOut = true;
        }

        // A true s_IsLoop suppresses the timeout. For example, a fade-in ending at 10 s raises
        // s_IsCanFadeOut at 11 s and triggers the reconnect at 70 s.
        if ((s_IsLoop == false) &&
            (s_IsCanFadeOut == true) &&
            (Time.time - m_Timer >= SYNCHRONIZE_WAIT_TIME))
        {
            enabled = false;
            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
            // Skips the switch when there is no current module, when it is already RECONNECT, or
            // while a screen fade is running.
            if (TModuleSystem.Instance.CurrentModule() != null &&
                TModuleSystem.Instance.CurrentModule().ModuleID != (int)TGlobalEnum.MODULE_TYPE.RECONNECT &&
                TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE)
            {
                TModuleSystem.Instance.ReadyChangeModule(
                (int)TGlobalEnum.MODULE_TYPE.RECONNECT,
                2.0f,
                null
                );
            }
        }
    }
    #endregion
}
