/*
 * Deals passive damage to a target role. DoIt maps StateParameter1 to the attacker's element.
 * CheckDamage derives a raw amount from StateParameter2 and StateParameter3 and passes it through
 * CheckDEF. Depending on StateParameter5, it then either queues the amount as a SACRIFICE buff
 * after the attribute formula or writes it into the target's fixed-damage property.
 */
using UnityEngine;

public class TPassiveAttack : TPassiveBase
{
    /// <summary>
    /// StateParameter2 bases in the order CheckDamage tests them: owner ATK, fixed value, target
    /// max HP, target current HP, and current HP minus a fixed amount.
    /// </summary>
    public enum PARAMETER_TWO : int
    {
        NONE = 0,
        ATK,
        FIXEDVALUE,
        HP_MAX,
        HP,
        HP_DOWN,
        MAX
    }

    /// <summary>
    /// StateParameter4 codes; only DEF (1) subtracts defense in CheckDEF, and every other value
    /// skips it.
    /// </summary>
    public enum PARAMETER_FOUR : int
    {
        NONE = 0,
        DEF,
        NODEF,
        MAX
    }
    #region OPERATION
    public TPassiveAttack()
    {}
    ~TPassiveAttack(){}
    #endregion

    #region PROPCESS
    /// <summary>
    /// Subtracts iDef only when StateParameter4 is 1, then floors the result at 1 for a player-side
    /// owner and at 0 otherwise, so 300 damage against 350 defense ends at 1 or 0.
    /// </summary>
    protected int CheckDEF(int iDamage, int iDef)
    {
        int nowDamage = iDamage;

        if (m_StateData.StateParameter4 == 1) //1:有防禦 2:無防禦
        {
            nowDamage -= iDef;
        }

        //傷害最低修正
        if (m_OwnerRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
        {
            nowDamage = Mathf.Max(nowDamage, 1);
        }
        else
        {
            nowDamage = Mathf.Max(nowDamage, 0);
        }

        return nowDamage;
    }

    protected void CheckDamage(TBattleRoleBase iRole, TGlobalEnum.ATTRIBUTE_TYPE iAttacker, TGlobalEnum.ATTRIBUTE_TYPE iDamager)
    {
        int nowDamage = 0;
        if (m_StateData.StateParameter2 == 1)  //1: atk
        {
            // Per-thousand ratio with integer division: ATK 2000 and StateParameter3 1500 give
            // 3000 before defense.
            nowDamage = (m_OwnerRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK) * m_StateData.StateParameter3) / 1000;
            nowDamage = CheckDEF(nowDamage, iRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (m_StateData.StateParameter2 == 2)  //2: fix value
        {
            nowDamage = CheckDEF(m_StateData.StateParameter3, iRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (m_StateData.StateParameter2 == 3)  //3: hp max %
        {
            nowDamage = (iRole.BattleRoleData.m_MaxHP * m_StateData.StateParameter3) / 1000;
            nowDamage = CheckDEF(nowDamage, iRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (m_StateData.StateParameter2 == 4)  //4: hp %
        {
            nowDamage = (iRole.BattleRoleData.m_HP * m_StateData.StateParameter3) / 1000;
            nowDamage = CheckDEF(nowDamage, iRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (m_StateData.StateParameter2 == 5)  //5: hp - fix value
        {
            // Aims to leave the target at StateParameter3 HP before defense, e.g. HP 5000 and
            // StateParameter3 1 give 4999; HP at or below that value gives 0.
            nowDamage = iRole.BattleRoleData.m_HP - m_StateData.StateParameter3;
            nowDamage = Mathf.Max(0, nowDamage);
            nowDamage = CheckDEF(nowDamage, iRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else
        {
            TDebug.Warning("狀態技能 ID : " + m_StateData.StateID + "參數2設定錯誤");
            return;
        }

        // StateParameter5 of 0 queues a timed SACRIFICE buff with the attribute formula applied
        // after defense. Any other value skips both the formula and the buff and only sets the
        // target's fixed-damage value, which does nothing when that property is null.
        if (m_StateData.StateParameter5 == 0)
        {
            TPropertyBase buff = ScriptableObject.CreateInstance<TAddSubProperty>();
            buff.Owner = this;
            buff.BuffOwner = m_OwnerRole;
            buff.e_Type = (TPropertyBase.BUFF_TYPE)m_StateData.StateCount;
            buff.TimeMode = (TGlobalEnum.TIME_MODE)m_StateData.TimeMode;
            buff.TimesLeft = m_TimeModeCount;
            
            nowDamage = TFormula.AttackPower(iAttacker, iDamager,  nowDamage);
            TDebug.Log("passive attack dmg " + nowDamage);
            buff.SetValue(nowDamage);
            iRole.BattleRoleData.AddBuff(TGlobalEnum.BATTLE_PROPERTY.SACRIFICE, buff);
        }
        else    //fixed damage
        {
            TBattleProperty prop = iRole.BattleRoleData.FixedDamageProperty;
            if (prop != null)
            {
                prop.SetValue(nowDamage);
                TDebug.Log("set fixed damage " + nowDamage);
            }
        }       
    }

    public override void DoIt(TBattleRoleBase iTarget)
    {
        if (iTarget == null)
        {
            TDebug.Log("Attack Skill Target is null");
            return;
        }

        if (m_StateData.StateParameter1 == 1)   //fire
        {
            CheckDamage(iTarget, TGlobalEnum.ATTRIBUTE_TYPE.FIRE, iTarget.BattleRoleData.e_Attribute);
        }
        else if (m_StateData.StateParameter1 == 2)  //water
        {
            CheckDamage(iTarget, TGlobalEnum.ATTRIBUTE_TYPE.WATER, iTarget.BattleRoleData.e_Attribute);
        }
        else if (m_StateData.StateParameter1 == 3)  //wood
        {
            CheckDamage(iTarget, TGlobalEnum.ATTRIBUTE_TYPE.WOOD, iTarget.BattleRoleData.e_Attribute);
        }
        else if (m_StateData.StateParameter1 == 4)  //light
        {
            CheckDamage(iTarget, TGlobalEnum.ATTRIBUTE_TYPE.LIGHT, iTarget.BattleRoleData.e_Attribute);
        }
        else if (m_StateData.StateParameter1 == 5)  //dark
        {
            CheckDamage(iTarget, TGlobalEnum.ATTRIBUTE_TYPE.DARK, iTarget.BattleRoleData.e_Attribute);
        }
        else if (m_StateData.StateParameter1 == 6)  //absolute
        {
            // Absolute damage passes ATTRIBUTE_TYPE.MAX as the attacker's element to
            // TFormula.AttackPower.
            CheckDamage(iTarget, TGlobalEnum.ATTRIBUTE_TYPE.MAX, iTarget.BattleRoleData.e_Attribute);
        }
        else
        {
            TDebug.Warning("狀態技能 ID : " + m_StateData.StateID + "參數1設定錯誤");
        }
    }
    #endregion
}
