/*
 * Base component for a battle participant that holds references to its data records, its attack
 * partners and a camera, plus lists of active and passive skills. Passives are dispatched by run
 * type: each passive reports a flag set, and TCoreTools.Has picks the ones that include the
 * requested type. Buff queries and switches are forwarded to m_BattleRoleData and skipped when it
 * is null. The empty virtual methods are hooks that subclasses fill for snapshots, cooldowns, buff
 * display, bindings and attacks.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class TBattleRoleBase : MonoBehaviour
{
	protected TBattleRoleData m_BattleRoleData;
	protected TPlayerData.TMember m_PlayerMember;
	protected TRoleDataCenter.TRoleData m_RoleData;
	protected TGlobalEnum.ATK_MODE e_AtkkMode;
	protected TBattleRoleBase m_WhoAttacker;
	protected TBattleRoleBase m_AtkTarget;
	protected TBattleMonsterDataCenter.TBattleMonsterData m_EnemyData;
	protected Camera m_Camera;
	protected List<TSkillActive> m_ActiveSkillList = new List<TSkillActive>();
	protected List<TPassiveBase> m_PassiveSkillList = new List<TPassiveBase>();

	public TBattleRoleData BattleRoleData
	{
		get { return m_BattleRoleData; }
	}
	public TPlayerData.TMember PlayerMember
	{
		get { return m_PlayerMember; }
	}
	public TRoleDataCenter.TRoleData RoleData
	{
		get { return m_RoleData; }
	}
	public TGlobalEnum.ATK_MODE AtkkMode
	{
		get { return e_AtkkMode; }
	}
	public TBattleRoleBase WhoAttacker
	{
		set { m_WhoAttacker = value; }
		get { return m_WhoAttacker; }
	}
	public TBattleRoleBase AtkTarget
	{
		set { m_AtkTarget = value; }
		get { return m_AtkTarget; }
	}
	public TBattleMonsterDataCenter.TBattleMonsterData EnemyData
	{
		get { return m_EnemyData; }
	}
	public int Combo
	{
		get { return m_BattleRoleData.m_Combo; }
	}

	/// <summary>
	/// Returns the role's position in m_Camera's viewport space, where x and y run from 0 to 1
	/// across the screen and z is the distance from the camera. Without a camera it returns
	/// Vector3.zero, which is also the bottom-left corner, so callers cannot tell the two cases
	/// apart. The three viewport methods share this body until a subclass overrides them.
	/// </summary>
	public virtual Vector3 GetEffectVP()
	{
		if (null == m_Camera) return Vector3.zero;

		return m_Camera.WorldToViewportPoint(transform.position);
	}

	public virtual Vector3 GetRecoverVP()
	{
		if (null == m_Camera) return Vector3.zero;
		
		return m_Camera.WorldToViewportPoint(transform.position);
	}

	public virtual Vector3 GetPositionVP()
	{
		if (null == m_Camera) return Vector3.zero;
		
		return m_Camera.WorldToViewportPoint(transform.position);
	}

	/// <summary>
	/// Returns true at the first active skill whose StateID is any string other than "0". An empty
	/// list gives false.
	/// </summary>
	public bool CheckActiveHasPassive()
	{
		foreach (TSkillActive iSkillActive in m_ActiveSkillList)
		{
			if ("0" != iSkillActive.SkillData.StateID)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Scans in insertion order and returns only the first passive whose run-type flags include
	/// iType, or null if none does. RunPassive below runs every match instead.
	/// </summary>
	public TPassiveBase CheckRunPassive(TGlobalEnum.PASSIVE_RUN_TYPE iType)
	{
		foreach (TPassiveBase iPassive in m_PassiveSkillList)
		{
			if (TCoreTools.Has(iPassive.GetRunType(), iType))
			{
				return iPassive;
			}
		}
		
		return null;
	}
	
	public void RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE iType)
	{
		// A passive's Run must not add to or remove from m_PassiveSkillList, because changing a
		// List during foreach throws InvalidOperationException.
		foreach (TPassiveBase iPassive in m_PassiveSkillList)
		{
			if (TCoreTools.Has(iPassive.GetRunType(), iType))
			{
				iPassive.Run();
			}
		}
	}
	
	public void AddPassive(TPassiveBase iPassive)
	{
		if (null == iPassive) return;
		
		// Null is ignored but duplicates are not checked, so adding the same passive twice makes
		// RunPassive call it twice.
		m_PassiveSkillList.Add(iPassive);
	}
	
	public void RemovePassive(TPassiveBase iPassive)
	{
		if (null == iPassive) return;
		
		if (null != m_BattleRoleData)
		{
			// The passive's buff is taken off the role data before the passive leaves the list.
			// List.Remove drops only the first occurrence.
			m_BattleRoleData.RemoveBuff(iPassive);
		}
		
		m_PassiveSkillList.Remove(iPassive);
	}

	public void PassiveCheck()
	{
		// Completed passives are gathered first and removed afterwards, because removing inside
		// the foreach would throw. Unlike RemovePassive, this path does not call RemoveBuff.
		List<TPassiveBase> iRemovedPassiveList = new List<TPassiveBase>();
		
		foreach (TPassiveBase iPassive in m_PassiveSkillList)
		{
			if (iPassive.CheckComplete())
			{
				iRemovedPassiveList.Add(iPassive);
			}
		}
		
		if (0 == iRemovedPassiveList.Count)
		{
			iRemovedPassiveList = null;
			return;
		}
		
		for (int ii = 0; ii < iRemovedPassiveList.Count; ii++)
		{
			m_PassiveSkillList.Remove(iRemovedPassiveList[ii]);
		}
		
		iRemovedPassiveList.Clear();
		iRemovedPassiveList = null;
	}
	
	public void CheckBuff(TGlobalEnum.TIME_MODE iTimeMode)
	{
		if (null != m_BattleRoleData)
		{
			m_BattleRoleData.CheckBuff(iTimeMode);
		}
	}
	
	public void SwitchClose(TGlobalEnum.MEMBER_TYPE iMemberType, TGlobalEnum.TIME_MODE iTimeMode, int iTimeParameter)
	{
		if (null != m_BattleRoleData)
		{
			m_BattleRoleData.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		}
	}
	
	public void FindBuffOwner()
	{
		if (null != m_BattleRoleData)
		{
			m_BattleRoleData.FindBuffOwner();
		}
	}
	
	// 做完技能動畫一定要執行這一行
	public virtual void EndSkillPerformance()
	{

	}

	public virtual void GatherDataForSnapshot(BinaryWriter iBW)
	{

	}

	public virtual void RestoreDataFromSnapshot(BinaryReader iBR)
	{

	}

	public virtual void RefreshCD()
	{

	}

	public void ShowHintIcon()
	{
		foreach (TPassiveBase iPassive in m_PassiveSkillList)
		{
			iPassive.ShowHintIcon();
		}
	}

	public virtual void ShowBuff(TGlobalEnum.BUFF_TYPE iType, int iRoundLeft, int iDataFrame)
	{

	}

	public virtual void BindSymbol(TSymbolElement iSymbolElement)
	{

	}

	public virtual void BindTrap(TTrapElement iTrapElement)
	{

	}

	public virtual void AttackEx(int iAtkPower, TGlobalEnum.ROLE_PASSIVE_ENEMY_COUNT iEnemyCount, bool iIsIgnoreDefense)
	{

	}
}
