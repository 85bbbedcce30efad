/*
 * Groups members by RoleData.Rune1 into seven buckets for the exact values 2, 4, 8, 16, 32, 64 and
 * 128, and orders each bucket with TSequenceAndFilter.NumberSort. It concatenates the buckets in
 * ascending value into a new list published as s_SequenceMemberList. Matching is by equality, so a
 * Rune1 holding any other number, including a sum of two of these single-bit values, falls into no
 * bucket and is dropped. The callback always runs.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 符号分类 (排序)
/// </summary>
public class TSymbolSequence : TSequenceStrategy
{
	#region 實作父類別方法	
	void TSequenceStrategy.Sort(List<TPlayerData.TMember> iMemberList, System.Action iCallback)
	{
		// Null or empty input skips grouping and leaves s_SequenceMemberList holding its previous
		// list.
		if (iMemberList != null && iMemberList.Count > 0)
		{
			List<TPlayerData.TMember> sequenceMemberList = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList01 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList02 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList03 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList04 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList05 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList06 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList07 = new List<TPlayerData.TMember>();
			
			// The else-if chain puts each member in at most one bucket. Bucket 01 holds Rune1 2
			// and bucket 07 holds 128, with the bucket names counting up as the value doubles.
			for (int i = 0; i < iMemberList.Count; i++)
			{
				if (iMemberList[i].RoleData.Rune1 == 2) sequenceList01.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Rune1 == 4) sequenceList02.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Rune1 == 8) sequenceList03.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Rune1 == 16) sequenceList04.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Rune1 == 32) sequenceList05.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Rune1 == 64) sequenceList06.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Rune1 == 128) sequenceList07.Add(iMemberList[i]);
			}
			// Example: Rune1 values 64, 2, 64 give the value-2 member first, then both value-64
			// members in NumberSort order. Empty buckets add nothing.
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
			if (sequenceList06.Count != 0) 
			{
				sequenceList06 = TSequenceAndFilter.NumberSort(sequenceList06);
				for (int i = 0; i < sequenceList06.Count; i++) sequenceMemberList.Add(sequenceList06[i]);
			}
			if (sequenceList07.Count != 0) 
			{
				sequenceList07 = TSequenceAndFilter.NumberSort(sequenceList07);
				for (int i = 0; i < sequenceList07.Count; i++) sequenceMemberList.Add(sequenceList07[i]);
			}
			TSequenceAndFilter.s_SequenceMemberList = sequenceMemberList;
		}
		
		if(iCallback != null) iCallback();
	}
	#endregion
}
