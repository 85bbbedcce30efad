/*
 * Groups members by RoleData.Race into ten buckets for the race values 1 to 10 and orders each
 * non-empty bucket with TSequenceAndFilter.NumberSort. It appends the buckets in ascending race
 * value to a new list, which is published as s_SequenceMemberList. A member whose Race is outside
 * 1 to 10 matches no branch and is dropped, so the output can be shorter than the input. The
 * callback runs whether or not any sorting happened.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 種族分類 (排序)
/// </summary>
public class TRaceSequence : TSequenceStrategy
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
			List<TPlayerData.TMember> sequenceList04 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList05 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList06 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList07 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList08 = new List<TPlayerData.TMember>();
		    List<TPlayerData.TMember> sequenceList09 = new List<TPlayerData.TMember>();
			List<TPlayerData.TMember> sequenceList10 = new List<TPlayerData.TMember>();
			
			// Each member goes into at most one bucket, because the checks form an else-if chain
			// on a single Race value. Within a bucket, members keep input order until NumberSort
			// reorders them.
			for (int i = 0; i < iMemberList.Count; i++)
			{
				if (iMemberList[i].RoleData.Race == 1)sequenceList01.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Race == 2)sequenceList02.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Race == 3)sequenceList03.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Race == 4)sequenceList04.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Race == 5)sequenceList05.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Race == 6)sequenceList06.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Race == 7)sequenceList07.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Race == 8)sequenceList08.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Race == 9)sequenceList09.Add(iMemberList[i]);
				else if (iMemberList[i].RoleData.Race == 10)sequenceList10.Add(iMemberList[i]);
			}
			// Concatenation order is race 1 through 10. For example, races 7, 2, 7 produce the
			// race-2 member followed by the two race-7 members. Adding a race value needs a new
			// list, a new branch above, and a new block here in the right position.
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
			if (sequenceList08.Count != 0) 
			{
				sequenceList08 = TSequenceAndFilter.NumberSort(sequenceList08);
				for (int i = 0; i < sequenceList08.Count; i++) sequenceMemberList.Add(sequenceList08[i]);
			}
			if (sequenceList09.Count != 0) 
			{
				sequenceList09 = TSequenceAndFilter.NumberSort(sequenceList09);
				for (int i = 0; i < sequenceList09.Count; i++) sequenceMemberList.Add(sequenceList09[i]);
			}
			if (sequenceList10.Count != 0) 
			{
				sequenceList10 = TSequenceAndFilter.NumberSort(sequenceList10);
				for (int i = 0; i < sequenceList10.Count; i++) sequenceMemberList.Add(sequenceList10[i]);
			}
			// The published list is a new list, and iMemberList itself is not reordered.
			TSequenceAndFilter.s_SequenceMemberList = sequenceMemberList;		
		}
		
		if(iCallback != null) iCallback();
	}
	#endregion
}
