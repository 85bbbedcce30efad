/*
 * Active skill that heals a target or raises its defense. DoIt branches on SkillParameter1:
 * RECOVER goes to CheckRecover and DEF goes to CheckDEF. Both choose the amount by the mode in
 * SkillParameter2. SkillParameter3 is either a fixed value or per-thousand, computed as a float
 * divided by 1000 and truncated to an integer. Player-side targets act on TBattle.Instance's
 * battle data, while other targets must be TEnemyMonster and act on that enemy.
 */
using UnityEngine;

public class TSkillDefRecover : TSkillActive
{

    public enum PARAMETER_ONE
    { 
        NONE=0,
        RECOVER,
        DEF,
        MAX
    };
    /// <summary>
    /// These are the modes that CheckRecover reads from SkillParameter2.
    /// </summary>
    public enum PARAMETER_ONE_TWO
    { 
        NONE=0,
        ATK,
        FIXED,
        HPMAX,
        HPMAX_FIXED,
        MAX,
    };
    /// <summary>
    /// These are the modes that CheckDEF reads from SkillParameter2.
    /// </summary>
    public enum PARAMETER_TWO_TWO
    { 
        NONE=0,
        HP,
        HPMAX,
        FIXED,
        MAX,
    };
    ~TSkillDefRecover()
    {

    }
    protected void CheckDEF(TBattleRoleBase iTargetRole)
    {
        int defValue = 0;
        if (m_SkillData.SkillParameter2 == (int)PARAMETER_TWO_TWO.HP)
        {
            // The float division is truncated. For example, HP 850 with SkillParameter3 150 gives
            // 127.5, which becomes 127.
            defValue = (int)(iTargetRole.BattleRoleData.m_HP * (m_SkillData.SkillParameter3 / 1000f));
        }
        else if (m_SkillData.SkillParameter2 == (int)PARAMETER_TWO_TWO.HPMAX)
        {
            defValue = (int)(iTargetRole.BattleRoleData.m_MaxHP * (m_SkillData.SkillParameter3 / 1000f));
        }
        else if (m_SkillData.SkillParameter2 == (int)PARAMETER_TWO_TWO.FIXED)
        {
            defValue = m_SkillData.SkillParameter3;
        }
        else
        {
            TDebug.Warning("狀態技能 ID : " + m_ID+"參數2設定錯誤");
            return;
        }
        // A RESIDENT buff carrying defValue is added to the DEF property below.
        TAddSubProperty addSubProperty = new TAddSubProperty(this, TPropertyBase.BUFF_TYPE.RESIDENT); 
        addSubProperty.SetValue(defValue);
     
        if (iTargetRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
        {
            // A player-side target buffs TBattle.Instance's shared data, not the target's own
            // BattleRoleData.
            TBattle.Instance.BattleRoleData.AddBuff(TGlobalEnum.BATTLE_PROPERTY.DEF, addSubProperty);
            
        }
        else
        {
            TEnemyMonster enemy = iTargetRole as TEnemyMonster;
            // An enemy-side target that is not a TEnemyMonster receives no buff.
            if (enemy == null)
                return;
            enemy.BattleRoleData.AddBuff(TGlobalEnum.BATTLE_PROPERTY.DEF, addSubProperty);
        }

        
        
    }
    protected void CheckRecover(TBattleRoleBase iTargetRole)
    {
        int recoverValue = 0;
        if (m_SkillData.SkillParameter2 == (int)PARAMETER_ONE_TWO.ATK)
        {
            if (m_OwnerRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
            {
                // Players scale BASE_ATK and enemies scale ATK. For example, BASE_ATK 400 with
                // SkillParameter3 500 heals 200.
                recoverValue = (int)(m_OwnerRole.BattleRoleData.GetValue( TGlobalEnum.BATTLE_PROPERTY.BASE_ATK) * (m_SkillData.SkillParameter3 / 1000f));
            }else
            {
                recoverValue = (int)(m_OwnerRole.BattleRoleData.GetValue( TGlobalEnum.BATTLE_PROPERTY.ATK) * (m_SkillData.SkillParameter3 / 1000f));
            }
            
        }
        else if (m_SkillData.SkillParameter2 == (int)PARAMETER_ONE_TWO.FIXED)
        {
            recoverValue = m_SkillData.SkillParameter3;
        }
        else if (m_SkillData.SkillParameter2 == (int)PARAMETER_ONE_TWO.HPMAX)
        {
            // For a player-side target, max HP comes from TBattle.Instance, not from the target.
            if (iTargetRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
            {
                recoverValue = (int)(TBattle.Instance.BattleRoleData.m_MaxHP * (m_SkillData.SkillParameter3 / 1000f));
            }else
            {
                recoverValue = (int)(iTargetRole.BattleRoleData.m_MaxHP * (m_SkillData.SkillParameter3 / 1000f));
            }
                        
        }
        else if (m_SkillData.SkillParameter2 == (int)PARAMETER_ONE_TWO.HPMAX_FIXED)
        {
            if (iTargetRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
            {
                // Tops HP up to a share of max HP. For example, max HP 1000 with SkillParameter3
                // 800 and HP 650 gives 150, and an HP already above 800 gives 0.
                recoverValue = (int)(TBattle.Instance.BattleRoleData.m_MaxHP * (m_SkillData.SkillParameter3 / 1000f));
                recoverValue -= TBattle.Instance.BattleRoleData.m_HP;
                recoverValue=Mathf.Max(0,recoverValue);
            }else
            {
                recoverValue = (int)(iTargetRole.BattleRoleData.m_MaxHP * (m_SkillData.SkillParameter3 / 1000f));
                recoverValue -= iTargetRole.BattleRoleData.m_HP;
                recoverValue=Mathf.Max(0,recoverValue);
            }
                        
        }else
        {
            // An unknown mode warns and returns before any healing is applied.
            TDebug.Warning("狀態技能 ID : " + m_ID+"參數2設定錯誤");
            return;
        }
        if (iTargetRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
        {
            TBattle.Instance.RecoverByActiveSkill(recoverValue);
            
        }
        else
        {
            TEnemyMonster enemy = iTargetRole as TEnemyMonster;
            // An enemy-side target that is not a TEnemyMonster is not healed.
            if (enemy == null)
                return;
            
            enemy.RecoverByActiveSkill(recoverValue);
            // effect
            TBattleEffectManager.Instance.RecoverEffect(enemy.GetRecoverVP());
        }
        
               
    }
    public override void DoIt(TBattleRoleBase iTarget)
    {
        if (iTarget == null)
        {
            TDebug.Log("Def Recover Skill Target is null");
            return;
        }
        if (m_SkillData.SkillParameter1 == ((int)PARAMETER_ONE.RECOVER))
        {
            CheckRecover(iTarget);
        }
        else if (m_SkillData.SkillParameter1 == ((int)PARAMETER_ONE.DEF))
        {
            CheckDEF(iTarget);
        }
        else 
        {
            // The warning prints StateID, not the skill id.
            TDebug.Warning("狀態技能 ID : " + m_SkillData.StateID+"參數1設定錯誤");
            return;
        }
    }
}
