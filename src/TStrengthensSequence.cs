/*
 * Builds a new list of the members still below their RoleData.MaxLV and orders it by ascending
 * RoleData.Number. It publishes the list as s_SequenceMemberList before invoking the callback.
 * Members at or above MaxLV are left out.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 强化分类 (排序)
/// </summary>
public class TStrengthensSequence : TSequenceStrategy
{
	#region 實作父類別方法
	void TSequenceStrategy.Sort(List<TPlayerData.TMember> iMemberList, System.Action iCallback)
	{
		List<TPlayerData.TMember> memberList = iMemberList;
		List<TPlayerData.TMember> sequenceList = new List<TPlayerData.TMember>();
		
		//当为空或者Count小于1则排除
		if (memberList != null && memberList.Count > 0)
		{
			for (int i = 0; i < memberList.Count; i++)
			{
				if (memberList[i].m_Level < memberList[i].RoleData.MaxLV) sequenceList.Add(memberList[i]);
			}
			if (sequenceList.Count != 0)
			{
				for (int i = 0; i < sequenceList.Count; i++)
				{
					// Exchange sort: each pass brings the smallest remaining Number to slot i. A
					// null or empty input publishes an empty list.
					for (int j = (sequenceList.Count - 1); j > i; j--)
					{
							if (sequenceList[j].RoleData.Number < sequenceList[i].RoleData.Number)
							{
                                TPlayerData.TMember member = sequenceList[i];
								sequenceList[i] = sequenceList[j];
								sequenceList[j] = member;
							}
					}
				}
			}
		}		
		TSequenceAndFilter.s_SequenceMemberList = sequenceList;
		if(iCallback != null) iCallback();
	}
	#endregion
}
