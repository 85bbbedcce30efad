/*
 * Groups members by RoleData.Property1 into buckets for the values 1 to 5 and orders each bucket
 * with TSequenceAndFilter.NumberSort. It then concatenates the buckets in value order into a new
 * list published as s_SequenceMemberList. Members whose Property1 is outside 1 to 5 are left out
 * of the result, and the callback runs in every case.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 屬性分類 (排序)
/// </summary>
public class TPropertySequence : TSequenceStrategy
{	
	#region 實作父類別方法
	void TSequenceStrategy.Sort(List<TPlayerData.TMember> iMemberList, System.Action iCallback)
	{
		List<TPlayerData.TMember> sequenceMemberList = new List<TPlayerData.TMember>();
		List<TPlayerData.TMember> sequenceList01 = new List<TPlayerData.TMember>();
		List<TPlayerData.TMember> sequenceList02 = new List<TPlayerData.TMember>();
		List<TPlayerData.TMember> sequenceList03 = new List<TPlayerData.TMember>();
		List<TPlayerData.TMember> sequenceList04 = new List<TPlayerData.TMember>();
		List<TPlayerData.TMember> sequenceList05 = new List<TPlayerData.TMember>();
	
		//当为空或者Count小于1则排除
		if (iMemberList != null && iMemberList.Count > 0)
		{
			for (int i = 0; i < iMemberList.Count; i++)
			{
				if (iMemberList[i].RoleData.Property1 == 1) sequenceList01.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Property1 == 2) sequenceList02.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Property1 == 3) sequenceList03.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Property1 == 4) sequenceList04.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Property1 == 5) sequenceList05.Add(iMemberList[i]);
			}
			// Bucket order fixes the output order. For example, Property1 values 3, 1, 3 give the
			// value-1 member first, then both value-3 members in NumberSort order. Empty buckets
			// are skipped.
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
			if (sequenceList04.Count != 0) 
			{
				sequenceList04 = TSequenceAndFilter.NumberSort(sequenceList04);
				for (int i = 0; i < sequenceList04.Count; i++) sequenceMemberList.Add(sequenceList04[i]);
			}
			if (sequenceList05.Count != 0) 
			{
				sequenceList05 = TSequenceAndFilter.NumberSort(sequenceList05);
				for (int i = 0; i < sequenceList05.Count; i++) sequenceMemberList.Add(sequenceList05[i]);
			}
			TSequenceAndFilter.s_SequenceMemberList = sequenceMemberList;	
		}
		
		if (iCallback != null) iCallback();
	}
	#endregion
}
