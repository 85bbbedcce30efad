/*
 * Fades in the victory panel over one second, then pops in each text with a 0.1s stagger. Only the
 * last text gets the callback flag. Its finish calls PlayTwo here, which starts a sub-text pulse
 * on every text after 1s with a 0.15s stagger.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TVictoryEffect : MonoBehaviour 
{
	public UIPanel  						m_Root;
    public TVictoryTextEffect[]  			m_Texts;

    public GameObject  						m_VictoryCheckButton;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Play()
    {
        gameObject.SetActive(true);
        m_Root.alpha = 0.0f;
        
        TCoreTools.BlendingToOne(m_Root, "alpha", 1.0f, EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish,null,false,false);
    }

    protected void FadeInFinish()
    {
        for (int i = 0; i < m_Texts.Length; ++i)
        {
            if (i == m_Texts.Length - 1)
            {
                m_Texts[i].Play(i * 0.1f, true);
            }
            else
            {
                m_Texts[i].Play(i * 0.1f, false);
            }
        }
    }

    public void PlayTwo()
    {
        for (int i = 0; i < m_Texts.Length; ++i)
        {
            if (i == m_Texts.Length - 1)
            {
                // With three texts, the delays are 1.0, 1.15 and 1.3 seconds. Only the last text's
                // tween reports back.
                m_Texts[i].PlayTwo(i * 0.15f + 1.0f, true);
            }
            else
            {
                m_Texts[i].PlayTwo(i * 0.15f + 1.0f , false);
            }
        }
    }
}
