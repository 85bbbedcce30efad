/*
 * Rotates a random localized tip. TipsContant picks the next text and marks a change, and on the
 * next frame Update runs ChangeTips. ChangeTips fades the old labels out and lets FadeOutFinish
 * write the new text and fade it in. Awake hides both labels, and Initial must be called to show
 * the first tip.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class TTips : MonoBehaviour 
{
    public enum TIPS_TYPE
    {
        NONE = 0,
        SHOW = 1,
        CHANGE = 2,

        MAX
    }

    protected TIPS_TYPE e_Type = TIPS_TYPE.NONE;

    public UILabel m_MessengeLabel;
    public UILabel m_TitleLabel;
    protected string m_Title;
    protected string m_Messenge;
    protected float m_Time = 0.0f;
    /// <summary>
    /// Seconds a tip stays on screen before a new one is picked.
    /// </summary>
    protected float m_ChangeTime = 15.0f;

    private void Awake()
    {
        this.m_MessengeLabel.alpha = 0.0f;
        this.m_TitleLabel.alpha = 0.0f;
    }

    public void Initial()
    {
        TipsContant();
        ChangeTips();
    }

    private void Update()
    {
        switch (this.e_Type)
        {
            case TIPS_TYPE.SHOW:
                m_Time += Time.deltaTime;
                if (m_Time > m_ChangeTime)
                    TipsContant();
                break;
            case TIPS_TYPE.CHANGE:
                ChangeTips();
                break;
            default:
                break;
        }
    }

    protected void ChangeTips()
    {
        this.e_Type = TIPS_TYPE.SHOW;
        HOTween.Kill(this.m_MessengeLabel);
        HOTween.Kill(this.m_TitleLabel);
        // When the labels are already invisible, as on the first call after Awake, the fade-out is
        // skipped and the new text is shown at once.
        if (this.m_MessengeLabel.alpha <= 0.0f)
        {
            FadeOutFinish();
            return;
        }
        this.m_MessengeLabel.BlendingToZero("alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish, null, false, false);
        this.m_TitleLabel.BlendingToZero("alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish, null, false, false);
    }

    protected void TipsContant()
    {
        this.e_Type = TIPS_TYPE.CHANGE;
        this.m_Time = 0.0f;
        this.m_Title = "TIPS";
        // Integer Random.Range excludes the maximum, so values run from 1 to 57; 7 gives the key
        // TIP007 and 23 gives TIP023.
        int _Value = UnityEngine.Random.Range(1, 58);
        string _StringValue = string.Empty;
        if (_Value < 10)
            _StringValue = "TIP00" + _Value.ToString();
        else
            _StringValue = "TIP0" + _Value.ToString();
        this.m_Messenge = TLocalizationSystem.Instance.GetText(_StringValue);
    }

    protected void FadeOutFinish()
    {
        this.m_TitleLabel.text = this.m_Title;
        this.m_MessengeLabel.text = this.m_Messenge;
        this.m_TitleLabel.BlendingToOne("alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);
        this.m_MessengeLabel.BlendingToOne("alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);
    }

}
