/*
 * Serves as the inner node that owns child duel components. Simulate computes its own damage
 * before recursing into the children. OutputData logs this node and then each child in insertion
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class TDuelComposite : TDuelComponent {

	public List<TDuelComponent> m_ChildrenList;

	#region Constructor
	public TDuelComposite()
	{
		m_VictimRecords=new List<TVictimRecord>();
		m_ChildrenList=new List<TDuelComponent>();
	}
	#endregion

	public override void Add(TDuelComponent iChild)
	{
		m_ChildrenList.Add(iChild);
	}

	public override void RemoveAll()
	{
		m_VictimRecords.Clear();
		// Each child is torn down before its slot is nulled, so the whole subtree is emptied.
		for(int index=0;index<m_ChildrenList.Count;index++)
		{
			m_ChildrenList[index].RemoveAll();
			m_ChildrenList[index]=null;
		}
		m_ChildrenList.Clear();
	}

	public override void OutputData()
	{
		if(m_Attacker!=null)
		{
			string str=m_Attacker.e_Member.ToString();
			str+=" Rune "+m_RuneIndex;
			for(int index=0;index<m_VictimRecords.Count;index++)
			{
				str+="[Victim:"+m_VictimRecords[index].m_Victim.EnemyData.MonsterID+"]"+ 
					"[Dmg:"+m_VictimRecords[index].m_DamageMade+"]";
			}
			TDebug.Log(str);
		}
		for(int index=0;index<m_ChildrenList.Count;index++)
		{
			m_ChildrenList[index].OutputData();
		}
	}

	public override void Simulate()
	{
		CalculateDamage();
		for(int index=0;index<m_ChildrenList.Count;index++)
		{
			m_ChildrenList[index].Simulate();
		}
	}
}
