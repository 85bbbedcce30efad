/*
 * Animates a stack of sprite entries held in m_SourceList inside a clipped panel. FadeIn only sets
 * a flag; the next Update lays each entry out at m_SourcePos plus its index times m_Offset,
 * raising alpha with a delay staggered by index. FadeOut fades the visible entries in order and
 * slides them right by at least a screen width. The last of those fades calls FadeOutFinish, which
 * destroys every entry but the first, runs the queued callbacks and destroys this object. Every
 * frame, Update also deactivates entries the panel cannot see.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class TEventsStage : MonoBehaviour 
{
    /// <summary>
    /// The number of entries whose slide is staggered. With more entries, the one at index SHOW_NUM
    /// carries the finish handler, and later ones start moving without delay.
    /// </summary>
    protected const int SHOW_NUM = 5;
    #region unity static
    protected static TEventsStage s_Instance;
    #endregion
    #region event
    protected event System.Action m_FadeOutCallBack;
    protected event System.Action m_FadeInCallBack;
    #endregion
    #region variables
    public UIPanel m_Panel;
    public UISprite m_Source = null;
    public Vector3 m_Offset = Vector3.zero;
    protected bool m_IsReadyFadeIn = false;
    protected Vector3 m_SourcePos;
    protected List <UISprite> m_SourceList = new List<UISprite>();
    #endregion
    #region propety
    public static TEventsStage Instance { get { return s_Instance; } }
    #endregion
    #region unity event
    void Awake() 
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            // The template's starting position is the base of the layout, and the template itself
            // is hidden. A duplicate destroys its whole game object.
            m_SourcePos = m_Source.transform.localPosition;
            m_Source.cachedGameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
        m_SourceList.Clear();
        m_SourceList = null;
    }
    void Update() 
    {
        if (m_IsReadyFadeIn)
        {
            if (m_SourceList.Count != 0)
            {
                // Each index adds half the slider time of delay. With s_UISliderTime 0.4,
                // totalTime is 0.2, so entry 3 starts at 0.6 s and ends at 1.0 s.
                float totalTime = TGlobal.s_UISliderTime * 0.5f;
                if (m_SourceList.Count <= SHOW_NUM)
                {
                    for (int i = 0; i < m_SourceList.Count; i++)
                    {
                        UISprite sprite = m_SourceList[i];
                        sprite.alpha = 0f;
                        // With SHOW_NUM or fewer entries, the last entry's slide ends last and
                        // carries FadeInFinish.
                        if (i == m_SourceList.Count - 1)
                        {
                            TCoreTools.LocalPositionTo(sprite.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutSine,
                                i * totalTime, 1, true, FadeInFinish);
                        }
                        else
                        {
                            TCoreTools.LocalPositionTo(sprite.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutSine,
                                i * totalTime);
                        }
                        TCoreTools.BlendingToOne(sprite, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * totalTime);
                    }
                }
                else
                {
                    for (int i = 0; i < m_SourceList.Count; i++)
                    {
                        UISprite sprite = m_SourceList[i];
                        sprite.alpha = 0f;
                        // For example, with 8 entries, indexes 0 to 4 slide with delays, index 5
                        // slides after 5 × totalTime and carries FadeInFinish, and indexes 6 and 7
                        // slide at once. All eight still fade in with the index-based delay.
                        if (i == SHOW_NUM)
                        {
                            TCoreTools.LocalPositionTo(sprite.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutSine,
                                i * totalTime, 1, true, FadeInFinish);
                        }
						
						else if (i > SHOW_NUM) 
						{
	                            TCoreTools.LocalPositionTo(sprite.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutSine,
	                                 0f,1,true);
						}
                        else
                        {
                            TCoreTools.LocalPositionTo(sprite.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutSine,
                                i * totalTime);
                        }
                        TCoreTools.BlendingToOne(sprite, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * totalTime);
                    }
                }
            }
            // Cleared after one pass, so the layout runs once for each FadeIn.
            m_IsReadyFadeIn = false;
        }

        if (m_Panel != null)
        {
            for (int i = 0; i < m_SourceList.Count; i++)
            {
                // Entries outside the panel's clip area are deactivated every frame and turned
                // back on once they scroll into view.
                if (m_Panel.IsVisible(m_SourceList[i])) 
                {
                    m_SourceList[i].gameObject.SetActive(true);
                }
                else 
                {
                    m_SourceList[i].gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion
    public void FadeIn(System.Action iCallBack)
    {
        TMainMenuUI.Instance.EnableMask(null);
        m_IsReadyFadeIn = true;
        // Resets scrolling so the list starts at its top position.
        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;
        // With no entries there is nothing to slide in: the callback runs at once and the object
        // is torn down.
        if (m_SourceList.Count == 0)
        {
            if (iCallBack != null) iCallBack();
            FadeOutFinish();
            return;
        }
        if (iCallBack != null) m_FadeInCallBack += iCallBack;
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

    public void FadeOut(System.Action iCallBack)
    {
        TMainMenuUI.Instance.EnableMask(null);
        // The delay uses outIndex, which counts only visible entries. The first visible entry
        // therefore starts at once however far the list is scrolled. Hidden entries fade with no
        // delay.
        float totalTime = TGlobal.s_UISliderTime * 0.5f;
        if (m_SourceList.Count == 0)
        {
            if (iCallBack != null) m_FadeOutCallBack += iCallBack;
            FadeOutFinish();
            return;
        }
        // Finds the last visible entry; its fade carries the finish callback, so the finish comes
        // after the last staggered fade. With none visible, the last entry's fade carries it.
        int index = -1;
        for (int i = 0; i < m_SourceList.Count; i++)
        {
            UISprite sprite = m_SourceList[i];
            if (m_Panel.IsVisible(sprite))
            {
                index = i;
            }
        }
        if (m_Panel != null)
        {
            int outIndex = 0;
            for (int i = 0; i < m_SourceList.Count; i++)
            {
                UISprite sprite = m_SourceList[i];
                if (m_Panel.IsVisible(sprite))
                {
                    
                    if (i == index)
                    {
                        TCoreTools.BlendingToZero(sprite, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, outIndex * totalTime, 1, true, FadeOutFinish);
                    }
                    else
                    {
                        TCoreTools.BlendingToZero(sprite, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, outIndex * totalTime);
                    }
                    // The slide distance is the larger of the target resolution width and the
                    // current screen width, which moves each entry fully off to the right.
                    TCoreTools.LocalPositionTo(sprite.transform, sprite.transform.localPosition + 
                        new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0f, 0f), TGlobal.s_UISliderTime, EaseType.EaseOutSine, outIndex * totalTime);
                    outIndex++;
                }
                else
                {
                    TCoreTools.BlendingToZero(sprite, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0, 1, true, (index < 0 && i == m_SourceList.Count - 1) ? new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeOutFinish) : null);
                }
            }
        }
        if (iCallBack != null) m_FadeOutCallBack += iCallBack;
    }

    protected void FadeOutFinish()
    {
        if (m_SourceList.Count != 0)
        {
            for (int i = 0; i < m_SourceList.Count; i++)
            {
                if (i == 0)
                {
                    // Entry 0 is kept and moved back to m_SourcePos while the template is hidden.
                    // Every other entry is destroyed before the list is emptied.
                    m_Source.gameObject.SetActive(false);
                    m_SourceList[i].transform.localPosition = m_SourcePos;
                    continue;
                }
                Destroy(m_SourceList[i].gameObject);
            }
            m_SourceList.Clear();
        }
        TMainMenuUI.Instance.DisableMask();

        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
        // After the callbacks run, the whole object is destroyed and Unity is asked to unload
        // assets that are no longer referenced.
        Destroy(gameObject);
        UnityEngine.Resources.UnloadUnusedAssets();
    }
}
