/*
 * Forms the base of a composite tree that models one attack and its follow-ups. Each node holds an
 * attacker, a rune index, attack parameters and per-victim records. CalculateDamage fills each
 * record's m_DamageMade, and subclasses define how children are added, cleared, logged and
 * simulated.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class TDuelComponent : ScriptableObject {
	public TBattleMember m_Attacker;
	public int m_RuneIndex;
	public List<TVictimRecord> m_VictimRecords;
	public enum ATTACK_TYPE
	{
		NORMAL_ATTACK,
		SKILL_ATTACK
	}
	public ATTACK_TYPE m_AttackType;
	public int m_AttackPower;
	public TGlobalEnum.ATTRIBUTE_TYPE m_AttackAttribute;
	public bool m_IsIgnoreDef;
	public TDuelComponent m_Parent;

	protected int m_AtkDamage;

	public abstract void Add(TDuelComponent iChild);
	public abstract void RemoveAll();
	public abstract void OutputData();
	public abstract void Simulate();
	protected void CalculateDamage()
	{
		if(m_Attacker==null)
		{
			return;
		}
		// For a normal attack, the attribute-adjusted power minus DEF goes through the victim's
		// BeDamageProperty, is scaled by ratio/s_ThousandBase with integer division, and is
		// floored at 1. Example: a result of 500 against DEF 100 gives 400 before scaling.
		if(m_AttackType==TDuelComponent.ATTACK_TYPE.NORMAL_ATTACK)
		{
			m_AttackPower=m_Attacker.AttackPower;
			m_AttackAttribute=(TGlobalEnum.ATTRIBUTE_TYPE)m_Attacker.MainAttribute;
			for(int index=0;index<m_VictimRecords.Count;index++)
			{
				int damageResult=TFormula.AttackPower(m_AttackAttribute,(TGlobalEnum.ATTRIBUTE_TYPE)m_VictimRecords[index].m_Victim.EnemyData.Property,
				                                      m_AttackPower);
				int damage=damageResult-m_VictimRecords[index].m_Victim.DEF;
				m_VictimRecords[index].m_Victim.BattleRoleData.BeDamageProperty.SetValue(damage);
				damage=m_VictimRecords[index].m_Victim.BattleRoleData.BeDamageProperty.GetValue();
				m_VictimRecords[index].m_DamageMade=damage;
				int addDamageRatio=TBattle.Instance.GetAttributeExtraDamageRatio(m_VictimRecords[index].m_Victim.EnemyData.Property);
				m_VictimRecords[index].m_DamageMade=m_VictimRecords[index].m_DamageMade*addDamageRatio/TGlobal.s_ThousandBase;
				m_VictimRecords[index].m_DamageMade=Mathf.Max(1,m_VictimRecords[index].m_DamageMade);
			}
		}else
		{
			// A skill attack uses the preset m_AttackPower as its damage and fills only the first
			// record, so at least one victim record must exist.
			m_AtkDamage=-1;
			m_VictimRecords[0].m_DamageMade=m_AttackPower;
		}
	}

}
