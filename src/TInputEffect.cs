// The "your move" prompt of the battle: blinks while input is awaited, hides when the board slides, and bounces once when the supreme level rises.
using UnityEngine;
using Holoville.HOTween;

public class TInputEffect : MonoBehaviour
{
    public UIWidget m_Widget;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Play()
    {
        gameObject.SetActive(true);
        HOTween.Kill(m_Widget);
        m_Widget.alpha = 0.0f;
        // -1 loops: it blinks until Stop.
        TCoreTools.BlendingToOne(m_Widget, "alpha", 0.5f, EaseType.EaseInOutSine, 0.0f, -1, true, null, null, false, false);
    }

    public void Stop()
    {
        HOTween.Kill(m_Widget);
        TCoreTools.BlendingToZero(m_Widget, "alpha", 0.25f, EaseType.EaseOutSine, 0.0f, 1, true, StopFinish, null, false, false);
    }

    protected void StopFinish()
    {
        gameObject.SetActive(false);
    }

    public void Supreme()
    {
        HOTween.Kill(transform);
        transform.localScale = Vector3.one;
        // Two yoyo loops grow to 1.2 and come back to the start scale.
        TCoreTools.CircleBounce(transform, new Vector3(1.2f, 1.2f, 1.0f), 0.15f, EaseType.EaseOutSine, 0.0f, 2, LoopType.Yoyo);
    }
}
