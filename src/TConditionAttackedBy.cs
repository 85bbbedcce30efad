/*
 * Decides whether the role that last attacked a given role matches one configured property, and
 * runs a skill when it does. IsOK, CheckIsOK and TargetCheck gate on a non-null role, a non-null
 * WhoAttacker, and a role not on the enemy side. They then pass WhoAttacker, not the role, to
 * Check. Check reads the property selector, comparison value and compare mode from m_Condition and
 * tests them against that attacker's data. For that reason m_Condition must be filled before any
 * call.
 */
using System;
using UnityEngine;

/// <summary>
/// 攻擊來源條件
/// 延伸 TConditionBase
/// </summary>
public class TConditionAttackedBy : TConditionBase
{
    #region 建構解構

    /// <summary>
    /// 建構
    /// </summary>
    public TConditionAttackedBy()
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

        // 被誰攻擊
        if( iRole.WhoAttacker == null )
        {
            return false;
        }

        // 只有我方技能可以檢視敵方對象
        if( iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.ENEMY )
        {
            return false;
        }

        // Because Check receives the attacker, every field the switch reads belongs to WhoAttacker
        // rather than to the defending role.
        return Check( iRole.WhoAttacker );
    }

	/// <summary>
	/// 是否ok
	/// </summary>
	public override bool CheckIsOK(TBattleRoleBase iRole)
	{
		// Mirrors IsOK gate for gate and returns the same result; keep the two and TargetCheck in
		// step when editing.
		if( iRole == null )
		{
			return false;
		}
		
		// 被誰攻擊
		if( iRole.WhoAttacker == null )
		{
			return false;
		}
		
		// 只有我方技能可以檢視敵方對象
		if( iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.ENEMY )
		{
			return false;
		}
		
		return Check( iRole.WhoAttacker );
	}

	/// <summary>
	/// 判斷目標
	/// </summary>
	public override void TargetCheck( TBattleRoleBase iRole , TSkillBase iSkill )
	{
        if ( iRole == null )
        {
            return;
        }
        
        // 被誰攻擊
        if ( iRole.WhoAttacker == null )
        {
            return;
        }
        
        // 只有我方技能可以檢視敵方對象
        if ( iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.ENEMY )
        {
            return;
        }

		// The test is made on the attacker, but the skill runs on the attacked role passed in.
		if( Check( iRole.WhoAttacker ) )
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
		
		// Only RARE honours the Parameter3 compare mode; RACE, ATTRIBUTE and LEVEL always test for
		// equality against Parameter2.
		PARAMETER_ONE iPara1 = (PARAMETER_ONE)m_Condition.Parameter1;
		TGlobalEnum.COMPARE_TYPE iCompareType = (TGlobalEnum.COMPARE_TYPE)m_Condition.Parameter3;
		
		// 比較
		bool iResult = false;
		
		switch( iPara1 )
		{
		case PARAMETER_ONE.RARE:
			{
				if( TTools.CompareFunction( iCompareType , iRole.RoleData.Rare , m_Condition.Parameter2 ) )
				{
					iResult = true;
				}
			}
			break;
		case PARAMETER_ONE.RACE:
			{
				if( TTools.CompareFunction( TGlobalEnum.COMPARE_TYPE.EQUAL , iRole.RoleData.Race , m_Condition.Parameter2 ) )
				{
					iResult = true;
				}
			}
			break;
		case PARAMETER_ONE.ATTRIBUTE:
			{
				if( TTools.CompareFunction( TGlobalEnum.COMPARE_TYPE.EQUAL , iRole.RoleData.Property1 , m_Condition.Parameter2 ) )
				{
                    // The cast to ATTRIBUTE_TYPE only gives the log a readable name; it has no
                    // effect on the result.
                    TDebug.Log("attacked by attribute " + (TGlobalEnum.ATTRIBUTE_TYPE)m_Condition.Parameter2);
					iResult = true;
				}
			}
			break;
        case PARAMETER_ONE.MONSTER_ID:
            {
                // Parameter2 is one-based here as well, so 3 fetches table entry 2. An attacker
                // without EnemyData fails this case.
                TRoleDataCenter.TRoleData iMonsterData = TRoleDataCenter.Instance.GetData(m_Condition.Parameter2 - 1);
                // Here the role passed in is the attacker, so this compares the attacker's
                // own enemy data.
                if (iMonsterData != null && iRole.EnemyData != null && iMonsterData.DataID.Equals(iRole.EnemyData.DataID))
                {
                    iResult = true;
                }
            }
            break;
		case PARAMETER_ONE.LEVEL:
			{
				if( TTools.CompareFunction( TGlobalEnum.COMPARE_TYPE.EQUAL , iRole.RoleData.Number , m_Condition.Parameter2 ) )
				{
					iResult = true;
				}
			}
			break;
		default:
			{
				// Unlisted selector values, including NONE and MAX, log a warning and fail.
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
		// iType is not used; the role is appended to the battle's shared list even if it is
		// already there.
		TBattle.Instance.m_RoleList.Add( iRole );
	}

	/// <summary>
	/// 參數1
	/// </summary>
	public enum PARAMETER_ONE
	{
		/// <summary>
		/// Stored in Parameter1 as integers, so the numbering (RARE 1 through LEVEL 5) must stay
		/// fixed.
		/// </summary>
		NONE = 0,				// 用
		RARE,					// 稀有
		RACE,					// 種族
		ATTRIBUTE,				// 屬性
        MONSTER_ID,             // 怪物id
		LEVEL,					// 等級
		MAX,
	}
}
