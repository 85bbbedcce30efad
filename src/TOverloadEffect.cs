// A banner that pops in from double size, holds for a moment, fades out and hides itself.
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Play restarts the banner. It sets alpha 0 and scale 2, then over 0.25 s scales it to 1 with an
/// overshoot while fading it in. The fade-in callback starts a 0.25 s fade-out whose 0.75 argument
/// gives the hold, and that fade's callback deactivates the object.
/// </summary>
public class TOverloadEffect : MonoBehaviour
{
    public UIWidget m_Widget;

    private void Start()
    {
        gameObject.SetActive(false);
    }

    public void Play()
    {
        gameObject.SetActive(true);
        // Killing both targets' tweens lets Play restart mid-animation without an old callback
        // hiding the new banner.
        HOTween.Kill(m_Widget);
        HOTween.Kill(transform);
        m_Widget.alpha = 0.0f;
        transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
        TCoreTools.LocalScaleTo(transform, Vector3.one, 0.25f, EaseType.EaseOutBack, 0.0f, 1, true, null, null, false, false);
        TCoreTools.BlendingToOne(m_Widget, "alpha", 0.25f, EaseType.EaseInSine, 0.0f, 1, true, OnFadeInComplete, null, false, false);
    }

    protected void OnFadeInComplete()
    {
        TCoreTools.BlendingToZero(m_Widget, "alpha", 0.25f, EaseType.EaseOutSine, 0.75f, 1, true, OnFadeOutComplete, null, false, false);
    }

    protected void OnFadeOutComplete()
    {
        gameObject.SetActive(false);
    }
}
