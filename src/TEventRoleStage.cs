/*
 * Runs a single on-screen strip of role entries that slides in, tracks visibility, and slides out
 * before the strip removes itself. The callers to FadeIn and FadeOut take a UI mask through
 * TMainMenuUI, and FadeInFinish or FadeOutFinish releases it. FadeIn only arms a flag, and the
 * next Update starts the staggered tweens. The tween of one chosen entry calls FadeInFinish, which
 * runs the queued callbacks. FadeOut works the same way, and its chosen tween calls FadeOutFinish,
 * which resets the entries, runs the callbacks and destroys the GameObject.
 */
using System.Collections.Generic;

using UnityEngine;

public class TEventRoleStage : MonoBehaviour
{
    /// <summary>
    /// With this many entries or fewer, the last entry ends the fade-in. With more, the entry at
    /// this index ends it and later entries move without delay.
    /// </summary>
    protected const int SHOW_NUM = 5;

    /// <summary>
    /// The live stage. Awake assigns it and OnDestroy clears it.
    /// </summary>
    protected static TEventRoleStage s_Instance = null;

    public UIPanel m_Panel = null;

    public UISprite m_Source = null;
    /// <summary>
    /// Spacing per index: entry i is tweened to m_SourcePos + m_Offset * i.
    /// </summary>
    public Vector3 m_Offset = Vector3.zero;

    protected List<UISprite> m_SourceList = new List<UISprite>();
    protected Vector3 m_SourcePos = Vector3.zero;

    /// <summary>
    /// Set by FadeIn and consumed once by the next Update, so the fade-in tweens start a single
    /// time per call.
    /// </summary>
    protected bool m_IsReadyFadeIn = false;

    protected event System.Action m_FadeOutCallBack;
    protected event System.Action m_FadeInCallBack;

    public static TEventRoleStage Instance
    {
        get { return s_Instance; }
    }

    /// <summary>
    /// The first instance records the template's resting position before hiding it. Any later
    /// instance destroys its whole GameObject, so at most one stays registered.
    /// </summary>
    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            m_SourcePos = m_Source.transform.localPosition;
            m_Source.cachedGameObject.SetActive(false);
        }
        else
            Destroy(this.gameObject);
    }

    /// <summary>
    /// The static is cleared only when it points here, so a duplicate destroyed in Awake leaves the
    /// live instance registered.
    /// </summary>
    private void OnDestroy()
    {
        if (s_Instance == this)
            s_Instance = null;

        m_SourceList.Clear();
        m_SourceList = null;
    }

    private void Update()
    {
        if (m_IsReadyFadeIn)
        {
            if (m_SourceList.Count != 0)
            {
                // Each entry starts half a slider time after the previous one. For example, an
                // s_UISliderTime of 0.4 gives 0.2, so entry 3 starts at 0.6 and finishes at 1.0.
                float _offsetTime = TGlobal.s_UISliderTime * 0.5f;
                // 一次顯示5個
                if (m_SourceList.Count <= SHOW_NUM)
                {
                    for (int i = 0; i < m_SourceList.Count; i++)
                    {
                        UISprite _sprite_Item = m_SourceList[i];
                        _sprite_Item.alpha = 0;
                        // The last entry has the largest delay and finishes last, so its tween
                        // carries FadeInFinish.
                        if (i == m_SourceList.Count - 1)
                            TCoreTools.LocalPositionTo(_sprite_Item.transform, m_SourcePos + m_Offset * i, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * _offsetTime, 1, true, FadeInFinish);
                        else
                            TCoreTools.LocalPositionTo(_sprite_Item.transform, m_SourcePos + m_Offset * i, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * _offsetTime, 1, true);

                        TCoreTools.BlendingToOne(_sprite_Item, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * _offsetTime, 1, true);
                    }
                }
                else
                {
                    for (int i = 0; i < m_SourceList.Count; i++)
                    {
                        UISprite _sprite_Item = m_SourceList[i];
                        _sprite_Item.alpha = 0;
                        // With more than SHOW_NUM entries, the sixth one (index 5) carries
                        // FadeInFinish. Its move ends at 5 × offset + slider time. Later moves
                        // start at once, but their alpha still waits i × offset.
                        if (i == SHOW_NUM)
                        {
                            TCoreTools.LocalPositionTo(_sprite_Item.transform, m_SourcePos + m_Offset * i, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * _offsetTime, 1, true, FadeInFinish);
                        }
                        else if (i > SHOW_NUM)
                        {
                            TCoreTools.LocalPositionTo(_sprite_Item.transform, m_SourcePos + m_Offset * i, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true);
                        }
                        else
                        {
                            TCoreTools.LocalPositionTo(_sprite_Item.transform, m_SourcePos + m_Offset * i, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * _offsetTime, 1, true);
                        }

                        TCoreTools.BlendingToOne(_sprite_Item, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * _offsetTime, 1, true);
                    }
                }
            }
            m_IsReadyFadeIn = false;
        }

        // This runs every frame: entries that the panel reports as not visible are deactivated,
        // and visible ones are reactivated.
        if (m_Panel != null)
        {
            for (int i = 0; i < m_SourceList.Count; i++)
            {
                if (m_Panel.IsVisible(m_SourceList[i]))
                    m_SourceList[i].gameObject.SetActive(true);
                else
                    m_SourceList[i].gameObject.SetActive(false);
            }
        }
    }

    public void FadeIn(System.Action iCallBack)
    {
        TMainMenuUI.Instance.EnableMask(null);

        m_IsReadyFadeIn = true;
        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;

        // With nothing to show, the callback runs at once, and FadeOutFinish tears the stage down
        // and destroys this object.
        if (m_SourceList.Count == 0)
        {
            if (iCallBack != null)
                iCallBack();

            FadeOutFinish();
        }
        else
        {
            if (iCallBack != null)
                m_FadeInCallBack += iCallBack;
        }
    }

    /// <summary>
    /// Runs the queued callbacks once and clears them so a later fade-in does not repeat them, then
    /// releases the mask taken in FadeIn.
    /// </summary>
    protected void FadeInFinish()
    {
        if (m_FadeInCallBack != null)
        {
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }

        TMainMenuUI.Instance.DisableMask();
    }

    public void FadeOut(System.Action iCallBack)
    {
        TMainMenuUI.Instance.EnableMask(null);

        float _offsetTime = TGlobal.s_UISliderTime * 0.5f;

        if (m_SourceList.Count == 0)
        {
            if (iCallBack != null)
                m_FadeOutCallBack += iCallBack;

            FadeOutFinish();
            return;
        }

        // Index of the last visible entry. Visible entries stagger in visible order, so this one
        // ends last and carries FadeOutFinish. If none is visible it stays -1.
        int _maxVisible = -1;
        for (int i = 0; i < m_SourceList.Count; i++)
        {
            UISprite _sprite_Item = m_SourceList[i];
            if (m_Panel.IsVisible(_sprite_Item))
            {
                _maxVisible = i;
            }
        }

        if (m_Panel != null)
        {
            // _showSeq counts only visible entries, so hidden ones leave no gap. With visible
            // entries at indices 1 and 4, their delays are 0 and one offset.
            int _showSeq = 0;
            for (int i = 0; i < m_SourceList.Count; i++)
            {
                UISprite _sprite_Item = m_SourceList[i];
                if (m_Panel.IsVisible(_sprite_Item))
                {
                    if (i == _maxVisible)
                        TCoreTools.BlendingToZero(_sprite_Item, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, _showSeq * _offsetTime, 1, true, FadeOutFinish);
                    else
                        TCoreTools.BlendingToZero(_sprite_Item, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, _showSeq * _offsetTime, 1, true);

                    // The entry slides right by the wider of the target resolution width and the
                    // screen width, so it leaves view on either.
                    TCoreTools.LocalPositionTo(_sprite_Item.transform, _sprite_Item.transform.localPosition + new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0), TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, _showSeq * _offsetTime, 1, true);
                    _showSeq++;
                }
                else
                {
                    // When no entry is visible, the last entry's undelayed fade carries
                    // FadeOutFinish so that teardown still happens.
                    if (_maxVisible < 0 && i == m_SourceList.Count - 1)
                        TCoreTools.BlendingToZero(_sprite_Item, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
                    else
                        TCoreTools.BlendingToZero(_sprite_Item, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true);
                }
            }
        }

        // The callback is queued for FadeOutFinish to invoke after the tweens finish.
        if (iCallBack != null)
            m_FadeOutCallBack += iCallBack;
    }

    /// <summary>
    /// Hides the template and moves the first entry back to the template position instead of
    /// destroying it. All other entries are destroyed, and the list is emptied before the callbacks
    /// run.
    /// </summary>
    protected void FadeOutFinish()
    {
        if (m_SourceList.Count != 0)
        {
            for (int i = 0; i < m_SourceList.Count; i++)
            {
                if (i == 0)
                {
                    m_Source.gameObject.SetActive(false);
                    m_SourceList[i].transform.localPosition = m_SourcePos;
                }
                else
                {
                    Destroy(m_SourceList[i].gameObject);
                }
            }
            m_SourceList.Clear();
        }

        TMainMenuUI.Instance.DisableMask();
        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }

        // The stage ends by destroying its own GameObject, and then Unity is asked to unload
        // assets that are no longer referenced.
        Destroy(this.gameObject);

        // release unuse
        Resources.UnloadUnusedAssets();
    }
}
