/*
 * Fades a group's panel in or out with an alpha tween and runs queued one-shot callbacks when the
 * tween ends. FadeIn and FadeOut add the caller's callback to an event. FadeInFinish and
 * FadeOutFinish are passed to the tween as completion handlers: they toggle the object's active
 * state, invoke every callback queued since the last finish, then clear them.
 */
using UnityEngine;

public class TCompeteGroup : MonoBehaviour
{
    public UIWidget m_Panel;

    /// <summary>
    /// Callbacks from repeated FadeIn calls accumulate before a finish, and all fire together once.
    /// </summary>
    protected event System.Action m_FadeInCallBack;

    protected event System.Action m_FadeOutCallBack;

    void Awake()
    {

    }

    void OnDestroy()
    {

    }

    public void FadeIn(System.Action iCallback)
    {
        // Fade-in uses a fixed 0.3 s, while fade-out uses the shared TGlobal.s_UISliderTime.
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeInFinish);
        if (iCallback != null)
        {
            m_FadeInCallBack += iCallback;
        }
    }

    public void FadeInFinish()
    {
        gameObject.SetActive(true);
        if (m_FadeInCallBack != null)
        {
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }
    }

    public void FadeOut(System.Action iCallback)
    {
        TCoreTools.BlendingToZero(m_Panel, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
        if (iCallback != null)
        {
            m_FadeOutCallBack += iCallback;
        }
    }

    public void FadeOutFinish()
    {
        // The object is deactivated before the callbacks run, so they see the group already
        // hidden.
        gameObject.SetActive(false);
        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
    }
}
