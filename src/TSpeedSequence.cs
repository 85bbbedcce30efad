/*
 * Groups members by RoleData.ActionRound into three buckets for the values 3, 6 and 9, and orders
 * each bucket with TSequenceAndFilter.NumberSort. It concatenates them in that order into a new
 * list published as s_SequenceMemberList. Any other ActionRound value is dropped from the result.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 速度分類 (排序)
/// </summary>
public class TSpeedSequence : TSequenceStrategy
{
	#region 實作父類別方法
	void TSequenceStrategy.Sort(List<TPlayerData.TMember> iMemberList, System.Action iCallback)
	{
		//当为空或者Count小于1则排除
		if (iMemberList != null && iMemberList.Count > 0)
		{
			List<TPlayerData.TMember> sequenceMemberList = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList01 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList02 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList03 = new List<TPlayerData.TMember>();
			
			for (int i = 0; i < iMemberList.Count; i++)
			{
				if (iMemberList[i].RoleData.ActionRound == 3) sequenceList01.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.ActionRound == 6) sequenceList02.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.ActionRound == 9) sequenceList03.Add(iMemberList[i]);
			}
			// Example: ActionRound values 9, 3, 6 yield the 3 member, then the 6 member, then the
			// 9 member.
			if (sequenceList01.Count != 0) 
			{
				sequenceList01 = TSequenceAndFilter.NumberSort(sequenceList01);
				for (int i = 0; i < sequenceList01.Count; i++) sequenceMemberList.Add(sequenceList01[i]);
			}
			if (sequenceList02.Count != 0) 
			{
				sequenceList02 = TSequenceAndFilter.NumberSort(sequenceList02);
				for (int i = 0; i < sequenceList02.Count; i++) sequenceMemberList.Add(sequenceList02[i]);
			}
			if (sequenceList03.Count != 0) 
			{
				sequenceList03 = TSequenceAndFilter.NumberSort(sequenceList03);
				for (int i = 0; i < sequenceList03.Count; i++) sequenceMemberList.Add(sequenceList03[i]);
			}
			TSequenceAndFilter.s_SequenceMemberList = sequenceMemberList;
		}
		
		if(iCallback != null) iCallback();
	}
	#endregion
}
