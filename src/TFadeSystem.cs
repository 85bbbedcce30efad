// Screen fade between modules: FadeOut covers the screen, FadeIn uncovers it, each over a time, then calls back.
using System;
using UnityEngine;

public class TFadeSystem : MonoBehaviour
{
    public enum FADE_TYPE
    {
        NONE = 0,   // no fade running
        FADE_OUT,   // covering the screen
        FADE_IN,    // uncovering the screen
    }

    protected static TFadeSystem s_Instance;

    /// <summary>
    /// Made on first use when no scene object holds it.
    /// </summary>
    public static TFadeSystem Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject _Obj = new GameObject("TFadeSystem");
                DontDestroyOnLoad(_Obj);
                s_Instance = _Obj.AddComponent<TFadeSystem>();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// The cover drawn on screen, if the scene gives one.
    /// </summary>
    public IFade m_Fade;

    protected FADE_TYPE e_FadeType = FADE_TYPE.NONE;
    protected float m_Time;
    protected float m_Timer;
    protected Action m_Callback;

    public FADE_TYPE FadeType
    {
        get { return e_FadeType; }
    }

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
    }

    void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    public void FadeOut(float iTime, Action iCallback = null)
    {
        Begin(FADE_TYPE.FADE_OUT, iTime, iCallback);
        if (m_Fade != null)
        {
            m_Fade.FadeOut(iTime, null);
        }
    }

    public void FadeIn(float iTime, Action iCallback = null)
    {
        Begin(FADE_TYPE.FADE_IN, iTime, iCallback);
        if (m_Fade != null)
        {
            m_Fade.FadeIn(iTime, null);
        }
    }

    protected void Begin(FADE_TYPE iType, float iTime, Action iCallback)
    {
        e_FadeType = iType;
        m_Time = iTime;
        m_Timer = 0.0f;
        m_Callback = iCallback;
    }

    void Update()
    {
        if (e_FadeType == FADE_TYPE.NONE)
        {
            return;
        }
        m_Timer += Time.deltaTime;
        if (m_Timer >= m_Time)
        {
            e_FadeType = FADE_TYPE.NONE;
            Action _Callback = m_Callback;
            m_Callback = null;
            if (_Callback != null)
            {
                _Callback();
            }
        }
    }
}
