/*
 * Evaluates a battle-state condition from the integer parameters in m_Condition. Parameter1 picks
 * which side is tested, Parameter2 picks the category (life, damage taken, recovery, attack or
 * round), and Parameter3 to Parameter6 hold the details and thresholds. IsOK, CheckIsOK and
 * TargetCheck share one dispatch on the role's attack side and Parameter1. That dispatch routes to
 * PlayerSideCheck, EnemySideCheck or EnemySideCheckByPlayerSide, which in turn call DamageCase,
 * AttackCase and RoundCase. Player-side life, damage and recovery read the shared TBattle.Instance
 * rather than the passed role, and TransformTarget appends the role to the shared
 * TBattle.Instance.m_RoleList for a composite condition to consume.
 */
using UnityEngine;

public class TConditionBattleState : TConditionBase
{
    //----------------------------------------
    public enum PARAMETER_ONE
    {
        /// <summary>
        /// Parameter1 values, matched together with the role's attack side in IsOK, CheckIsOK and
        /// TargetCheck.
        /// </summary>
        NONE,
        PLAYER_SIDE,//只有player
        ENEMY_SIDE, //只有敵人
        MAX,
    };
    /// <summary>
    /// Parameter2 values, choosing the category in PlayerSideCheck and EnemySideCheck; STATE_COUNT
    /// and STATE_CONDITION have empty branches there, so they end in the final return false.
    /// </summary>
    public enum PARAMETER_TWO
    {
        NONE,
        LIFE,       //生命力
        DAMAGE,     //受傷
        RECOVER,    //回復
        STATE_COUNT, //等級
        ATTACK_CONDITION, //攻擊條件
        STATE_CONDITION,  //狀態條件
        ROUND_CONDITION,  //回合條件
        MAX,
    };
    /// <summary>
    /// Parameter3 values read under the RECOVER category.
    /// </summary>
    public enum PARAMETER_THREE_THREE
    {
        NONE,
        RECOVER_LIFE,//回復至大於
        OVER_MAX,   //超過MAX
        MAX,
    };
    /// <summary>
    /// Parameter3 values read by DamageCase; DEAD_ATK is tested against the KILL_TARGET attack
    /// mode.
    /// </summary>
    public enum PARAMETER_TWO_THREE
    {
        NONE,
        ANY,        //任何攻擊
        NORMAL_ATK, //普攻
        CRITICAL_ATK, //爆擊
        SKILL_ATK,  //技能
        BOSS_ATK,   //boss技能
        DEAD_ATK,   //致死攻擊
        MAX,
    };
    /// <summary>
    /// Parameter4 values read by AttackCase, which tests the role's own attack mode except for
    /// SKILL_KILL, which tests its attacker's.
    /// </summary>
    public enum PARAMETER_FIVE_FOUR
    {
        NONE,
        ANY,        //任何攻擊
        NORMAL_ATK, //普攻
        CRITICAL_ATK, //爆擊
        SKILL_ATK,  //技能
        BOSS_ATK,   //boss technique
        KILL_TARGET,//可以擊殺
        ALL_ATK,    //必定命中
        DAMAGE_OVER_HP, //必定擊殺
        SKILL_KILL, //技能擊殺
        MAX,
    };

    public enum PARAMETER_FIVE_THREE
    {
        NONE,
        MYSELF,
        MEMBER,
        MAX,
    };

    /// <summary>
    /// Parameter3 values for the LIFE category on the player side and in
    /// EnemySideCheckByPlayerSide.
    /// </summary>
    public enum PARAMETER_ONE_THREE
    {
        NONE,
        CURRENT_HP_RATIO,
        CURRENT_HP,
    };

    /// <summary>
    /// Parameter3 values read by RoundCase.
    /// </summary>
    public enum PARAMETER_SIX_THREE
    {
        NONE,
        COOL_DOWN_0,
        HAS_ATTACK_SYMBOL,
    }

    public TConditionBattleState()
    {
    }
    //----------------------------------------
    public override bool IsOK(TBattleRoleBase iRole)
    {
        //是否啟動
        if (iRole == null)
            return false;
        //--
        if (iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER
            && m_Condition.Parameter1 == (int)PARAMETER_ONE.PLAYER_SIDE)
        {
            // A player role with PLAYER_SIDE is checked against the player side's data.
            return( PlayerSideCheck(iRole));

        }
        else if (iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.ENEMY
            && m_Condition.Parameter1 == (int)PARAMETER_ONE.ENEMY_SIDE)
        {
            return (EnemySideCheck(iRole));
        }
        else if( iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER
            && m_Condition.Parameter1 == (int)PARAMETER_ONE.ENEMY_SIDE)
        {
            // A player role with ENEMY_SIDE counts over the whole enemy group from TEnemyManager
            // instead of looking at iRole.
            return (EnemySideCheckByPlayerSide());
        }
        else
        {
            // Every other pairing, such as an enemy role with PLAYER_SIDE or an unset Parameter1,
            // only logs a warning and yields false.
            TDebug.Warning("條件判斷 ID : " + m_Condition.ConditionID + "參數1設定錯誤");
        }
        return false;
    }
    //-------------------------------------------------------
    public override bool CheckIsOK(TBattleRoleBase iRole)
    {
        //是否啟動
        if (iRole == null)
            return false;
        //--
        if (iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER
            && m_Condition.Parameter1 == (int)PARAMETER_ONE.PLAYER_SIDE)
        {
            // Same dispatch and the same results as IsOK.
            return (PlayerSideCheck(iRole));

        }
        else if (iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.ENEMY
            && m_Condition.Parameter1 == (int)PARAMETER_ONE.ENEMY_SIDE)
        {
            return (EnemySideCheck(iRole));
        }
        else if (iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER
            && m_Condition.Parameter1 == (int)PARAMETER_ONE.ENEMY_SIDE)
        {
            return (EnemySideCheckByPlayerSide());
        }
        else
        {
            TDebug.Warning("條件判斷 ID : " + m_Condition.ConditionID + "參數1設定錯誤");
        }
        return false;
    }
    //----------------------------------------
    public override void TargetCheck(TBattleRoleBase iRole, TSkillBase iSkill)
    {
        if (iRole == null)
            return;
        if (iSkill == null)
            return;
        //--
        if (iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER
                  && m_Condition.Parameter1 == (int)PARAMETER_ONE.PLAYER_SIDE)
        {
            // When the check passes, the skill is applied to iRole itself, not to the enemies or
            // the shared data it was compared with.
            if (PlayerSideCheck(iRole))
            {
                iSkill.DoIt(iRole);
            }

        }
        else if (iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.ENEMY
            && m_Condition.Parameter1 == (int)PARAMETER_ONE.ENEMY_SIDE)
        {
            if (EnemySideCheck(iRole))
            {
                iSkill.DoIt(iRole);
            }
        }
        else if (iRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER
           && m_Condition.Parameter1 == (int)PARAMETER_ONE.ENEMY_SIDE)
        {
            if (EnemySideCheckByPlayerSide())
            {
                iSkill.DoIt(iRole);
            }
        }
        else
        {
            TDebug.Warning("條件判斷 ID : " + m_Condition.ConditionID + "參數1設定錯誤");
        }
    }
    //-------------------------------------------------------
    protected bool PlayerSideCheck(TBattleRoleBase iRole)
    {
        // Requires iRole with both RoleData and PlayerMember; if either is missing, the result is
        // false before any parameter is read.
        if (iRole == null)
            return false;
        if (iRole.RoleData == null)
            return false;
        if (iRole.PlayerMember == null)
            return false;
        //--
        if (m_Condition.Parameter2 == (int)PARAMETER_TWO.LIFE)
        {
            if (m_Condition.Parameter3 == (int)PARAMETER_ONE_THREE.CURRENT_HP_RATIO)
            {
                // The life ratio is scaled to per mille and truncated so it can be compared with
                // the integer Parameter5 under the comparison type in Parameter4. For example, a
                // LifeRate of 0.255 gives 255, which would pass a comparison for values below 300.
                int nCurrHp = (int)(TBattle.Instance.LifeRate() * 1000f);
                return TTools.CompareFunction(
                    (TGlobalEnum.COMPARE_TYPE)m_Condition.Parameter4,
                    nCurrHp,
                    m_Condition.Parameter5);
            }
            else if(m_Condition.Parameter3 == (int)PARAMETER_ONE_THREE.CURRENT_HP)
            {
                // Compares the absolute HP of the shared battle data, not of iRole, against
                // Parameter5.
                return TTools.CompareFunction(
                    (TGlobalEnum.COMPARE_TYPE)m_Condition.Parameter4,
                    TBattle.Instance.BattleRoleData.m_HP, 
                    m_Condition.Parameter5);
            }
        }
        else if (m_Condition.Parameter2 == (int)PARAMETER_TWO.DAMAGE)
        {
            // Damage is judged from the attacker record of the shared battle instance rather than
            // from iRole.
            return DamageCase(TBattle.Instance);
        }
        else if (m_Condition.Parameter2 == (int)PARAMETER_TWO.RECOVER)
        {
            // The pending recover amount decides both sub-cases; a Parameter3 outside them falls
            // through to the final return false.
            int nRecoverValue = TBattle.Instance.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.RECOVER);
            if (m_Condition.Parameter3 == (int)PARAMETER_THREE_THREE.RECOVER_LIFE && nRecoverValue > 0)
            {
                return true;
            }
            else if (m_Condition.Parameter3 == (int)PARAMETER_THREE_THREE.OVER_MAX)
            {
                // Passes when the heal would overflow the cap. HP 90 plus recover 20 is 110, which
                // is above a max of 100, so it passes; 80 plus 20 equals 100 and does not.
                int nCurrHp = TBattle.Instance.BattleRoleData.m_HP + nRecoverValue;
                if (nCurrHp > (int)TBattle.Instance.BattleRoleData.m_MaxHP)
                    return true;
            }
        }
        else if (m_Condition.Parameter2 == (int)PARAMETER_TWO.STATE_COUNT)
        {   
            
        }
        else if(m_Condition.Parameter2 == (int)PARAMETER_TWO.ATTACK_CONDITION)
        {
            // Attack conditions are read from iRole itself, unlike the life and damage cases
            // above.
            return AttackCase(iRole);
        }
        else if (m_Condition.Parameter2 == (int)PARAMETER_TWO.STATE_CONDITION)
        {
            
        }
        else if (m_Condition.Parameter2 == (int)PARAMETER_TWO.ROUND_CONDITION)
        {
            // Cool-down or symbol checks on iRole, handled by RoundCase.
            return RoundCase(iRole);
        }
        else
        {
            TDebug.Warning("條件判斷 ID : " + m_Condition.ConditionID + "參數2設定錯誤");
        }
        return false;
    }
    //-------------------------------------------------------
    protected bool EnemySideCheck(TBattleRoleBase iRole)
    {
        if(iRole == null)
            return false;
        // Enemy-side checks need EnemyData and read iRole's own data rather than TBattle.Instance.
        if (iRole.EnemyData == null)
            return false;
        //--
        if (m_Condition.Parameter2 == (int)PARAMETER_TWO.LIFE)
        {
            // Enemy life is the per-mille ratio of current HP over the HP property, whatever
            // Parameter3 holds; for example, 40 of 160 HP gives 250.
            float nCurrHp = (float)iRole.BattleRoleData.m_HP / (float)iRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.HP);
            int nConPvp = (int)(nCurrHp * 1000f);
            return TTools.CompareFunction(
                (TGlobalEnum.COMPARE_TYPE)m_Condition.Parameter4,
                nConPvp,
                m_Condition.Parameter5);

        }
        else if (m_Condition.Parameter2 == (int)PARAMETER_TWO.DAMAGE)
        {
            return DamageCase(iRole);
        }
        else if (m_Condition.Parameter2 == (int)PARAMETER_TWO.RECOVER)
        {
            // Same recovery rules as the player side, applied to this enemy's own HP, max HP and
            // recover value.
            int nRecoverValue = iRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.RECOVER);
            if (m_Condition.Parameter3 == (int)PARAMETER_THREE_THREE.RECOVER_LIFE && nRecoverValue > 0)
            {
                return true;
            }
            else if (m_Condition.Parameter3 == (int)PARAMETER_THREE_THREE.OVER_MAX)
            {
                int nCurrHp = iRole.BattleRoleData.m_HP + nRecoverValue;
                if (nCurrHp > (int)iRole.BattleRoleData.m_MaxHP)
                    return true;
            }
        }
        else if (m_Condition.Parameter2 == (int)PARAMETER_TWO.STATE_COUNT)
        {    
      
        }
        else if (m_Condition.Parameter2 == (int)PARAMETER_TWO.ATTACK_CONDITION)
        {
            return AttackCase(iRole);
        }
        else if (m_Condition.Parameter2 == (int)PARAMETER_TWO.STATE_CONDITION)
        {

        }
        else if (m_Condition.Parameter2 == (int)PARAMETER_TWO.ROUND_CONDITION)
        {
            return RoundCase(iRole);
        }
        else
        {
            TDebug.Warning("條件判斷 ID : " + m_Condition.ConditionID + "參數2設定錯誤");
        }
        return false;
    }
    //-----------------------
    protected bool EnemySideCheckByPlayerSide()
    {
        if (m_Condition.Parameter2 == (int)PARAMETER_TWO.LIFE)
        {
            // Counts the enemies that meet the life test and passes when at least Parameter6 of
            // them do.
            int nEnemyCount = TEnemyManager.Instance.GetEnemyCount();
            int nNeedCount = m_Condition.Parameter6;
            int nCheckCount = 0;
            // Parameter6 must be positive; zero or a negative value logs a warning and fails.
            if (nNeedCount <= 0)
            {
                TDebug.Warning("條件判斷 ID : " + m_Condition.ConditionID + "參數6設定錯誤");
                return false;
            }

            // The demand is clamped to the group size. Parameter6 = 5 with 3 enemies needs all 3;
            // with no enemies the demand drops to 0 and the final test passes.
            if (nNeedCount > nEnemyCount)
            {
                nNeedCount = nEnemyCount;
            }
     
            for(int i = 0; i < nEnemyCount; i++)
            {
                //--
                TBattleRoleBase iEnemy = TEnemyManager.Instance.GetEnemy(i);
     
                // A Parameter3 equal to the LIFE value (1, the same number as CURRENT_HP_RATIO)
                // selects the per-mille HP ratio, while CURRENT_HP compares raw HP.
                if (m_Condition.Parameter3 == (int)PARAMETER_TWO.LIFE)
                {
                    float nCurrHp = (float)iEnemy.BattleRoleData.m_HP / (float)iEnemy.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.HP);
                    int nConPvp = (int)(nCurrHp * 1000f);
                    if (TTools.CompareFunction(
                        (TGlobalEnum.COMPARE_TYPE)m_Condition.Parameter4,
                        nConPvp,
                        m_Condition.Parameter5) == true)
                    {
                        nCheckCount++;
                    }
                }
                else if (m_Condition.Parameter3 == (int)PARAMETER_ONE_THREE.CURRENT_HP)
                {
                    if (TTools.CompareFunction(
                        (TGlobalEnum.COMPARE_TYPE)m_Condition.Parameter4,
                        iEnemy.BattleRoleData.m_HP,
                        m_Condition.Parameter5) == true)
                    {
                        nCheckCount++;
                    }
                }
            }
            if (nCheckCount >= nNeedCount)
                return true;
            else
                return false;
        }

        // Only LIFE is handled for the whole enemy group; any other Parameter2 gives false without
        // a warning.
        return false;
    }
    //-------------------------------------------------------
    protected bool DamageCase(TBattleRoleBase iRole)
    {
        // Each case reads the mode of the attacker recorded on iRole (WhoAttacker). ANY accepts
        // any mode above NONE, and the other cases ask TCoreTools.Has about one specific mode.
        if (m_Condition.Parameter3 == (int)PARAMETER_TWO_THREE.ANY
            && iRole.WhoAttacker.AtkkMode > TGlobalEnum.ATK_MODE.NONE)
        {
            return true;
        }
        else if (m_Condition.Parameter3 == (int)PARAMETER_TWO_THREE.NORMAL_ATK)
        {
            return TCoreTools.Has<TGlobalEnum.ATK_MODE>(iRole.WhoAttacker.AtkkMode, TGlobalEnum.ATK_MODE.NORMAL);
        }
        else if (m_Condition.Parameter3 == (int)PARAMETER_TWO_THREE.CRITICAL_ATK)
        {
            return TCoreTools.Has<TGlobalEnum.ATK_MODE>(iRole.WhoAttacker.AtkkMode, TGlobalEnum.ATK_MODE.CRITICAL);
        }
        else if (m_Condition.Parameter3 == (int)PARAMETER_TWO_THREE.SKILL_ATK)
        {
            return TCoreTools.Has<TGlobalEnum.ATK_MODE>(iRole.WhoAttacker.AtkkMode, TGlobalEnum.ATK_MODE.SKILL);
        }
        else if (m_Condition.Parameter3 == (int)PARAMETER_TWO_THREE.BOSS_ATK)
        {
            return TCoreTools.Has<TGlobalEnum.ATK_MODE>(iRole.WhoAttacker.AtkkMode, TGlobalEnum.ATK_MODE.BOSS);
        }
        else if (m_Condition.Parameter3 == (int)PARAMETER_TWO_THREE.DEAD_ATK)
        {
            return TCoreTools.Has<TGlobalEnum.ATK_MODE>(iRole.WhoAttacker.AtkkMode, TGlobalEnum.ATK_MODE.KILL_TARGET);
        }
        else
        {
            // A Parameter3 that matches no case logs a warning and gives false.
            TDebug.Warning("條件判斷 ID : " + m_Condition.ConditionID + "參數3設定錯誤");
        }
        return false;
    }
    //-------------------------------------------------------
    protected bool AttackCase(TBattleRoleBase iRole)
    {
        // Unlike DamageCase, this tests iRole's own AtkkMode and takes the case from Parameter4.
        if (m_Condition.Parameter4 == (int)PARAMETER_FIVE_FOUR.ANY
            && iRole.AtkkMode != TGlobalEnum.ATK_MODE.NONE)
        {
            return true;
        }
        else if (m_Condition.Parameter4 == (int)PARAMETER_FIVE_FOUR.NORMAL_ATK
            && TCoreTools.Has<TGlobalEnum.ATK_MODE>(iRole.AtkkMode, TGlobalEnum.ATK_MODE.NORMAL))
        {
            return true;
        }
        else if (m_Condition.Parameter4 == (int)PARAMETER_FIVE_FOUR.CRITICAL_ATK
            && TCoreTools.Has<TGlobalEnum.ATK_MODE>(iRole.AtkkMode, TGlobalEnum.ATK_MODE.CRITICAL))
        {
            return true;
        }
        else if (m_Condition.Parameter4 == (int)PARAMETER_FIVE_FOUR.SKILL_ATK
            && TCoreTools.Has<TGlobalEnum.ATK_MODE>(iRole.AtkkMode, TGlobalEnum.ATK_MODE.SKILL))
        {
            return true;
        }
        else if (m_Condition.Parameter4 == (int)PARAMETER_FIVE_FOUR.BOSS_ATK
            && TCoreTools.Has<TGlobalEnum.ATK_MODE>(iRole.AtkkMode, TGlobalEnum.ATK_MODE.BOSS))
        {
            return true;
        }
        else if (m_Condition.Parameter4 == (int)PARAMETER_FIVE_FOUR.KILL_TARGET)
        {
            // KILL_TARGET passes when the damage iRole is about to deal to AtkTarget is at least
            // the target's HP. DAMAGE_OVER_HP below needs it to be strictly greater, so damage 100
            // against 100 HP passes here but not there.
            if ((iRole.BattleRoleData.m_TargetDamage - iRole.AtkTarget.BattleRoleData.m_HP) >= 0)
            {
                return true;
            }
        }
        else if (m_Condition.Parameter4 == (int)PARAMETER_FIVE_FOUR.ALL_ATK)
        {
            // ALL_ATK passes with no further test.
            return true;
        }
        else if (m_Condition.Parameter4 == (int)PARAMETER_FIVE_FOUR.DAMAGE_OVER_HP)
        {
            if ((iRole.BattleRoleData.m_TargetDamage - iRole.AtkTarget.BattleRoleData.m_HP) > 0)
            {
                return true;
            }
        }
        else if (m_Condition.Parameter4 == (int)PARAMETER_FIVE_FOUR.SKILL_KILL
            && TCoreTools.Has<TGlobalEnum.ATK_MODE>(iRole.WhoAttacker.AtkkMode, TGlobalEnum.ATK_MODE.KILL_TARGET))
        {
            // SKILL_KILL reads the attacker's mode, as DamageCase does, and passes when that mode
            // includes KILL_TARGET.
            return true;
        }
        else
        {
            TDebug.Warning("條件判斷 ID : " + m_Condition.ConditionID + "參數3設定錯誤");
        }
        return false;
    }
    //-----------------------
    protected bool RoundCase(TBattleRoleBase iRole)
    {
        // COOL_DOWN_0 passes only when the role's cool-down value is exactly zero.
        if (m_Condition.Parameter3 == (int)PARAMETER_SIX_THREE.COOL_DOWN_0)
        {
            if (iRole.BattleRoleData.m_ColdDownValue == 0)
            {
                return true;
            }
        }
        else if (m_Condition.Parameter3 == (int)PARAMETER_SIX_THREE.HAS_ATTACK_SYMBOL)
        {
            // Maps the role's symbol to a number type and passes when T2048 reports at least one
            // of it; a symbol with no match maps to NUMBER_TYPE.MAX, and that value is what gets
            // looked up.
            TGlobalEnum.NUMBER_TYPE nNumberType = EnumSymbolToNumber(iRole, iRole.BattleRoleData.e_Symbol);
            int nCount = T2048.Instance.GetSymbolCount(nNumberType);
            if (nCount > 0)
            {
                return true;
            }
        }
        return false;
    }
    //-----------------------
    protected TGlobalEnum.NUMBER_TYPE EnumSymbolToNumber(TBattleRoleBase iRole, TGlobalEnum.SYMBOL_TYPE iSymbolType)
    {
        // Scans the first seven entries of TGlobal.s_NumberArray for the role's e_Symbol and
        // returns the index of the first match as a NUMBER_TYPE.
        for (int i = 0, max = 7; i < max; ++i)
        {
            if (iRole.BattleRoleData.e_Symbol == (TGlobalEnum.SYMBOL_TYPE)TGlobal.s_NumberArray[i])
            {
                return (TGlobalEnum.NUMBER_TYPE)i;
            }
        }

        return TGlobalEnum.NUMBER_TYPE.MAX;
    }
    //-------------------------------------------------------
    public override void TransformTarget(TBattleRoleBase iRole, TConditionBase.COMPLEX_TYPE iType)
    {
        // Appends without checking for duplicates; TConditionComplex.TargetCheck clears the list
        // after applying its skill.
        TBattle.Instance.m_RoleList.Add(iRole);
    }
}
