/*
 * Heals after an attack. DoIt checks that the owner has an attack target and that its current
 * attack mode matches StateParameter1. SuckBlood then turns either a per-thousand share of the
 * owner's last target damage or a fixed amount into a timed additive buff. Player-side owners put
 * that buff on TBattle.Instance as SUCKING_BLOOD; enemy-side owners put it on the passed target as
 * RECOVER.
 */
using UnityEngine;

public class TPassiveAtkFeedback : TPassiveBase
{
    /// <summary>
    /// StateParameter1 codes: ALL needs any attack mode above NONE, while NORMAL and SKILL need
    /// that flag set in AtkkMode.
    /// </summary>
    public enum PARAMETER_ONE : int
    {
        NONE = 0,
        ALL,
        NORMAL,
        SKILL,
        MAX
    }

    public enum PARAMETER_TWO : int
    {
        NONE = 0,
        BLOOD,
        MAX
    }

    public enum PARAMETER_THREE : int
    {
        NONE = 0,
        MULTIPLY,
        FIXED,
        MAX
    }
    #region OPERATION
    public TPassiveAtkFeedback(){}
    ~TPassiveAtkFeedback(){}
    #endregion

    #region PROPCESS
    protected void SuckBlood(TBattleRoleBase iTargetRole)
    {
        int iNowRecover = 0;
        // The ratio is per thousand and truncated: damage 1234 with StateParameter4 = 150 gives
        // 185.
        if (m_StateData.StateParameter3 == 1)  //by percentage(of attack damage)
        {
            iNowRecover = (int)(m_OwnerRole.BattleRoleData.m_TargetDamage * (m_StateData.StateParameter4 / 1000.0f));
            TDebug.Log("suck blood..." + "dmg " + m_OwnerRole.BattleRoleData.m_TargetDamage + ",ratio " + m_StateData.StateParameter4);
        }
        else if (m_StateData.StateParameter3 == 2) //fix value
        {
            iNowRecover = m_StateData.StateParameter4;
            TDebug.Log("suck blood..." + "fixed " + m_StateData.StateParameter4);
        }
        else
        {
            // An unknown StateParameter3 only warns; iNowRecover stays 0 and a zero-value buff is
            // still added.
            TDebug.Warning("狀態技能 ID : " + m_StateData.StateID + "參數3設定錯誤");
        }

        TPropertyBase buff = ScriptableObject.CreateInstance<TAddSubProperty>();
        buff.Owner = this;
        buff.BuffOwner = m_OwnerRole;
        buff.e_Type = (TPropertyBase.BUFF_TYPE)m_StateData.StateCount;
        buff.SetValue(iNowRecover);
        buff.TimeMode = (TGlobalEnum.TIME_MODE)m_StateData.TimeMode;
        buff.TimesLeft = m_TimeModeCount;
        if (m_OwnerRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
        {
            TBattle.Instance.BattleRoleData.AddBuff(TGlobalEnum.BATTLE_PROPERTY.SUCKING_BLOOD, buff);
        }
        else
        {
            iTargetRole.BattleRoleData.AddBuff(TGlobalEnum.BATTLE_PROPERTY.RECOVER, buff);
        }
    }

    public override void DoIt(TBattleRoleBase iTarget)
    {
        if (iTarget == null)
        {
            TDebug.Log("AtkFeedback Skill Target is null");
            return;
        }
        // Both the passed target and the owner's AtkTarget must be set, although SuckBlood reads
        // only the owner's stored damage.
        if (m_OwnerRole.AtkTarget == null)
        {
            TDebug.Log("AtkFeedback Skill Atk Target is null");
            return;
        }

        // The final warning fires both for an unknown StateParameter1 and when the required mode
        // flag is absent, so a NORMAL-only row also logs it whenever AtkkMode lacks NORMAL.
        if (m_StateData.StateParameter1 == 1 && m_OwnerRole.AtkkMode > TGlobalEnum.ATK_MODE.NONE)   //all attack
        {
            if (m_StateData.StateParameter2 == 1)
            {
                SuckBlood(iTarget);
            }
            else
            {
                TDebug.Warning("狀態技能 ID : " + m_StateData.StateID + "參數2設定錯誤");
            }
        }
        else if (m_StateData.StateParameter1 == 2 && TCoreTools.Has<TGlobalEnum.ATK_MODE>(m_OwnerRole.AtkkMode, TGlobalEnum.ATK_MODE.NORMAL))   //normal attack
        {
            if (m_StateData.StateParameter2 == 1)
            {
                SuckBlood(iTarget);
            }
            else
            {
                TDebug.Warning("狀態技能 ID : " + m_StateData.StateID + "參數2設定錯誤");
            }
        }
        else if (m_StateData.StateParameter1 == 3 && TCoreTools.Has<TGlobalEnum.ATK_MODE>(m_OwnerRole.AtkkMode, TGlobalEnum.ATK_MODE.SKILL))   //skill attack
        {
            if (m_StateData.StateParameter2 == 1)
            {
                SuckBlood(iTarget);
            }
            else
            {
                TDebug.Warning("狀態技能 ID : " + m_StateData.StateID + "參數2設定錯誤");
            }
        }
        else
        {
            TDebug.Warning("狀態技能 ID : " + m_StateData.StateID + "參數1設定錯誤");
        }
    }
    #endregion
}
