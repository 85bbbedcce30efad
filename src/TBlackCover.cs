/*
 * Shows and hides a covering object with the TweenAlpha and TweenPosition found on the same game
 * object in Awake. FadeIn activates the object and then either snaps it to full alpha at the
 * origin, fades alpha from 0 to 1, or slides it in from one side to the origin. FadeOut either
 * deactivates it at once, fades alpha from 1 to 0, or slides it from the origin off one side.
 * Every tweened path disables the other tween, so the two never drive the object together.
 */
using System;
using UnityEngine;

public class TBlackCover : MonoBehaviour
{
    public enum FADETYPE
    {
        IMMEDIATELY,
        FADE_IN,
        RIGHT_IN,
        LEFT_IN,
        FADE_OUT,
        RIGHT_OUT,
        LEFT_OUT,
        MAX,
    }
    protected Action                m_FinishCallback;

    protected TweenPosition         m_TweenPosScript;
    protected TweenAlpha            m_TweenAlphaScript;

    private void Awake()
    {
        m_TweenPosScript = GetComponent<TweenPosition>();
        m_TweenAlphaScript = GetComponent<TweenAlpha>();
    }

    public void FadeIn(FADETYPE iType, float iTime)
    {
        // Activated before any tween starts, because components on an inactive object get no
        // updates.
        gameObject.SetActive(true);

        if (iType == FADETYPE.IMMEDIATELY)
        {
            m_TweenPosScript.enabled = false;
            m_TweenAlphaScript.enabled = false;
            m_TweenAlphaScript.value = 1f;
            transform.localPosition = Vector3.zero;
        }
        else if (iType == FADETYPE.FADE_IN)
        {
            m_TweenPosScript.enabled = false;
            transform.localPosition = Vector3.zero;

            // ResetToBeginning rewinds the tween so that enabling it replays from the start; a
            // duration of zero or less becomes 1 second.
            m_TweenAlphaScript.ResetToBeginning();
            m_TweenAlphaScript.from = 0f;
            m_TweenAlphaScript.to = 1f;
            if (iTime <= 0f)
                m_TweenAlphaScript.duration = 1f;
            else
                m_TweenAlphaScript.duration = iTime;
            m_TweenAlphaScript.enabled = true;
        }
        else
        {
            m_TweenAlphaScript.enabled = false;

            m_TweenPosScript.ResetToBeginning();
            if (iTime <= 0f)
                m_TweenPosScript.duration = 1f;
            else
                m_TweenPosScript.duration = iTime;

            // The wider of screen width and target width puts the cover fully off screen; with
            // Screen.width 800 and a target width of 1280, LEFT_IN starts at x = -1280.
            float fLen = Mathf.Max((float)Screen.width, TSystem.Instance.m_TargetResolution.x);
            if (iType == FADETYPE.LEFT_IN)
                m_TweenPosScript.from = new Vector3(-fLen, 0f, 0f);
            else if (iType == FADETYPE.RIGHT_IN)
                m_TweenPosScript.from = new Vector3(fLen, 0f, 0f);
            m_TweenPosScript.to = Vector3.zero;
            m_TweenPosScript.enabled = true;
        }
    }

    public void FadeOut(FADETYPE iType, float iTime)
    {
        if (iType == FADETYPE.IMMEDIATELY)
        {
            gameObject.SetActive(false);
        }
        else if (iType == FADETYPE.FADE_OUT)
        {
            m_TweenPosScript.enabled = false;

            m_TweenAlphaScript.ResetToBeginning();
            m_TweenAlphaScript.from = 1f;
            m_TweenAlphaScript.to = 0f;
            if (iTime <= 0f)
                m_TweenAlphaScript.duration = 1f;
            else
                m_TweenAlphaScript.duration = iTime;
            // The object stays active after this fade; only IMMEDIATELY deactivates it.
            m_TweenAlphaScript.enabled = true;
        }
        else
        {
            m_TweenAlphaScript.enabled = false;

            m_TweenPosScript.ResetToBeginning();
            m_TweenPosScript.from = Vector3.zero;
            if (iTime <= 0f)
                m_TweenPosScript.duration = 1f;
            else
                m_TweenPosScript.duration = iTime;

            float fLen = Mathf.Max((float)Screen.width, TSystem.Instance.m_TargetResolution.x);
            if (iType == FADETYPE.LEFT_OUT)
                m_TweenPosScript.to = new Vector3(-fLen, 0f, 0f);
            else if (iType == FADETYPE.RIGHT_OUT)
                m_TweenPosScript.to = new Vector3(fLen, 0f, 0f);
            m_TweenPosScript.enabled = true;
        }
    }
}
