/*
 * Decides whether a role's current attack target matches one configured property, and runs a skill
 * when it does. IsOK, CheckIsOK and TargetCheck apply the same three gates: a non-null role, a
 * non-null AtkTarget, and a role that is not on the enemy side. They then hand the role to Check,
 * which uses Parameter1 to pick the property and compares it with Parameter2. Check reads
 * m_Condition without a null test, so SetData in the base class has to have filled it before any
 * of these calls.
 */
using System;
using UnityEngine;

/// <summary>
/// 攻擊目標條件
/// 延伸 TConditionBase
/// </summary>
public class TConditionAtkTarget : TConditionBase
{
    #region 建構解構

    /// <summary>
    /// 建構
    /// </summary>
    public TConditionAtkTarget()
        : base()
    {
    }

    #endregion

    /// <summary>
    /// 是否ok
    /// </summary>
    public override bool IsOK(TBattleRoleBase iRole)
    {
        if( iRole == null )
        {
            return false;
        }

        // 有目標
        if( iRole.AtkTarget == null )
        {
            return false;
        }

        // 只有我方技能可以檢視敵方對象
        if( iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.ENEMY )
        {
            return false;
        }

        return Check( iRole );
    }

	/// <summary>
	/// 是否ok
	/// </summary>
	public override bool CheckIsOK(TBattleRoleBase iRole)
	{
		// Uses the same gates and gives the same result as IsOK, so a change to one has to be
		// mirrored in the other and in TargetCheck.
		if( iRole == null )
		{
			return false;
		}
		
		// 有目標
		if( iRole.AtkTarget == null )
		{
			return false;
		}
		
		// 只有我方技能可以檢視敵方對象
		if( iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.ENEMY )
		{
			return false;
		}
		
		return Check( iRole );
	}

	/// <summary>
	/// 判斷目標
	/// </summary>
	public override void TargetCheck( TBattleRoleBase iRole , TSkillBase iSkill )
	{
        if( iRole == null )
        {
            return;
        }

        // 有目標
        if( iRole.AtkTarget == null )
        {
            return;
        }
        
        // 只有我方技能可以檢視敵方對象
        if( iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.ENEMY )
        {
            return;
        }
        
		// The skill runs on the role itself, not on AtkTarget; the target only decides whether it
		// fires.
		if( Check( iRole ) )
		{
			// 執行技能
			iSkill.DoIt( iRole );
		}
	}

	/// <summary>
	/// 檢查
	/// </summary>
	protected bool Check( TBattleRoleBase iRole )
	{
		if( iRole == null )
		{
			return false;
		}
		
		// Parameter1 picks the property, Parameter2 holds the value to compare with, and
		// Parameter3 is the compare mode. Only the RARE branch uses that mode; every other branch
		// tests for equality.
		PARAMETER_ONE iPara1 = (PARAMETER_ONE)m_Condition.Parameter1;
		TGlobalEnum.COMPARE_TYPE iCompareType = (TGlobalEnum.COMPARE_TYPE)m_Condition.Parameter3;
		
		// 比較
		bool iResult = false;
		
		switch( iPara1 )
		{
		case PARAMETER_ONE.RARE:
			{
				// The rarity, race, attribute and level tests here read the attack target's data.
				if( TTools.CompareFunction( iCompareType , iRole.AtkTarget.RoleData.Rare , m_Condition.Parameter2 ) )
				{
					iResult = true;
				}
			}
			break;
		case PARAMETER_ONE.RACE:
			{
				if( TTools.CompareFunction( TGlobalEnum.COMPARE_TYPE.EQUAL , iRole.AtkTarget.RoleData.Race , m_Condition.Parameter2 ) )
				{
					iResult = true;
				}
			}
			break;
		case PARAMETER_ONE.ATTRIBUTE:
			{
				if( TTools.CompareFunction( TGlobalEnum.COMPARE_TYPE.EQUAL , iRole.AtkTarget.RoleData.Property1 , m_Condition.Parameter2 ) )
				{
					iResult = true;
				}
			}
			break;
        case PARAMETER_ONE.MONSTER_ID:
            {
                // Parameter2 is one-based here, so a Parameter2 of 5 looks up table entry 4. The
                // match is made on DataID, and a target with no EnemyData never matches.
                TRoleDataCenter.TRoleData iMonsterData = TRoleDataCenter.Instance.GetData(m_Condition.Parameter2 - 1);
                if (iMonsterData != null && iRole.AtkTarget.EnemyData != null && iMonsterData.DataID.Equals(iRole.AtkTarget.EnemyData.DataID))
				{
					iResult = true;
				}
            }
            break;
		case PARAMETER_ONE.LEVEL:
			{
				if( TTools.CompareFunction( TGlobalEnum.COMPARE_TYPE.EQUAL , iRole.AtkTarget.RoleData.Number , m_Condition.Parameter2 ) )
				{
					iResult = true;
				}
			}
			break;
		// NONE, MAX or any other value outside the listed cases lands here, logs a warning and
		// fails the check.
		default:
			{
				TDebug.Warning( "條件判斷 ID : " + m_Condition.ConditionID + "參數1設定錯誤" );
				return false;
			}
		}
		
		return iResult;
	}

	/// <summary>
	/// 轉換目標
	/// </summary>
	public override void TransformTarget(TBattleRoleBase iRole , TConditionBase.COMPLEX_TYPE iType)
	{
		// Ignores iType and appends the role to the battle's shared role list, with no test for
		// null or for a role already in the list.
		TBattle.Instance.m_RoleList.Add( iRole );
	}

	/// <summary>
	/// 參數1
	/// </summary>
	public enum PARAMETER_ONE
	{
		/// <summary>
		/// These values are read from Parameter1 as plain integers, so their order is part of the
		/// data: RARE is 1 and LEVEL is 5.
		/// </summary>
		NONE = 0,				// 用
		RARE,					// 稀有
		RACE,					// 種族
		ATTRIBUTE,				// 屬性
		MONSTER_ID,				// 怪物名稱
		LEVEL,					// 等級
		MAX,
	}
}
