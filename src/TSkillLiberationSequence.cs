/*
 * Builds a new list of the members whose m_Level has reached RoleData.SkillOnLV1 and orders it by
 * ascending m_SerialNumber. It then publishes the list as s_SequenceMemberList before invoking the
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 技能解放學習分類GST-3532
/// </summary>
public class TSkillLiberationSequence : TSequenceStrategy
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
				if (memberList[i].m_Level >= memberList[i].RoleData.SkillOnLV1) sequenceList.Add(memberList[i]);
			}
			if (sequenceList.Count != 0)
			{
				for (int i = 0; i < sequenceList.Count; i++)
				{
					// Exchange sort: each pass pulls the smallest remaining m_SerialNumber into
					// slot i. A null or empty input still publishes an empty list.
					for (int j = (sequenceList.Count - 1); j > i; j--)
					{
							if (sequenceList[j].m_SerialNumber < sequenceList[i].m_SerialNumber)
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
