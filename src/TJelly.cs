/*
 * Gives a UI object a jelly wobble by tweening the TempScale property and copying it every frame
 * onto the transform, or onto each direct child in group mode. JellyStart loops the wobble forever
 * and JellyStop eases back to the scale read in Start; in button mode Update calls them as the
 * child UIButton is enabled or disabled.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// UI果凍效果
/// </summary>
public class TJelly : MonoBehaviour 
{
	/// <summary>
	/// 控制程序
	/// </summary>
	public enum CONTROL_TYPE
	{
		BUTTON_TYPE = 0,
		MANUAL_TYPE,
		AUTO_TYPE,
		GROUP_TYPE,
		MAX
	}

	/// <summary>
	/// 控制方式
	/// </summary>
	public CONTROL_TYPE e_ControlType;	

	/// <summary>
	/// 可變型比率
	/// </summary>
	public Vector3 m_SoftMeter = new Vector3(1.02f,1.02f,1);
	/// <summary>
	/// 自動執行無UIButton時
	/// </summary>
	public bool m_IsAuto;
	/// <summary>
	/// 變化時間
	/// </summary>
	public float m_BlendingTime = 0.45f;

	/// <summary>
	/// 初始縮放
	/// </summary>
	protected Vector3 m_InitialScale;
	/// <summary>
	/// 目標按鈕
	/// </summary>
	protected UIButton m_Button;
	/// <summary>
	/// 目前狀態
	/// </summary>
	protected bool m_IsJelly;
	/// <summary>
	/// 目標Transform
	/// </summary>
	protected Transform m_Transform;
	/// <summary>
	/// 暫存Scale
	/// </summary>
	protected Vector3 m_TempScale = Vector3.one;
	
	/// <summary>
	/// HOTween animates this property by name, so renaming it breaks the tweens.
	/// </summary>
	public Vector3 TempScale
	{
		get
		{
			return m_TempScale;
		}
		set
		{
			m_TempScale = value;
		}
	}

	// Use this for initialization
	void Start () 
	{
		m_Transform = base.transform;
		m_Button = m_Transform.GetComponentInChildren<UIButton> ();
		m_InitialScale = m_Transform.localScale;

		if (m_IsAuto)
		{
			JellyStart();
		}
	}
	private void OnDestroy()
	{
		HOTween.Kill(this);
		m_Button = null;
	}
	// Update is called once per frame
	void Update ()
	{
		switch (e_ControlType)
		{
			case CONTROL_TYPE.BUTTON_TYPE:
			if (m_Button == null)
			{
				return;
			}

			// m_IsJelly keeps either call from repeating every frame while the button state holds.
			if (m_Button.isEnabled == true && m_IsJelly == false)
			{
				JellyStart();
			}
			else if (m_Button.isEnabled == false && m_IsJelly == true)
			{
				JellyStop();
			}
		
			// Until a tween writes TempScale it holds (1,1,1), which Update still applies here.
			m_Transform.localScale = m_TempScale;

			break;
			case CONTROL_TYPE.MANUAL_TYPE:
			m_Transform.localScale = m_TempScale;
			break;
			case CONTROL_TYPE.AUTO_TYPE:
			m_Transform.localScale = m_TempScale;
			break;
			case CONTROL_TYPE.GROUP_TYPE:
			foreach(Transform iTransform in m_Transform)
			{
				iTransform.localScale = m_TempScale;
			}
			break;
		}


	}

	/// <summary>
	/// 果凍開始
	/// </summary>
	public void JellyStart()
	{
		// Kills tweens on this component first so an earlier tween does not also drive TempScale.
		HOTween.Kill(this);

		Vector3 iLargeScale = new Vector3(m_InitialScale.x * m_SoftMeter.x,m_InitialScale.y * m_SoftMeter.y,1.0f);                                 
		TweenParms iParms = new TweenParms();
		iParms.AutoKill(true);
		
		iParms.Ease(EaseType.EaseOutQuad);
		iParms.Loops(-1,LoopType.YoyoInverse);
		
		// Axes swap: with scale 1 and m_SoftMeter 1.02, TempScale runs from (1, 1.02, 1) to (1.02,
		// 1, 1) and back, so one axis stretches as the other shrinks.
		TempScale = new Vector3(m_InitialScale.x,iLargeScale.y,1.0f);
		iParms.Prop("TempScale", new Vector3(iLargeScale.x,m_InitialScale.y,1.0f));
		
		HOTween.To(this,m_BlendingTime,iParms);                 
		
		m_IsJelly = true;
	}
	
	/// <summary>
	/// 果凍結束
	/// </summary>
	public void JellyStop()
	{
		HOTween.Kill(this);

		TweenParms iParms = new TweenParms();
		iParms.AutoKill(true);

		iParms.Ease(EaseType.EaseOutBounce);

		iParms.Prop("TempScale", m_InitialScale);
		
		HOTween.To(this,m_BlendingTime,iParms);
		 
		m_IsJelly = false;
	}
}
