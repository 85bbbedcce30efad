/*
 * Builds a new list of the members that are ready to evolve, orders it by RoleData.Number, and
 * publishes it as TSequenceAndFilter.s_SequenceMemberList before invoking the callback. A member
 * qualifies only when it has a non-empty EvolutionID1 that is not "0", has reached its MaxLV, and
 * its target has evolution data. Every material role in that data must also be owned by the
 * player. ElementRoleCanEat checks ownership by scanning the player's whole member list, not the
 * list passed in.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 进化排序
/// </summary>
public class TEvolutionSequence : TSequenceStrategy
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
				//已经转职的角色不在排除栏内
				if(string.IsNullOrEmpty(memberList[i].RoleData.EvolutionID1)) continue;					
				if(memberList[i].RoleData.EvolutionID1 == "0") continue;				
				if (memberList[i].m_Level < memberList[i].RoleData.MaxLV) continue;

				bool IsCanEvolution = true;				
				
				TEvolutionDataCenter.TEvolutionData evolutionData = TEvolutionDataCenter.Instance.GetData(memberList[i].RoleData.EvolutionID1);					
				if(evolutionData == null) continue;
				//呼叫进化栏位的材料是否足够
				if (!evolutionData.RoleID1.Equals("0") && !ElementRoleCanEat(evolutionData.RoleID1)) IsCanEvolution = false;				
				if (!evolutionData.RoleID2.Equals("0") && !ElementRoleCanEat(evolutionData.RoleID2)) IsCanEvolution = false;
				if (!evolutionData.RoleID3.Equals("0") && !ElementRoleCanEat(evolutionData.RoleID3)) IsCanEvolution = false;
				if (!evolutionData.RoleID4.Equals("0") && !ElementRoleCanEat(evolutionData.RoleID4)) IsCanEvolution = false;
				if (!evolutionData.RoleID5.Equals("0") && !ElementRoleCanEat(evolutionData.RoleID5)) IsCanEvolution = false;
				if (IsCanEvolution) sequenceList.Add(memberList[i]);	
			}
			if (sequenceList.Count != 0)
			{
				// Exchange sort: each pass moves the smallest remaining Number into slot i, so the
				// order is ascending. Members with equal Numbers may swap relative order.
				for (int i = 0; i < sequenceList.Count; i++)
				{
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
		// This is assigned even when the input is null or empty, so the shared list becomes an
		// empty list rather than keeping its old value.
		TSequenceAndFilter.s_SequenceMemberList = sequenceList;
		if(iCallback != null) iCallback();
	}
	/// <summary>
	/// 棋盘上的角色是否可以拿来吃
	/// </summary>
	/// <param name="iID">角色ID.</param>
	protected bool ElementRoleCanEat(string iID)
	{
		TRoleDataCenter.TRoleData roleData = TRoleDataCenter.Instance.GetData(iID);
		if (roleData == null) return false;
		List<TPlayerData.TMember> eatRole = new List<TPlayerData.TMember>();
		foreach (TPlayerData.TMember member in TPlayer.Instance.PlayerData.m_MemberList)
		{
			if(member.m_RoleID.Equals(iID)) eatRole.Add(member);
		}
		if (eatRole.Count == 0)
		{
            eatRole = null;
			return false;
		}
		eatRole.Clear();
        eatRole = null;
		return true;
	}
	#endregion
}
