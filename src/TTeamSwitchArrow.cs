/*
 * Cycles a highlight through the arrow widgets. Every 0.15 s, NextArrow fades the previous arrow
 * back to half alpha and the current one to full, then moves to the next index and wraps to 0
 * after the last. Off resets every arrow to 0.5 and sets the previous index to the last arrow, so
 * the first step after Initial dims that arrow and lights arrow 0.
 */
using UnityEngine;

public class TTeamSwitchArrow : MonoBehaviour {
    public UIWidget[] m_ArrowWidgetArray = new UIWidget[3];
    public TJump m_JumpScript;

    protected int m_CurrentIndex = 0;
    protected float m_Timer = 0;
    protected int m_PreIndex = 2;

    void Start() {
        Off();
    }

    void Update() {
        if ((Time.time - m_Timer) >= 0.15f) {
            NextArrow();
        }
    }

    public void Initial() {
        gameObject.SetActive(true);
        NextArrow();
        m_JumpScript.JumpStart();
    }

    protected void NextArrow() {
        TCoreTools.BlendingTo(m_ArrowWidgetArray[m_PreIndex], "alpha", 0.5f, 0.1f, Holoville.HOTween.EaseType.EaseOutSine);
        TCoreTools.BlendingToOne(m_ArrowWidgetArray[m_CurrentIndex], "alpha", 0.1f, Holoville.HOTween.EaseType.EaseOutSine);

        m_PreIndex = m_CurrentIndex;
        m_CurrentIndex += 1;
        if (m_CurrentIndex >= m_ArrowWidgetArray.Length) {
            m_CurrentIndex = 0;
        }

        m_Timer = Time.time;
    }

    public void Off() {
        gameObject.SetActive(false);

        foreach (UIWidget _Widget in m_ArrowWidgetArray) {
            _Widget.alpha = 0.5f;
        }

        m_CurrentIndex = 0;
        m_PreIndex = m_ArrowWidgetArray.Length - 1;

        m_JumpScript.JumpStop();
    }

}
