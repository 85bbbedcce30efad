/*
 * Acts as a leaf with no children: Add and RemoveAll do nothing, and Simulate only computes this
 * node's own damage. OutputData logs one line of victims and damage, or a notice when no attacker
 * is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class TDuelLeaf : TDuelComponent {

	public TDuelLeaf()
	{
		m_VictimRecords=new List<TVictimRecord>();
	}

	public override void Add (TDuelComponent iChild)
	{

	}

	public override void RemoveAll ()
	{

	}

	public override void OutputData ()
	{
		if(m_Attacker==null)
		{
			TDebug.Log("no attacker set");
			return;
		}
		string str=m_Attacker.e_Member.ToString();
		str+=" Rune "+m_RuneIndex;
		for(int index=0;index<m_VictimRecords.Count;index++)
		{
			str+="[Victim:"+m_VictimRecords[index].m_Victim.EnemyData.MonsterID+"]"+ 
				"[Dmg:"+m_VictimRecords[index].m_DamageMade+"]";
		}
		TDebug.Log(str);
	}

	public override void Simulate ()
	{
		CalculateDamage();
	}
}
