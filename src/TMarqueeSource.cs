/*
 * Drives one marquee row: a label slides in from the right and pauses four seconds per step. Text
 * wider than the target resolution scrolls left in steps of up to 720 units before the row fades
 * out. SetData must come before Play. Each finished tween calls Wait, Update counts the pause, and
 * the fade ends in Replay, which asks TMarqueeUI for the next string.
 */
using UnityEngine;

public class TMarqueeSource : MonoBehaviour {

    protected const float START_POS_X = 360f;
    protected const float POS_X_1 = 720f;

    public enum STATUS_TYPE
    {
        START,
        NEXT,
        PLAY,
        STOP,

        MAX,
    }

    public enum TEXT_TYPE
    {
        NOMAL,
        OVER,
        MAX,
    }


    public UILabel m_Label;

    public STATUS_TYPE e_Type;
    public TEXT_TYPE e_TextType;

    protected float m_Time;
    protected float m_WaitTime = 4f;

    protected Vector3 m_StopPos;
    protected Vector3 m_StartPos;
    protected Vector3 m_NextPos;

    

    protected float m_NextStopPos;
    protected int m_NextNum;
    protected bool m_IsNextPlay;


    public void Initial(STATUS_TYPE ieType) {
        e_Type = ieType;
    }

    /// <summary>
    /// Uses the label width as the distance still to scroll. Text no wider than the target
    /// resolution is marked NOMAL and only pauses once, then fades.
    /// </summary>
    public void SetData(string iString) {
        m_Label.text = iString;
        m_NextStopPos = m_Label.width;
        m_StopPos = new Vector3(m_Label.width - START_POS_X, 0f, 0f);
        m_StartPos = new Vector3(START_POS_X, 0f, 0f);
        transform.localPosition = m_StartPos;

        e_TextType = TEXT_TYPE.OVER;
        if(m_NextStopPos <= TSystem.Instance.m_TargetResolution.x) {
            e_TextType = TEXT_TYPE.NOMAL;
        }
    }

    void Update() {
        if(m_IsNextPlay) {
            m_Time += Time.deltaTime;
            if(m_Time > m_WaitTime) {
                m_IsNextPlay = false;
                if(e_TextType != TEXT_TYPE.NOMAL) {
                    ToNextPos();
                } else {
                    PlayFinish();
                }
            }
        }
    }

    public void Play() {
        transform.gameObject.SetActive(true);
        m_Label.alpha = 1f;
        m_IsNextPlay = false;
        e_Type = STATUS_TYPE.PLAY;
        // Moves from +360 to −360 in 0.25 s, with Wait passed as the completion action.
        TCoreTools.LocalPositionTo(transform, -m_StartPos, 0.25f, Holoville.HOTween.EaseType.Linear, 0f, 1, true, Wait);
    }

    public void ToNextPos() {
        TCoreTools.LocalPositionTo(transform, m_NextPos, 0.25f, Holoville.HOTween.EaseType.Linear, 0f, 1, true, Wait);
    }

    public void Wait() {
        if(e_TextType == TEXT_TYPE.OVER) {
            // Each call, including the first after Play, takes 720 off the remaining width. For
            // example, width 1600 leaves 880, a full 720 step to −1080. It then leaves 160, a
            // partial step to −1240, and then below zero, so the text turns NOMAL and fades after
            // the next pause.
            m_NextStopPos -= POS_X_1;
            if(m_NextStopPos <= 0f) {
                e_TextType = TEXT_TYPE.NOMAL;
            } else if(m_NextStopPos < POS_X_1) {
                m_NextPos = new Vector3(transform.localPosition.x - m_NextStopPos, 0f, 0f);
            } else {
                m_NextPos = new Vector3(transform.localPosition.x - POS_X_1, 0f, 0f);
            }
        }
        m_Time = 0f;
        m_IsNextPlay = true; 
    }

    public void PlayFinish() {
        Holoville.HOTween.HOTween.Kill(transform);
        // Tweens on the transform are killed first; the label then fades over 0.5 s and Replay
        // runs.
        TCoreTools.BlendingToZero(m_Label, "alpha", 0.5f, Holoville.HOTween.EaseType.Linear, 0f, 1, true, Replay);
    }

    protected void Replay() {
        Holoville.HOTween.HOTween.Kill(transform);
        transform.localPosition = m_StartPos;
        // NEXT keeps this row from being picked until TMarqueeUI marks it START again.
        e_Type = STATUS_TYPE.NEXT;
        TMarqueeUI.Instance.Play();
    }

    public void Stop() {
        transform.localPosition = m_StartPos;
        e_Type = STATUS_TYPE.STOP;
        m_Label.alpha = 0f;
        transform.gameObject.SetActive(false);
    }

}
