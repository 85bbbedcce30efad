/*
 * Shifts a target role's cooldown counters by an amount taken from the skill record. DoIt checks
 * the target, and SkillParameter1 then chooses between the skill cooldown (SkillCD) and the turn
 * cooldown (RoundCD). SkillParameter2 chooses decrease or increase, and SkillParameter3 is the
 * amount. Unknown selector values log a warning and change nothing.
 */
using UnityEngine;

/// <summary>
/// 特殊技能
/// 延伸 TSkillBase
/// </summary>
public class TSkillSpecial : TSkillActive
{
    #region 建構立解構

    /// <summary>
    /// 建構立
    /// </summary>
    public TSkillSpecial()
        : base()
    {
    }

    ~TSkillSpecial()
    {
    }

    #endregion

    /// <summary>
    /// 技能CD
    /// </summary>
    protected void SkillCD( TBattleRoleBase iTargetRole )
    {
        // 增減回合
        if (m_SkillData.SkillParameter2 == (int)PARAMETER_TWO.VALUE_1)
        {
            // 減
            iTargetRole.BattleRoleData.m_SkillOneCDValue -= m_SkillData.SkillParameter3;
            // Decreases are floored at 0, so a value of 2 reduced by 5 ends at 0. Increases have
            // no ceiling.
            iTargetRole.BattleRoleData.m_SkillOneCDValue = Mathf.Max(iTargetRole.BattleRoleData.m_SkillOneCDValue, 0);
        }
        else if( m_SkillData.SkillParameter2 == (int)PARAMETER_TWO.VALUE_2 )
        {
            // 增
            iTargetRole.BattleRoleData.m_SkillOneCDValue += m_SkillData.SkillParameter3;
        }
        else
        {
            TDebug.Warning( "狀態技能 ID : " + m_ID + "參數2設定錯誤" );
            return;
        }
    }
    
    /// <summary>
    /// 回合CD
    /// </summary>
    protected void RoundCD( TBattleRoleBase iTargetRole )
    {
        // 增減回合
        if (m_SkillData.SkillParameter2 == (int)PARAMETER_TWO.VALUE_1)
        {
            // 減
            iTargetRole.BattleRoleData.m_ColdDownValue -= m_SkillData.SkillParameter3;
            // In both directions the turn cooldown is clamped to the range 1 to 9. For example, 3
            // reduced by 5 gives 1, and 7 raised by 5 gives 9.
            iTargetRole.BattleRoleData.m_ColdDownValue = Mathf.Max(iTargetRole.BattleRoleData.m_ColdDownValue, 1);
            // RefreshCD runs after the clamp, so it always sees the final value.
            iTargetRole.RefreshCD();
        }
        else if( m_SkillData.SkillParameter2 == (int)PARAMETER_TWO.VALUE_2 )
        {
            // 增
            iTargetRole.BattleRoleData.m_ColdDownValue += m_SkillData.SkillParameter3;
            iTargetRole.BattleRoleData.m_ColdDownValue = Mathf.Min(iTargetRole.BattleRoleData.m_ColdDownValue, 9);
            iTargetRole.RefreshCD();
        }
        else
        {
            TDebug.Warning( "狀態技能 ID : " + m_ID + "參數2設定錯誤" );
            return;
        }
    }
    
    /// <summary>
    /// 執行起來
    /// </summary>
    public override void DoIt(TBattleRoleBase iTarget)
    {
        // SkillCD and RoundCD do not test their argument, so this check covers both of them.
        if( iTarget == null )
        {
            TDebug.Log( "Special Skill Target is null" );
            return;
        }

        if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.SKILLCD)
        {
            // 技能CD
            SkillCD( iTarget );
        }
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.ROUNDCD)
        {
            // 回合CD
            RoundCD( iTarget );
        }
        else
        {
            TDebug.Warning( "狀態技能 ID : " + m_ID + "參數1設定錯誤" );
            return;
        }
    }

    /// <summary>
    /// 參數1
    /// </summary>
    public enum PARAMETER_ONE
    {
        /// <summary>
        /// Compared against SkillParameter1 as integers: SKILLCD is 1 and ROUNDCD is 2.
        /// </summary>
        NONE = 0,                       // 用
        SKILLCD,                        // 技能CD
        ROUNDCD,                        // 回合CD
        MAX,
    }

    /// <summary>
    /// 參數2
    /// </summary>
    public enum PARAMETER_TWO
    {
        /// <summary>
        /// Compared against SkillParameter2: VALUE_1 (1) lowers the counter and VALUE_2 (2) raises
        /// it.
        /// </summary>
        NONE = 0,                       // 用
        VALUE_1,                        // 減少
        VALUE_2,                        // 增加
        MAX,
    }
}
