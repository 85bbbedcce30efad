/*
 * Sorts the given list in place by m_BaseAtk from highest to lowest, with lower RoleData.Number
 * first on ties. It then publishes that same list object, or null if null was passed, as
 * s_SequenceMemberList.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 攻击力分類 (排序)
/// </summary>
public class TPowerSequence : TSequenceStrategy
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
				// Slot i keeps the best member seen so far. For example, Atk 50#2, 80#4, 50#1 ends
				// as 80#4, 50#1, 50#2.
				for (int j = (memberList.Count - 1); j > i; j--)
				{
					if (memberList[j].m_BaseAtk > memberList[i].m_BaseAtk)
					{
                        TPlayerData.TMember member = memberList[i];
						memberList[i] = memberList[j];
						memberList[j] = member;
					}
					if (memberList[j].m_BaseAtk == memberList[i].m_BaseAtk)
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
