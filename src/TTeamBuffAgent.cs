using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Team buff agent.
/// 負責顯示buff的旗幟
/// </summary>
public class TTeamBuffAgent : MonoBehaviour
{
	#region singleton
	/// <summary>
	/// Set by the first Awake only; duplicates destroy themselves.
	/// </summary>
	protected static TTeamBuffAgent s_Instance;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static TTeamBuffAgent Instance
	{
		get
		{
			return s_Instance;
		}
	}
	#endregion

	/// <summary>
	/// The m buff template.
	/// </summary>
	public GameObject m_BuffTemplate;
	
	private void Awake()
	{
		if (s_Instance == null)
		{
			s_Instance = this;
		}
		else 
		{
			Destroy(this);
		}
	}

	private void OnDestroy()
	{
		m_BuffList.Clear();
		// OnDestroy sets the list to null, so any later call that reaches it will throw.
		m_BuffList = null;
	}

	protected List<TBuffController> m_BuffList = new List<TBuffController>();//目前有的buff列表

	/// <summary>
	/// 顯示buff啦
	/// </summary>
	/// <param name="iType">Type of buff.</param>
	/// <param name="iRoundLeft">Rounds left.</param>
	/// <param name="iDataFrame">data frame</param>
	public void ShowBuff(TGlobalEnum.BUFF_TYPE iType, int iRoundLeft, int iDataFrame)
	{
		// Expiry does not remove the flag here. It sets the rounds to 0 on every matching flag,
		// and UpdateBuff destroys them later.
		if (iRoundLeft == 0)
		{//過期的話，直接到IDLE然後執行換成下一個狀態的程序，不過預設是IDLE，所以要注意這部分
			for (int i = 0; i < m_BuffList.Count; i++)
			{
				if (m_BuffList[i].BuffType == iType)
				{
					m_BuffList[i].SetBuff(iType, 0, iDataFrame);
				}
			}
			return;
		}

		if (m_BuffList.Count == 0)
		{
			NewBuff(iType, iRoundLeft, iDataFrame);
			return;
		}
		else
		{
			bool Found = false;
			// Each buff type normally has a single flag; the first match is updated in place.
			for (int i = 0; i < m_BuffList.Count; i++)
			{
				if (m_BuffList[i].BuffType == iType)
				{
					m_BuffList[i].SetBuff(iType, iRoundLeft, iDataFrame);
					Found = true;
					break;
				}
			}
			if (!Found)
			{
				NewBuff(iType, iRoundLeft, iDataFrame);
				return;
			}
		}
	}

	/// <summary>
	/// Updates the buff.
	/// </summary>
	public void UpdateBuff()
	{
		//順便刪除掉過期的
		for (int i = 0; i < m_BuffList.Count; i++)
		{
			// Removing an element shifts the list, so i is stepped back and the positions are
			// recalculated after each removal.
			if (m_BuffList[i].RoundLeft == 0)
			{//0表示過期
				TBuffController l_Buff = m_BuffList[i];
				Destroy(l_Buff.gameObject);//過期銷毀
				m_BuffList.RemoveAt(i);//從list中移除
				RefreshBuffPosition();//更新所有buff的位置
				i--;
			}
		}
	}

	/// <summary>
	/// Gets the buff list.
	/// </summary>
	/// <returns>The buff list.</returns>
	public List<TBuffController> GetBuffList()
	{
		// Returns the live list itself; callers can change the agent's state through it.
		return m_BuffList;
	}

	#region Protected 
	/// <summary>
	/// New Buff
	/// </summary>
	/// <param name="iType"></param>
	/// <param name="iRoundLeft"></param>
	/// <param name="iDataFrame"></param>
	protected void NewBuff(TGlobalEnum.BUFF_TYPE iType, int iRoundLeft, int iDataFrame)
	{
		// The spawn position does not matter, because the local position is set once the flag is
		// parented.
		GameObject l_Buff = Instantiate(m_BuffTemplate, Vector3.one, Quaternion.identity) as GameObject;
		l_Buff.transform.parent = this.transform;
		l_Buff.transform.localPosition = CalculatePos(m_BuffList.Count);
		l_Buff.transform.localScale = Vector3.one;
		TBuffController l_BuffController = l_Buff.GetComponent<TBuffController>();
		l_BuffController.SetBuff(iType, iRoundLeft, iDataFrame);
		m_BuffList.Add(l_BuffController);
		l_Buff.SetActive(true);
	}

	private const int X_OFFSET = 100;
	private const int Y_OFFSET = 45;
	private const int BUFF_PER_ROW = 2;//每個row兩個buff

	/// <summary>
	/// Refreshs the buff position.
	/// </summary>
	protected void RefreshBuffPosition()
	{
		for (int i = 0; i < m_BuffList.Count; i++)
		{
			Vector3 l_Pos = CalculatePos(i);
			m_BuffList[i].transform.localPosition = l_Pos;
		}
	}

	/// <summary>
	/// Calculates the position.
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="iIndex">Index.</param>
	protected Vector3 CalculatePos(int iIndex)
	{
		Vector3 l_Pos = Vector3.zero;
		// Two flags per row. Example: index 3 gives row 1, column 1, so the position is (100, 45).
		int X_Index = iIndex / BUFF_PER_ROW;
		int Y_Index = iIndex - X_Index * BUFF_PER_ROW;
		l_Pos.x = Y_Index * X_OFFSET;
		l_Pos.y = X_Index * Y_OFFSET;
		return l_Pos;
	}
	#endregion
}
