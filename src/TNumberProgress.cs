using UnityEngine;
using Holoville.HOTween;
/// <summary>
/// 數值進度
/// </summary>
public class TNumberProgress : MonoBehaviour 
{
	/// <summary>
	/// 數值顏色
	/// </summary>
	public Color m_Color = Color.white;
	/// <summary>
	/// 淡入淡出時間
	/// </summary>
	public float m_BlendingTime = 0.15f; 
	public float m_ScaleFactor = 1.0f;
	/// <summary>
	/// 數值增加速度
	/// </summary>
	public float m_Speed = 1.0f;
	
	
	/// <summary>
	/// 數值UI目標
	/// </summary>
	protected UILabel m_Lable;
	/// <summary>
	/// 範圍數值
	/// </summary>
	protected float m_TargetNumber;
	/// <summary>
	/// 增減數值
	/// </summary>
	protected float m_Number;
	/// <summary>
	/// 原始顏色
	/// </summary>
	protected Color m_OriginalColor;
	/// <summary>
	/// 比例控制量
	/// </summary>
	protected Tweener m_ScaleTweener;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		m_Lable = GetComponent<UILabel> ();
		if (m_Lable == null)
		{
			return;
		}
		
		m_OriginalColor = m_Lable.color;
		// Built once and paused. Update restarts it each time the count reaches its target, and
		// ScaleFinish then restores the color.
		m_ScaleTweener = transform.LocalScaleTo (Vector3.one * m_ScaleFactor, m_BlendingTime, EaseType.EaseOutSine, 0, 2, false, ScaleFinish, null, false, false);
		if (m_ScaleTweener != null)
		{
			m_ScaleTweener.Pause();
		}
	}
	private void OnDestroy()
	{
		if (m_ScaleTweener != null)
		{
			m_ScaleTweener.Kill();
		}
		m_ScaleTweener = null;
		m_Lable = null;
	}
	// Update is called once per frame
	void Update () 
	{
		if (m_Lable == null)
		{
			return;
		}
		
		if (m_Number == m_TargetNumber)
		{
			return;
		}
		
		// Each frame closes deltaTime * m_Speed of the remaining gap. At speed 1 and 60 fps that
		// is about 1/60, so it never lands exactly.
		m_Number = Mathf.Lerp (m_Number, m_TargetNumber, Time.deltaTime * m_Speed);
		
		// Snaps once within 1 of the target. A decrease makes the difference negative, so it jumps
		// straight to the target.
		if ((m_TargetNumber - m_Number) <= 1)
		{
			m_Number = m_TargetNumber;
			m_Lable.color = m_Color;
			if (m_ScaleTweener != null)
			{
				m_ScaleTweener.Restart();
			}
		}
		
		// Shows only the truncated integer part.
		m_Lable.text = ((int)m_Number).ToString ();
	}
	
	/// <summary>
	/// 初始大小
	/// </summary>
	/// <param name="iNumber">I number.</param>
	public void Initial(int iNumber)
	{
		if (m_Lable == null)
		{
			return;
		}
		
		// Sets both values, so no counting animation plays.
		m_Number = iNumber; 
		m_TargetNumber = m_Number;
		m_Lable.text = ((int)m_Number).ToString ();
	}
	
	/// <summary>
	/// 增加 
	/// </summary>
	/// <param name="iNumber">I number.</param>
	public void Add(int iNumber)
	{
		// Accumulates, so calls made before the counter catches up extend the same run.
		m_TargetNumber += iNumber;
	}
	/// <summary>
	/// 比例結束
	/// </summary>
	protected void ScaleFinish()
	{
		m_Lable.color = m_OriginalColor;
	}
}
