/*
 * Briefly shows a widget. Play fades it in over 0.25s. The fade-in's callback starts a 0.25s
 * fade-out after a 2s delay, and the fade-out's callback deactivates the object.
 */
using UnityEngine;
using Holoville.HOTween;

public class TStageClearEffect : MonoBehaviour 
{
    public UIWidget		m_Widget;



	private void Start()
    {
        gameObject.SetActive(false);
    }

    public void Play()
    {
        gameObject.SetActive(true);
        m_Widget.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Widget, "alpha", 0.25f, EaseType.EaseInSine, 0.0f, 1, true, OnFadeInComplete, null,false,false);
    }

    protected void OnFadeInComplete()
    {
        TCoreTools.BlendingToZero(m_Widget, "alpha", 0.25f, EaseType.EaseOutSine, 2.0f, 1, true, OnFadeOutComplete, null,false,false);
    }

    protected void OnFadeOutComplete()
    {
        gameObject.SetActive(false);
    }
}
