/*
 * Loops a pointer hint: it fades in while sliding from its recorded start by m_Length, then fades
 * out and starts again. The start is taken once in Awake, so every loop begins from the same
 * point.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TTutorialPointSlider : MonoBehaviour {
	public UIWidget			m_Pointer			= null;
	protected Vector3		m_SourcePoint		= Vector3.zero;
	public Vector3			m_Length			= Vector3.zero;	

	private void Awake()
	{
		m_SourcePoint = m_Pointer.transform.localPosition;
	}

	private void Start()
	{
		m_Pointer.alpha = 0.0f;
		m_Pointer.transform.localPosition = m_SourcePoint;
		
		TCoreTools.BlendingToOne( m_Pointer, "alpha", 0.5f, EaseType.Linear, 0.0f, 1, true );
		// The 2 second slide runs alongside the 0.5 second fade-in; only the slide's end triggers
		// the fade-out.
		TCoreTools.LocalPositionTo( m_Pointer.transform, m_SourcePoint + m_Length, 2.0f, EaseType.EaseOutSine, 0.0f, 1, true, SliderFinish );
	}

	protected void SliderFinish()
	{
		TCoreTools.BlendingToZero( m_Pointer, "alpha", 0.5f, EaseType.Linear, 0.0f, 1, true, FadeOutFinish );
	}

	protected void FadeOutFinish()
	{
		// Calling Start directly resets the alpha and position, so the loop repeats for as long as
		// the object lives.
		Start();
	}
}
