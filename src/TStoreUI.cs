/*
 * Singleton store screen that fades its panel in and out over 0.3 seconds while the main-menu mask
 * is enabled. FadeIn also hides the team group and reopens TStoreItem's shared purchase gate.
 * FadeOut ends by destroying the whole store object. Callbacks passed to either fade run once,
 * when that fade finishes.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class TStoreUI : TSubMenu
{
    protected static TStoreUI s_Instance;

    public UIPanel m_Panel;

    public UILabel m_Label;
	
	public TStoreRoot m_StoreRoot;

    protected event Action m_FadeInCallback;
    
    protected event Action m_FadeOutCallback;

    public static TStoreUI Instance
    {
        get
        {
            return s_Instance;
        }
    }

    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            // A second instance removes only this component, leaving its GameObject in place.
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

    private void Update()
    {
        
    }

    public override void FadeIn(Action iCallback)
    {
        TMainMenuUI.Instance.EnableMask(null);

        TMainMenuUI.Instance.HideTeadGroup();

        TStoreItem.s_IsCanBuy = true;

        m_Panel.alpha = 0;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.3f, EaseType.EaseInOutSine, 0f, 1, true, FadeInFinish);
    
        if (iCallback != null)
        {
            // Callbacks accumulate with +=. Each finish handler runs the whole set once and then
            // clears it.
            m_FadeInCallback += iCallback;
        }
    }

    public override void FadeOut(Action iCallback)
    {
        TMainMenuUI.Instance.EnableMask(null);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.3f,
            EaseType.EaseInOutSine, 0f, 1, true, FadeOutFinish);
        if (iCallback != null)
        {
            m_FadeOutCallback += iCallback;
        }
    }

    protected void FadeOutFinish()
    {
        // The callback runs after the object is deactivated but before Destroy, which in Unity
        // takes effect at the end of the frame.
        gameObject.SetActive(false);
        if (m_FadeOutCallback != null)
        {
            m_FadeOutCallback();
            m_FadeOutCallback = null;
        }

        Destroy(gameObject);

        TMainMenuUI.Instance.DisableMask();
    }

    public void FadeInFinish()
    {
        if (m_FadeInCallback != null)
        {
            m_FadeInCallback();
            m_FadeInCallback = null;
        }

        TMainMenuUI.Instance.DisableMask();
    }
}
