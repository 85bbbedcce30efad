/*
 * Animates one text of the victory effect. Play scales the text from 5 down to 1 over 0.15s after
 * a delay, and activates it only when the tween starts. PlayTwo fades the sub-text from 0.5 alpha
 * to zero while growing it to 1.5. When iIsCallback is set, the end of either tween calls
 * FadeInFinish, which runs the owner's PlayTwo. The last text's pulse therefore starts the next
 * round, so the sub-text pulse keeps repeating.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TVictoryTextEffect : MonoBehaviour 
{
    public UISprite			m_Text;

    public  UISprite	m_SubText;

    public TVictoryEffect	m_VictoryEffect;

    private void Awake()
    {
        // Both sprites stay hidden until their tweens start, when OnStart or SubStart shows them.
        m_Text.gameObject.SetActive(false);
        m_SubText.gameObject.SetActive(false);

        m_SubText.alpha = 0.5f;
    }

    public void Play(float iDelay, bool iIsCallback)
    {
        m_Text.transform.localScale = Vector3.one * 5.0f;

        if (iIsCallback)
        {
            TCoreTools.LocalScaleTo(m_Text.transform, Vector3.one, 0.15f, EaseType.EaseOutSine, iDelay, 1, true, FadeInFinish, OnStart,false,false);
        }
        else
        {
            TCoreTools.LocalScaleTo(m_Text.transform, Vector3.one, 0.15f, EaseType.EaseOutSine, iDelay, 1, true, null,OnStart,false,false);
        }

    }

    public void PlayTwo(float iDelay, bool iIsCallback)
    {
        // The alpha and scale are reset on every round, so each repeated pulse starts from the
        // same state.
        m_SubText.alpha = 0.5f;
        m_SubText.transform.localScale = Vector3.one;

        TCoreTools.BlendingToZero(m_SubText, "alpha", 0.5f, EaseType.EaseOutSine, iDelay, 1, true, null, null,false,false);

        if (iIsCallback)
        {
            TCoreTools.LocalScaleTo(m_SubText.transform, Vector3.one * 1.5f, 0.5f, EaseType.EaseOutSine, iDelay, 1, true, FadeInFinish, SubStart,false,false);
        }
        else
        {
            TCoreTools.LocalScaleTo(m_SubText.transform, Vector3.one * 1.5f, 0.5f, EaseType.EaseOutSine, iDelay, 1, true, null, SubStart,false,false);
        }
    }

    protected void OnStart()
    {
        m_Text.gameObject.SetActive(true);
    }

    protected void FadeInFinish()
    {
        m_VictoryEffect.PlayTwo();
    }

    protected void SubStart()
    {
        m_SubText.gameObject.SetActive(true);
        m_SubText.alpha = 0.5f;
    }
}
