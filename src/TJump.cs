using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 跳動
/// </summary>
public class TJump : MonoBehaviour 
{
	/// <summary>
	/// 跳動方向
	/// </summary>
	public Vector3 m_JumpDir = new Vector3(0,1,0);
	/// <summary>
	/// 是否變化大小
	/// </summary>
	public bool m_IsScale = false;
	/// <summary>
	/// 縮放大小
	/// </summary>
	public float m_Scalefactor = 1.0f;
	/// <summary>
	/// 變化時間
	/// </summary>
	public float m_BlendingTime = 0.5f;
	/// <summary>
	/// 延遲時間
	/// </summary>
	public float m_DelayTime = 0.0f;
	
	/// <summary>
	/// 跳動次數
	/// </summary>
	public int m_LoopCount = -1;
	/// <summary>
	/// 修正位置
	/// </summary>
	public bool m_IsOffset = true;
	/// <summary>
	/// 一開始執行
	/// </summary>
	public bool m_IsRunOnAwake = true;
	/// <summary>
	/// 初始位置
	/// </summary>
	protected Vector3 m_OriginalPosition;
	/// <summary>
	/// 初始大小
	/// </summary>
	protected Vector3 m_OriginalScale;
	
	// Use this for initialization
	void Awake () 
	{
		// Captured before any jump so JumpStop can return here.
		m_OriginalPosition = transform.localPosition;
		m_OriginalScale = transform.localScale;
		
		if (m_IsRunOnAwake)
		{
			JumpStart(null);
		}
	}
	private void OnDestroy()
	{
		HOTween.Kill(transform);
	}

	/// <summary>
	/// 跳動開始
	/// </summary>
	public void JumpStart()
	{
		JumpStart(null);
	}
	/// <summary>
	/// 跳動開始
	/// </summary>
	/// <param name="iCompleteCB">結束呼叫.</param>
	public void JumpStart(TweenDelegate.TweenCallback iCompleteCB)
	{
		// This also kills the return tweens started by JumpStop.
		HOTween.Kill(transform);
		
		TweenParms iParms = new TweenParms();
		iParms.AutoKill(true);
		if(m_IsOffset)
		{
			// The target is relative to the current position, so restarting mid-jump moves the
			// resting point.
			iParms.Prop("localPosition", m_JumpDir + transform.localPosition);
		}
		if(m_IsScale)
		{
			iParms.Prop("localScale", transform.localScale * m_Scalefactor);
		}
		
		// Zero or less loops forever, and then iCompleteCB never runs.
		if(m_LoopCount <= 0)
		{
			iParms.Loops(-1, LoopType.Yoyo);
		}
		else
		{
			// A yoyo counts each leg as a loop, so 3 jumps need 6 loops and end back at the start.
			iParms.Loops(m_LoopCount * 2, LoopType.Yoyo);
		}
		
		if(iCompleteCB != null)
		{
			iParms.OnComplete(iCompleteCB);
		}
		
		iParms.Delay(m_DelayTime);
		iParms.Ease(EaseType.EaseOutSine);
		
		HOTween.To(transform,m_BlendingTime,iParms);
	}
	
	/// <summary>
	/// 跳動停止
	/// </summary>
	public void JumpStop()
	{
		HOTween.Kill(transform);
		
		// Eases back to the Awake position and scale instead of snapping.
		transform.LocalPositionTo(m_OriginalPosition, m_BlendingTime, EaseType.EaseOutSine, 0.0f, 1, true, null, null, false, false);
		transform.LocalScaleTo(m_OriginalScale, m_BlendingTime, EaseType.EaseOutSine, 0.0f, 1, true, null, null, false, false);
		
	}
}
