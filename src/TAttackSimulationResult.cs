/*
 * Records damage from a simulated attack, grouped by victim, and compares two simulations. AddData
 * adds each hit to its victim's entry. Conclude then fills the kill flags, totals and overkill.
 * Challenge and LockedChallenge read those concluded values, so both results must be concluded
 * before they are compared.
 */
using UnityEngine;
using System.Collections.Generic;

public class TAttackMonsterResult : ScriptableObject
{
	public TEnemyMonster m_Victim;
	public int m_TotalDamage;
	public int m_OverkillDamage;
	public bool m_IsMonsterKilled;
	public List<TBattleMember> m_AttackerList = new List<TBattleMember>();
	
	public void Conclude()
	{
		// Example with 100 HP: 80 damage is not a kill, 100 is a kill with no overkill, and 130 is
		// a kill with 30 overkill.
		if(m_TotalDamage < m_Victim.HP)//not killed
		{
			m_OverkillDamage = 0;
			m_IsMonsterKilled = false;
		}
		else if(m_TotalDamage == m_Victim.HP)//no overkill
		{
			m_OverkillDamage = 0;
			m_IsMonsterKilled = true;
		}
		else//with overkill
		{
			m_OverkillDamage = m_TotalDamage - m_Victim.HP;
			m_IsMonsterKilled = true;
		}
	}
}

public class TAttackSimulationResult : ScriptableObject
{
	public int m_KillCount;
	public int m_TotalDamage;
	public int m_TotalOverkillDamage;
	public List<TAttackMonsterResult> m_AttackResultList = new List<TAttackMonsterResult>();
	
	public void AddData(TEnemyMonster iVictim, TBattleMember iAttacker, int iDamage)
	{
		for(int i = 0; i < m_AttackResultList.Count; i++)
		{
			// Victims are matched by reference, so each victim gets one entry. The attacker is
			// appended on every hit, even when it repeats.
			if(m_AttackResultList[i].m_Victim == iVictim)
			{
				m_AttackResultList[i].m_AttackerList.Add(iAttacker);
				m_AttackResultList[i].m_TotalDamage += iDamage;
				return;
			}
		}
		TAttackMonsterResult newResult = ScriptableObject.CreateInstance<TAttackMonsterResult>();
		newResult.m_Victim = iVictim;
		newResult.m_AttackerList.Add(iAttacker);
		newResult.m_TotalDamage += iDamage;
		newResult.m_OverkillDamage = 0;
		m_AttackResultList.Add(newResult);
	}
	
	public void Conclude()
	{
		// Totals are reset so that running Conclude again after more AddData calls does not count
		// anything twice.
		m_KillCount = 0;
		m_TotalDamage = 0;
		m_TotalOverkillDamage = 0;
		for(int i = 0; i < m_AttackResultList.Count; i ++)
		{
			m_AttackResultList[i].Conclude();
			if(m_AttackResultList[i].m_IsMonsterKilled)
			{
				m_KillCount ++;
			}
			m_TotalDamage += m_AttackResultList[i].m_TotalDamage;
			m_TotalOverkillDamage += m_AttackResultList[i].m_OverkillDamage;
		}
	}
	
	public bool Challenge(TAttackSimulationResult iChallenger)
	{
		int razeOverkill;
		int razeNotkilled;
		AnalyzeDamage(m_AttackResultList, out razeOverkill, out razeNotkilled);
		int razeOverkillFromChallenger;
		int razeNotkilledFromChallenger;
		AnalyzeDamage(iChallenger.m_AttackResultList, out razeOverkillFromChallenger, out razeNotkilledFromChallenger);
		int originalMembers = m_AttackResultList.Count;
		int challengerMembers = iChallenger.m_AttackResultList.Count;
		
		// With no kills, fewer victim entries wins. On a tie, more damage on surviving victims
		// wins. The "members" counts are victim entries, not attackers.
		if(m_KillCount == 0)
		{
			//not kill one by one, member count is the main talk
			if(challengerMembers < originalMembers || (challengerMembers == originalMembers && razeNotkilledFromChallenger > razeNotkilled))
			{
				return true;
			}
			return false;
		}
		//with raze
		if(razeNotkilledFromChallenger - razeOverkillFromChallenger > razeNotkilled - razeOverkill)
		{
		 	// The score is damage to survivors minus wasted overkill. For example, a challenger
		 	// with 50 - 10 = 40 beats this result's 30 - 0 = 30.
		 	return true;
		}
		return false;
	}
	
	public bool LockedChallenge(TAttackSimulationResult iChallenger)
	{
		// Only the first victim entry is read, so neither list may be empty. Fewer attackers wins,
		// and a tie goes to less overkill.
		int overkill = m_AttackResultList[0].m_OverkillDamage;
		int member = m_AttackResultList[0].m_AttackerList.Count;
		
		int overkillFromChallenger = iChallenger.m_AttackResultList[0].m_OverkillDamage;
		int memberFromChallenger = iChallenger.m_AttackResultList[0].m_AttackerList.Count;
		
		if(memberFromChallenger < member || (memberFromChallenger == member && overkillFromChallenger < overkill))
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Killed victims add only their overkill, and survivors add their full damage. This depends on
	/// m_IsMonsterKilled having been set by Conclude.
	/// </summary>
	protected void AnalyzeDamage(List<TAttackMonsterResult> iList, out int oOverkillDamage, out int oNotKilledDamage)
	{
		oOverkillDamage = 0;
		oNotKilledDamage = 0;
		for(int i = 0; i < iList.Count; i ++)
		{
			if(iList[i].m_IsMonsterKilled)
			{
				oOverkillDamage += iList[i].m_OverkillDamage;
			}
			else
			{
				oNotKilledDamage += iList[i].m_TotalDamage;
			}
		}
	}
}
