/*
 * Blinks a UI widget toward m_BlinColor or half alpha and back, over and over. Play builds one
 * HOTween tweener kept in m_BlinBlinTweener, its completion callback restarts it, and Stop or
 * OnDestroy kill it; Stop also puts back the color saved at the latest Play.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 閃動文字
/// </summary>
public class TBlinBlin : MonoBehaviour
{
	public UIWidget m_Widget;

	public Color m_BlinColor = Color.yellow;
	public bool m_IsColor = false;
	public float m_DelayTime = 1.0f;
	public float m_BlinTime = 0.1f;
	public bool m_IsPlayOnAwake = false;

	protected Color m_OriginalColor = Color.white;
	protected Tweener m_BlinBlinTweener;

	private void Awake()
	{
		if (m_Widget == null)
		{
			return;;
		}

		m_OriginalColor = m_Widget.color;

		if (m_IsPlayOnAwake)
		{
			Play();
		}
	}

	private void OnDestroy()
	{
		if (m_BlinBlinTweener != null)
		{
			m_BlinBlinTweener.Kill();
			m_BlinBlinTweener = null;
		}

		m_Widget = null;
	}

	/// <summary>
	/// 開始
	/// </summary>
	public void Play()
	{
		if (m_Widget == null)
		{
			return;
		}

		if (m_BlinBlinTweener != null)
		{
			m_BlinBlinTweener.Kill();
			m_BlinBlinTweener = null;
		}

		m_OriginalColor = m_Widget.color;
		m_Widget.alpha = 1.0f;

		TweenParms iTweenParms = new TweenParms();
		// The tweener must outlive its completion so BlinBlinFinish can Restart it.
		iTweenParms.AutoKill(false);
    
		if (m_IsColor)
		{
			iTweenParms.Prop("color", m_BlinColor);
		}
		else
		{
			iTweenParms.Prop("alpha", 0.5f);
		}
		
		iTweenParms.Delay(m_DelayTime);
		iTweenParms.Ease (EaseType.EaseOutSine);
		// Two Yoyo loops go out and back, so each cycle ends on the starting value; with
		// m_BlinTime 0.1 that is 0.2 s of change after the delay.
		iTweenParms.Loops(2, LoopType.Yoyo);
		iTweenParms.OnComplete(BlinBlinFinish);
		
		m_BlinBlinTweener = HOTween.To(m_Widget, m_BlinTime,iTweenParms);
	}

	/// <summary>
	/// 當恢復至原本狀態後
	/// </summary>
	public void Stop()
	{
		if (m_Widget == null)
		{
			return;;
		}

		if (m_BlinBlinTweener != null)
		{
			m_Widget.color = m_OriginalColor;
			if (m_BlinBlinTweener != null)
			{
				m_BlinBlinTweener.Kill();
				m_BlinBlinTweener = null;
			}
		}

	}
	/// <summary>
	/// Blins the blin finish.
	/// </summary>
	protected void BlinBlinFinish()
	{
		if (m_BlinBlinTweener != null)
		{
			m_BlinBlinTweener.Restart();
		}
	}
	




}
