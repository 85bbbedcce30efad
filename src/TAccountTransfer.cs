/*
 * Slides a row of sprites on screen one after another and back off again, above a tips label built
 * from three localized paragraphs. Awake records each sprite's layout position and parks it
 * off-screen to the right. FadeIn sets a flag, which the next Update turns into staggered tweens
 * back to the recorded positions. FadeOut staggers the sprites off to the right, and once every
 * tween has finished it runs the caller's callback and destroys the object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class TAccountTransfer : MonoBehaviour
{
    protected static TAccountTransfer s_Instance;

    // Reference parameters
    public UIPanel m_Panel;
    public UISprite[] m_SourceAry;
    public UILabel m_Tips;

    // Private parameters
    protected List<UISprite> m_HelpList = new List<UISprite>();

    /// <summary>
    /// Saved layout positions, indexed like m_SourceAry. Update tweens each sprite back to its
    /// entry here.
    /// </summary>
    protected Vector3[] m_SourcePos;

    /// <summary>
    /// Set by FadeIn and consumed by the next Update, so the tweens start one frame after FadeIn.
    /// </summary>
    protected bool m_IsReadyFadeIn;

    protected int m_FadeOutPending;

    public static TAccountTransfer Instance
    {
        get { return s_Instance; }
    }

    //  Initialize when be activated.
    protected void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;

            m_SourcePos = new Vector3[m_SourceAry.Length];

            m_Tips.text = 
                TLocalizationSystem.Instance.GetText("ACCOUNT_DESCRIPTION_1") + "\n\n" +
                TLocalizationSystem.Instance.GetText("ACCOUNT_DESCRIPTION_2") + "\n\n" +
                TLocalizationSystem.Instance.GetText("ACCOUNT_DESCRIPTION_3");

            for (int i = 0; i < m_SourceAry.Length; i++)
            {
                m_SourceAry[i].cachedGameObject.SetActive(false);
                m_SourcePos[i] = m_SourceAry[i].transform.localPosition;
                // Shifts the sprite off-screen by the wider of the target width and the screen
                // width, the same distance FadeOut uses.
                m_SourceAry[i].transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f);
            }
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }

    protected void Update()
    {
        if (m_IsReadyFadeIn)
        {
            // The delay step is half the slide time, so sprite i starts at i × 0.5 × slide time.
            // With a slide time of 0.4 and three sprites, they start at 0, 0.2 and 0.4.
            float OFFSET = TGlobal.s_UISliderTime * 0.5f;
            m_IsReadyFadeIn = false;
            for (int i = 0; i < m_SourceAry.Length; i++)
            {
                m_SourceAry[i].cachedGameObject.SetActive(true);
                // FadeInFinish runs once per sprite tween, so the menu mask is disabled as each
                // sprite arrives.
                TCoreTools.LocalPositionTo(m_SourceAry[i].transform, m_SourcePos[i], TGlobal.s_UISliderTime, EaseType.Linear, i * OFFSET, 1, true, FadeInFinish);
            }
        }
    }

    public void FadeIn()
    {
        //  Effect fade in
        TMainMenuUI.Instance.EnableMask(null);

        //  Initial panel's offset
        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;

        m_IsReadyFadeIn = true;
    }

    protected void FadeInFinish()
    {
        TMainMenuUI.Instance.DisableMask();
    }

    protected event Action m_FadeOutCallBack = null;
    public void FadeOut(Action iCallBack)
    {
        TMainMenuUI.Instance.EnableMask(null);

        float OFFSET = TGlobal.s_UISliderTime * 0.5f;
        // Counts the pending tweens so that FadeOutFinish disables the mask, runs the callback and
        // destroys the object only after the last one ends.
        m_FadeOutPending = m_SourceAry.Length;
        for (int i = 0; i < m_SourceAry.Length; i++)
        {
            Vector3 target = m_SourceAry[i].transform.localPosition;
            target += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f);

            TCoreTools.LocalPositionTo(m_SourceAry[i].transform, target, TGlobal.s_UISliderTime, EaseType.Linear, i * OFFSET, 1, true, FadeOutFinish);
        }

        if (iCallBack != null)
        {
            m_FadeOutCallBack += iCallBack;
        }
    }

    protected void FadeOutFinish()
    {
        // Each finished tween decrements the count. With three sprites, the first two calls return
        // at 2 and 1, and the third reaches 0 and continues.
        if (--m_FadeOutPending > 0)
        {
            return;
        }

        TMainMenuUI.Instance.DisableMask();

        if (m_FadeOutCallBack != null)
        {
            // Close the panel
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }

        GameObject.Destroy(gameObject);
    }
}
