using Holoville.HOTween;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 數值反應
/// </summary>
public class TNumberChange : MonoBehaviour 
{
	/// <summary>
	/// 增加顏色
	/// </summary>
	public Color m_IncreaseColor = new Color(1,1,0,1);
	/// <summary>
	/// 減少顏色
	/// </summary>
	public Color m_DecreaseColor = new Color(1,0,0,1);
	/// <summary>
	/// 變化時間
	/// </summary>
	public float m_BlendingTime = 0.15f;

	/// <summary>
	/// 目標
	/// </summary>
	protected UILabel m_Lable;
	/// <summary>
	/// 數字
	/// </summary>
	protected int m_Number;
	/// <summary>
	/// 初始大小
	/// </summary>
	protected Vector3 m_OriginalScale;
	/// <summary>
	/// 初始顏色
	/// </summary>
	protected Color m_OriginalColor;
	/// <summary>
	/// 鎖定物件
	/// </summary>
	protected Object m_Lock = new Object();
	/// <summary>
	/// 改變種類列表
	/// </summary>
	protected List<bool> m_ChangeList = new List<bool>();
	/// <summary>
	/// 設定改變列表
	/// </summary>
	/// <param name="isadd">This add.</param>
	/// <param name="isinc">This inc.</param>
	protected void SetChangeList(bool isadd,bool isinc = true)
	{
		lock(m_Lock)
		{
			if (isadd)
			{
				m_ChangeList.Add(isinc);
			}
			else
			{
				// Removes the head entry. Only Finish calls this, after an entry was added.
				m_ChangeList.RemoveAt(0);
			}
		}
	}
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy()
	{
		m_ChangeList.Clear ();
		m_Lock = null;
		m_ChangeList = null;
	}
	// Use this for initialization
	void Start () 
	{
		m_Lable = GetComponent<UILabel> ();
		
		// Seeds m_Number from the starting text so the first frame doesn't animate. Non-numeric
		// text leaves 0.
		if (int.TryParse (m_Lable.text, out m_Number))
		{
			TDebug.Log ("Text Is Int");
		}
		else
		{
			TDebug.Log ("Text Is Not Int");
		}
		
		m_OriginalScale = transform.localScale;
		m_OriginalColor = m_Lable.color;
		
		m_ChangeList.Clear ();
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// Empty text is ignored and the last number is kept.
		if (string.IsNullOrEmpty(m_Lable.text))
		{
			return;
		}
		
		int Number;
		// Text that isn't an int parses as 0, which counts as a change.
		int.TryParse (m_Lable.text, out Number);
		
		if (Number != m_Number)
		{
			// A change is queued only when nothing is playing. Changes during an animation update
			// m_Number without queueing, so the list holds at most one entry.
			if (m_ChangeList.Count == 0)
			{
				SetChangeList(true,Number > m_Number);
				ModifyAnimation(m_ChangeList[0]);
			}
			m_Number = Number;
		}
	}
	/// <summary>
	/// 修改動畫
	/// </summary>
	/// <param name="isadd">This add.</param>
	private void ModifyAnimation(bool isadd)
	{
		// Kills running tweens so the new color and scale tweens don't fight them.
		HOTween.Kill (m_Lable);
		HOTween.Kill (transform);
		
		if(isadd)
		{
			m_Lable.FontColorTo(m_IncreaseColor,m_Lable.effectColor,m_BlendingTime, EaseType.EaseOutQuart,0,1,true,null,null,false,false);
		}
		else
		{
			m_Lable.FontColorTo(m_DecreaseColor,m_Lable.effectColor, m_BlendingTime,EaseType.EaseOutQuart,0,1,true,null,null,false,false);
		}
		// Pops to 1.2 times the original scale, then ToNormal restores color and scale.
		transform.LocalScaleTo ((m_OriginalScale * 1.2f), m_BlendingTime,EaseType.EaseOutQuart,0, 1, true, ToNormal, null, false, false);
	}
	/// <summary>
	/// 回至正常
	/// </summary>
	private void ToNormal()
	{
		m_Lable.FontColorTo(m_OriginalColor, m_Lable.effectColor,m_BlendingTime, EaseType.EaseOutQuart,0,1,true,null,null,false,false);	
		transform.LocalScaleTo (m_OriginalScale, m_BlendingTime,EaseType.EaseOutQuart,0, 1, true, Finish, null, false, false);
	}
	
	/// <summary>
	/// 結束
	/// </summary>
	private void Finish()
	{
		SetChangeList(false);
		
		if (m_ChangeList.Count > 0)
		{
			ModifyAnimation(m_ChangeList[0]);
		}
	}
}
