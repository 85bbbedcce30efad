/*
 * Single-instance panel root that slides in from the right to a fixed rest position while fading
 * to full alpha, and slides back out to the right before destroying itself. FadeIn only places the
 * panel and raises a flag, and the next Update starts the tweens. The finish handlers run the
 * queued callbacks once and release the main-menu input mask that FadeIn or FadeOut raised.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class TEventCenterRoot : MonoBehaviour
{
    #region CONST
    protected const float START_POS = -80.0f;
    #endregion CONST

    #region FIELD
    protected static TEventCenterRoot s_Instance;

    protected bool m_IsReadyFadeIn;

    protected Vector3 m_RootPos;
    protected Transform m_Transform;
    #endregion FIELD

    protected event Action m_FadeInCallBack;
    protected event Action m_FadeOutCallBack;

    #region PROPERTY

    public static TEventCenterRoot Instance { get { return s_Instance; } }

    #endregion PROPERTY

    #region MONO

    private void Awake()
    {
        // A second copy removes only its own component and leaves its game object in place.
        if (s_Instance == null)
        {
            s_Instance = this;
            m_Transform = transform;
            m_RootPos = new Vector3(0.0f, START_POS, 0.0f);
        }
        else
            Destroy(this);
    }

    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    private void Update()
    {
        if (m_IsReadyFadeIn)
        {
            // The slide waits half of s_UISliderTime and then takes the full time, so with 0.4 s
            // it starts at 0.2 s and ends at 0.6 s; clearing the flag keeps it from restarting
            // every frame.
            float _Delay = TGlobal.s_UISliderTime * 0.5f;
            TCoreTools.LocalPositionTo(m_Transform, m_RootPos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, _Delay, 1, true, FadeInFinish);
            TCoreTools.BlendingToOne(gameObject, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, _Delay);
            m_IsReadyFadeIn = false;
        }
    }
    #endregion MONO

    #region FUNCTION
    public void FadeIn(Action iCallBack = null)
    {
        TMainMenuUI.Instance.EnableMask();
        gameObject.SetActive(true);

        m_Transform.localPosition = m_RootPos;
        // The start point is shifted right by the wider of the target resolution width and the
        // screen width, which puts the panel off screen.
        m_Transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f);

        m_IsReadyFadeIn = true;
        if (iCallBack != null)
        {
            // Callbacks added by repeated calls before the slide finishes pile up, and they all
            // run once in FadeInFinish.
            m_FadeInCallBack += iCallBack;
        }
    }

    protected void FadeInFinish()
    {
        if (m_FadeInCallBack != null)
        {
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }
        TMainMenuUI.Instance.DisableMask();
    }

    public void FadeOut(Action iCallBack)
    {
        TMainMenuUI.Instance.EnableMask();
        HOTween.Kill(m_Transform);
        TCoreTools.LocalPositionTo(m_Transform, m_Transform.localPosition + new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f),
                                    TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0.0f, 1,true, FadeOutFinish);

        if (iCallBack != null)
        {
            m_FadeOutCallBack += iCallBack;
        }
    }

    protected void FadeOutFinish()
    {
        TMainMenuUI.Instance.DisableMask();

        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }

        // The callbacks run before the object is destroyed and unused assets are unloaded.
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }
    #endregion FUNCTION
}
