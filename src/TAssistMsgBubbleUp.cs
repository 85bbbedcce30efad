/*
 * Shows a queue of assist-invite notices as one bubble, one player name at a time. Play appends a
 * name, and it starts the animation only when the queue was empty. FadeInFinish and FadeOutFinish
 * then chain through tween callbacks. The bubble fades in, waits, and fades out, and then the next
 * queued name is shown or the object is deactivated.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class TAssistMsgBubbleUp : MonoBehaviour 
{
    public UIWidget m_Root;
    public UILabel m_PlayerName;
    protected List<string> m_AssistList = new List<string>();

    void Start()
    {
        m_Root.alpha = 0;
    }

    public void Play(string iPlayerName)
    {
        // An empty list means no bubble is animating, so this call starts the cycle. Otherwise the
        // name only waits in the queue.
        if (m_AssistList.Count == 0)
        {
            gameObject.SetActive(true);
            transform.localPosition = new Vector3(0, 930, 0);
            m_Root.alpha = 0;

            TCoreTools.BlendingToOne(m_Root, "alpha", 0.25f, EaseType.EaseOutSine, 0, 1, true, new TweenDelegate.TweenCallback(FadeInFinish));
            TCoreTools.LocalPositionTo(transform, new Vector3(0, 970, 0), 1.0f, EaseType.EaseOutBounce, 0, 1, true);

            m_AssistList.Add(iPlayerName);
            m_PlayerName.text = "[FFFF00]" + iPlayerName + "[-]提出應援邀請";
        }
        else
        {
            // The queued name is picked up later by FadeOutFinish, after the current bubble
            // finishes.
            m_AssistList.Add(iPlayerName);
        }
    }

    protected void FadeInFinish()
    {
        // Both tweens wait 5 seconds before starting. The bubble drifts from 970 down to 930 while
        // fading.
        TCoreTools.BlendingToZero(m_Root, "alpha", 0.75f, EaseType.EaseOutSine, 5.0f, 1, true);
        TCoreTools.LocalPositionTo(transform, new Vector3(0, 970 - 40, 0), 1.0f, EaseType.EaseOutSine, 5.0f, 1, true, new TweenDelegate.TweenCallback(FadeOutFinish));
    }

    protected void FadeOutFinish()
    {
        if (m_AssistList.Count > 0)
        {
            // Index 0 is the name that just finished displaying.
            m_AssistList.RemoveAt(0);
        }

        if (m_AssistList.Count > 0)
        {
            gameObject.SetActive(true);
            transform.localPosition = new Vector3(0, 930, 0);
            m_Root.alpha = 0;

            // The 1-second delay leaves a gap between consecutive bubbles.
            TCoreTools.BlendingToOne(m_Root, "alpha", 0.25f, EaseType.EaseOutSine, 1.0f, 1, true, new TweenDelegate.TweenCallback(FadeInFinish));
            TCoreTools.LocalPositionTo(transform, new Vector3(0, 970, 0), 1.0f, EaseType.EaseOutBounce, 1.0f, 1, true);

            m_PlayerName.text = "[FFFF00]" + m_AssistList[0] + "[-]提出應援邀請";
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
