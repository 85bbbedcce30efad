/*
 * Turns a passive state row into stat buffs. DoIt reads StateParameter1 to pick the battle
 * property or properties to change. It reads StateParameter2 to choose a multiplicative buff (1)
 * or an additive one (2), then hands each buff to the receiving role's BattleRoleData. Both
 * builder helpers copy the same row fields into a new ScriptableObject buff: StateParameter3 is
 * the magnitude, StateParameter4 the add/sub sign, StateCount the buff type and m_TimeModeCount
 * the starting TimesLeft. The cooldown code instead edits the role's cooldown field directly, and
 * ShowHintIcon, separate from DoIt, only raises team or monster icons for a few damage-taken and
 * attack cases.
 */
using UnityEngine;

public class TPassiveAbility : TPassiveBase
{
    /// <summary>
    /// Names the StateParameter1 codes in order, so LIFE is 1 and MAX_SUPREME_LIMIT is 17; DoIt
    /// compares the raw integers rather than these members, so each branch there matches the member
    /// at the same position.
    /// </summary>
    public enum PARAMETER_ONE : int
    {
        NONE = 0,
        LIFE,
        ATK,
        DEF,
        CRITICAL,
        DAMAGED,
        DAMAGE,
        ATKSKILL,
        CURESKILL,
        GUARDSKILL,
        ALLSKILL,
        SKILL_CD,
        ROUND,
        DYNAMIC_ATK_AMP,
        CRITICAL_DAMAGE,
        SINGLE_COMBO,
        ALL_COMBO,
        MAX_SUPREME_LIMIT,
        MAX
    }

    /// <summary>
    /// StateParameter2 codes: 1 routes to AddBuffByMultiply and 2 to AddBuffByAddSub; any other
    /// value makes DoIt add nothing.
    /// </summary>
    public enum PARAMETER_TWO : int
    {
        NONE = 0,
        MULTIPLY,
        FIXEDVALUE,
        MAX
    }

    /// <summary>
    /// StateParameter4 codes; in AddBuffByAddSub only SUB (2) flips the sign, while the cooldown
    /// branch in DoIt treats every value except ADD (1) as a subtraction.
    /// </summary>
    public enum PARAMETER_FOUR : int
    {
        ORDER = 0,
        ADD,
        SUB,
        MAX
    }


    #region OPERATION
    public TPassiveAbility(){}
    ~TPassiveAbility(){}
    #endregion
    
    #region PROPCESS
    /// <summary>
    /// Builds a fresh TMultiProperty per call and registers it on iRole under iType. Owner links
    /// the buff back to this passive and BuffOwner to the role holding the passive, which can
    /// differ from iRole. StateParameter3 is stored unchanged as the factor, and calling this
    /// twice, as the ATK and ALLSKILL branches do, yields separate buff objects.
    /// </summary>
    protected void AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY iType, TBattleRoleBase iRole)
    {
        TPropertyBase buff = null;
        // ScriptableObject types are created through CreateInstance rather than new.
        buff = ScriptableObject.CreateInstance<TMultiProperty>();
        buff.Owner = this;
        buff.BuffOwner = m_OwnerRole;
        // StateCount doubles as the buff type here; TPassiveBase.CheckComplete treats a StateCount
        // of 0 as a finished state.
        buff.e_Type = (TPropertyBase.BUFF_TYPE)m_StateData.StateCount;
        buff.SetValue(m_StateData.StateParameter3);
        buff.TimeMode = (TGlobalEnum.TIME_MODE)m_StateData.TimeMode;
        buff.TimesLeft = m_TimeModeCount;
        iRole.BattleRoleData.AddBuff(iType, buff);
        TDebug.Log("add multiplay buff of " + iType + " to " + iRole.name + " with value " 
            + m_StateData.StateParameter3 + ",count " + (TPropertyBase.BUFF_TYPE)m_StateData.StateCount + ",mode " + (TGlobalEnum.TIME_MODE)m_StateData.TimeMode + ",count " + m_TimeModeCount);
    }

    /// <summary>
    /// Same setup as AddBuffByMultiply but with a TAddSubProperty whose value takes its sign from
    /// StateParameter4: for StateParameter3 = 50, a code of 2 stores -50, while 1, 0 or any other
    /// code keeps +50; only codes 1 and 2 write a log line.
    /// </summary>
    protected void AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY iType, TBattleRoleBase iRole)
    {
        TPropertyBase buff = null;
        //0 order, 1 add, 2 sub
        buff = ScriptableObject.CreateInstance <TAddSubProperty>();
        buff.Owner = this;
        buff.BuffOwner = m_OwnerRole;
        buff.e_Type = (TPropertyBase.BUFF_TYPE)m_StateData.StateCount;
        buff.SetValue(m_StateData.StateParameter3);
        if (m_StateData.StateParameter4 == 1)
        {
            buff.SetValue(m_StateData.StateParameter3);
            TDebug.Log("add add buff of " + iType + " to " + iRole.name + " with value " 
                + m_StateData.StateParameter3 + ",count " + (TPropertyBase.BUFF_TYPE)m_StateData.StateCount + ",mode " + (TGlobalEnum.TIME_MODE)m_StateData.TimeMode + ",count " + m_TimeModeCount);
        }
        else if (m_StateData.StateParameter4 == 2)
        {
            // The log below still prints the unsigned StateParameter3 even though the stored value
            // is negated.
            buff.SetValue(-m_StateData.StateParameter3);
            TDebug.Log("add sub buff of " + iType + " to " + iRole.name + " with value " 
                + m_StateData.StateParameter3 + ",count " + (TPropertyBase.BUFF_TYPE)m_StateData.StateCount + ",mode " + (TGlobalEnum.TIME_MODE)m_StateData.TimeMode + ",count " + m_TimeModeCount);
        }

        buff.TimeMode = (TGlobalEnum.TIME_MODE)m_StateData.TimeMode;
        buff.TimesLeft = m_TimeModeCount;
        iRole.BattleRoleData.AddBuff(iType, buff);
    }

    /// <summary>
    /// Applies the row to iTarget, logging and returning when it is null. Codes 0 and anything
    /// above 17 fall through every branch and add nothing, as does any StateParameter2 other than 1
    /// or 2.
    /// </summary>
    public override void DoIt(TBattleRoleBase iTarget)
    {
        if (iTarget == null)
        {
            TDebug.Log("Ability Skill Target is null");
            return;
        }

        if (m_StateData.StateParameter1 == 1) //HP
        {
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.HP, iTarget);
            }
            else if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.HP, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 2)  //ATK
        {
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.ATK, iTarget);
                // A multiplicative ATK change also scales BASE_ATK, whereas the additive branch
                // below touches ATK alone.
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.BASE_ATK, iTarget);
            }
            else if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.ATK, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 3)  //DEF
        {
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.DEF, iTarget);
            }
            else if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.DEF, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 4)  //CRITICAL_ODD
        {
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.CRITICAL, iTarget);
            }
            else if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.CRITICAL, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 5)  //BEDAMAGED
        {
            // Damage-taken changes for a player-side target are placed on TBattle.Instance, passed
            // here as the receiving role, instead of on the single member; enemy-side targets
            // receive the buff themselves.
            if (iTarget.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
            {
                if (m_StateData.StateParameter2 == 1)
                {
                    AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.DAMAGED, TBattle.Instance);
                }
                else if (m_StateData.StateParameter2 == 2)
                {
                    AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.DAMAGED, TBattle.Instance);
                }
            }
            else
            {
                if (m_StateData.StateParameter2 == 1)
                {
                    AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.DAMAGED, iTarget);
                }
                else if (m_StateData.StateParameter2 == 2)
                {
                    AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.DAMAGED, iTarget);
                }
            }
        }
        else if (m_StateData.StateParameter1 == 6)  //DAMAGE
        {
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.DAMAGE, iTarget);
            }
            else if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.DAMAGE, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 7)  //ATKSKILL
        {
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.ATK_SKILL, iTarget);
            }
            else if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.ATK_SKILL, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 8)  //CURESKILL
        {
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.CURE_SKILL, iTarget);
            }
            else if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.CURE_SKILL, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 9)  //GUARDSKILL
        {
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.GUARD_SKILL, iTarget);
            }
            else if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.GUARD_SKILL, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 10) //ALLSKILL
        {
            // ALLSKILL expands to three separate buffs with the same value, one per skill
            // property.
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.ATK_SKILL, iTarget);
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.CURE_SKILL, iTarget);
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.GUARD_SKILL, iTarget);
            }
            else if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.ATK_SKILL, iTarget);
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.CURE_SKILL, iTarget);
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.GUARD_SKILL, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 11) //SKILL CD
        {
            if (m_StateData.StateParameter2 == 1)
            {
                // Only SKILL_1_CD is changed by this code.
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD, iTarget);
            }
            else if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 12) //doll CD ADD OR SUB
        {
            //0 order, 1 add, 2 sub
            int value = 0;
            // Unlike AddBuffByAddSub, every StateParameter4 other than 1, including 0, subtracts
            // here.
            if (m_StateData.StateParameter4 == 1)
            {
                value = m_StateData.StateParameter3;
            }
            else
            {
                value = -m_StateData.StateParameter3;
            }
            TDebug.Log("add CD " + value + " to " + iTarget.name);
            // A cooldown of 0 or less is left alone; otherwise the result is clamped into 1..9,
            // e.g. 3 with StateParameter3 = 5 and StateParameter4 = 2 gives -2 and ends at 1. The
            // edit is made directly, not through a timed buff, so it does not count down with
            // m_TimeModeCount.
            if (iTarget.BattleRoleData.m_ColdDownValue > 0)
            {
                iTarget.BattleRoleData.m_ColdDownValue += value;

                iTarget.BattleRoleData.m_ColdDownValue = Mathf.Max(iTarget.BattleRoleData.m_ColdDownValue, 1);
                iTarget.BattleRoleData.m_ColdDownValue = Mathf.Min(iTarget.BattleRoleData.m_ColdDownValue, 9);
                // RefreshCD runs after the clamp, so it sees the final value.
                iTarget.RefreshCD();
            }
        }
        else if (m_StateData.StateParameter1 == 13) //DYNAMIC_ATK_AMP
        {
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.DYNAMIC_ATK_AMP, iTarget);
            }
            else if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.DYNAMIC_ATK_AMP, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 14) //CRITICAL_DAMAGE
        {
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.CRITICAL_DAMAGE, iTarget);
            }
            else if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.CRITICAL_DAMAGE, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 15) //SINGLE_COMBO
        {
            // Combo codes support only the multiplicative form; StateParameter2 = 2 adds nothing.
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.SINGLE_COMBO, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 16) //ALL_COMBO
        {
            if (m_StateData.StateParameter2 == 1)
            {
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.ALL_COMBO, iTarget);
            }
        }
        else if (m_StateData.StateParameter1 == 17) //MAX_SUPREME_LIMIT  疊加上限
        {
            // The supreme limit supports only the additive form and always goes to
            // TBattle.Instance, using iTarget only for the null check above.
            if (m_StateData.StateParameter2 == 2)
            {
                AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.MAX_SUPREME_LIMIT, TBattle.Instance);
                // Runs after AddBuff, so the recalculation happens once the new limit buff is
                // registered.
                TBattle.Instance.RecalculatedSupremeSymbol();
            }
        }
    }

    /// <summary>
    /// Only damage-taken (5) and ATK (2) rows reach any UI, and most of their paths just log; an
    /// icon is shown only for a multiplicative change, with the factor compared against
    /// TGlobal.s_ThousandBase to tell up from down. Symbol and board targets (3, 4) produce
    /// nothing.
    /// </summary>
    public override void ShowHintIcon()
    {
        if (m_StateData.StateParameter1 == 5)    //受到傷害
        {
            if (m_StateData.TargetType == 1) //Role
            {
                if (m_StateData.StateParameter2 == 1) //*
                {
                    // For damage taken, a factor at or above s_ThousandBase is logged as a debuff
                    // with no icon; below it, the team gets a DAMAGED_DOWN icon for
                    // m_TimeModeCount, passed with the current frame count.
                    if (m_StateData.StateParameter3 >= TGlobal.s_ThousandBase)
                    {
                        //debuff
                        TDebug.Log("player damaged debuff..." + "mul " + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds");
                    }
                    else
                    {
                        //buff
                        TDebug.Log("player damaged buff..." + "mul " + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds");
                        TTeamBuffAgent.Instance.ShowBuff(TGlobalEnum.BUFF_TYPE.DAMAGED_DOWN, m_TimeModeCount, Time.frameCount);
                    }
                }
                else if (m_StateData.StateParameter2 == 2) //加減
                {
                    if (m_StateData.StateParameter4 == 1)
                    {
                        //add
                        TDebug.Log("player damaged..." + "add" + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds left");
                    }
                    else if (m_StateData.StateParameter4 == 2)
                    {
                        //sub
                        TDebug.Log("player damaged..." + "sub" + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds left");
                    }
                }
            }
            else if (m_StateData.TargetType == 2) //Enemy
            {
                if (m_StateData.StateParameter2 == 1) //*
                {
                    if (m_StateData.StateParameter3 >= TGlobal.s_ThousandBase)
                    {
                        //debuff
                        TDebug.Log("enemy damaged debuff..." + "mul " + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds");
                    }
                    else
                    {
                        //buff
                        TDebug.Log("enemy damaged buff..." + "mul " + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds");
                        // TargetParameter1 is read as an enemy-selection code; the monster icon
                        // appears only when it selects ALL.
                        TGlobalEnum.TARGET_ENEMY_PARAMETER targetType = (TGlobalEnum.TARGET_ENEMY_PARAMETER)m_StateData.TargetParameter1;
                        if (targetType == TGlobalEnum.TARGET_ENEMY_PARAMETER.ALL)
                        {
                            TEnemyManager.Instance.ShowAllMonsterBuff(TGlobalEnum.BUFF_TYPE.DAMAGED_DOWN, m_TimeModeCount, Time.frameCount);
                        }
                    }
                }
                else if (m_StateData.StateParameter2 == 2) //加減
                {
                    if (m_StateData.StateParameter4 == 1)
                    {
                        //add
                        TDebug.Log("enemy damaged..." + "add" + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds left");
                    }
                    else if (m_StateData.StateParameter4 == 2)
                    {
                        //sub
                        TDebug.Log("enemy damaged..." + "sub" + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds left");
                    }
                }
            }
            else if (m_StateData.TargetType == 3) //Symbol
            {
            }
            else if (m_StateData.TargetType == 4) //Board
            {
            }
        }
        else if (m_StateData.StateParameter1 == 2)  //ATK
        {
            if (m_StateData.TargetType == 1) //Role
            {
                if (m_StateData.StateParameter2 == 1) //%
                {
                    // For ATK the comparison runs the other way: at or above s_ThousandBase shows
                    // ATK_UP for the team, and below it shows nothing.
                    if (m_StateData.StateParameter3 >= TGlobal.s_ThousandBase)
                    {
                        TTeamBuffAgent.Instance.ShowBuff(TGlobalEnum.BUFF_TYPE.ATK_UP, m_TimeModeCount, Time.frameCount);
                    }
                    else
                    {
                    }
                }
                else if (m_StateData.StateParameter2 == 2) //加減
                {
                    if (m_StateData.StateParameter4 == 1)
                    {
                        //add
                        TDebug.Log("player atk..." + "add" + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds left");
                    }
                    else if (m_StateData.StateParameter4 == 2)
                    {
                        //sub
                        TDebug.Log("player atk..." + "sub" + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds left");
                    }
                }
            }
            else if (m_StateData.TargetType == 2) //Enemy
            {
                if (m_StateData.StateParameter2 == 1) //%
                {
                    if (m_StateData.StateParameter3 >= TGlobal.s_ThousandBase)
                    {
                        //buff
                        TDebug.Log("enemy atk buff..." + "mul " + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds");
                    }
                    else
                    {
                        //debuff
                        TDebug.Log("enemy atk debuff..." + "mul " + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds");
                        // Enemy ATK below s_ThousandBase shows ATK_DOWN on all monsters, again
                        // only when TargetParameter1 is ALL.
                        TGlobalEnum.TARGET_ENEMY_PARAMETER targetType = (TGlobalEnum.TARGET_ENEMY_PARAMETER)m_StateData.TargetParameter1;
                        if (targetType == TGlobalEnum.TARGET_ENEMY_PARAMETER.ALL)
                        {
                            TEnemyManager.Instance.ShowAllMonsterBuff(TGlobalEnum.BUFF_TYPE.ATK_DOWN, m_TimeModeCount, Time.frameCount);
                        }
                    }
                }
                else if (m_StateData.StateParameter2 == 2) //加減
                {
                    if (m_StateData.StateParameter4 == 1)
                    {
                        //add
                        TDebug.Log("enemy damaged..." + "add" + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds left");
                    }
                    else if (m_StateData.StateParameter4 == 2)
                    {
                        //sub
                        TDebug.Log("enemy damaged..." + "sub" + m_StateData.StateParameter3 + "," + m_TimeModeCount + " rounds left");
                    }
                }
            }
            else if (m_StateData.TargetType == 3) //Symbol
            {
            }
            else if (m_StateData.TargetType == 4) //Board
            {
            }
        }
    }
    #endregion
}
