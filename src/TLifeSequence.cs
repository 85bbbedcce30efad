/*
 * Sorts the given list in place by m_HP from highest to lowest, breaking ties by lower
 * RoleData.Number first. It then publishes that same list object as s_SequenceMemberList, or null
 * if null was passed.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 生命分類 (排序)
/// </summary>
public class TLifeSequence : TSequenceStrategy
{
	#region 實作父類別方法
	void TSequenceStrategy.Sort(List<TPlayerData.TMember> iMemberList, System.Action iCallback)
	{
		List<TPlayerData.TMember> memberList = iMemberList;
		
		//当为空或者Count小于1则排除
		if (memberList != null && memberList.Count > 0)
		{
			for (int i = 0; i < memberList.Count; i++)
			{
				// Slot i keeps the best member seen so far. For example, HP 100(#5), 200(#3),
				// 200(#1) ends as 200#1, 200#3, 100#5.
				for (int j = (memberList.Count - 1); j > i; j--)
				{
					if (memberList[j].m_HP > memberList[i].m_HP)
					{
                        TPlayerData.TMember member = memberList[i];
						memberList[i] = memberList[j];
						memberList[j] = member;
					}
					if (memberList[j].m_HP == memberList[i].m_HP)
					{
						if (memberList[i].RoleData.Number > memberList[j].RoleData.Number)
						{
                            TPlayerData.TMember member = memberList[i];
							memberList[i] = memberList[j];
							memberList[j] = member;
						}
					}
				}
			}
		}
		TSequenceAndFilter.s_SequenceMemberList = memberList;
		
		if(iCallback != null) iCallback();
	}
	#endregion
}
