/*
 * Active skill that deals damage. Run registers the skill as TTacticsConsultant's active attack
 * skill and then runs the base targeting. DoIt takes the element from SkillParameter1: 1 to 5 each
 * pick an element plus a sound, an effect and a damage delay, while 0 and 6 mean no element. It
 * computes damage with CheckDamage. Damage to a player-side target goes through TBattle. For other
 * targets the damage is added to the owner's m_TargetDamage and then applied to the enemy
 * SkillParameter5 times. CalculateDamage repeats the same computation with only a log line.
 * CheckDamage picks a base amount by SkillParameter2, with SkillParameter3 as per-thousand or
 * fixed, subtracts defense through CheckDEF, and passes the result to TFormula.AttackPower with
 * the attacker and target elements.
 */
using UnityEngine;

public class TSkillAtkDamage : TSkillActive
{
    /// <summary>
    /// SkillParameter2 is compared against these values in CheckDamage to choose what the base
    /// damage is taken from.
    /// </summary>
    public enum PARAMETER_TWO
    { 
        NONE=0,
        ATK,
        FIXEDVALUE,
        HP_MAX,
        HP,
        HP_DOWN_MAX,
        HP_DOWN_FIXED,
        CURRENT_HP,
        MAX,
    };
    /// <summary>
    /// Only DEF makes CheckDEF subtract the target's defense. NODEF or any other SkillParameter4
    /// value keeps the raw amount.
    /// </summary>
    public enum PARAMETER_FOUR
    { 
        NONE=0,
        DEF,
        NODEF,
        MAX,
    }
    public override void Run()
    {
        // The registration is already in place when base.Run starts targeting.
        TTacticsConsultant.Instance.m_ActiveAtkSkill = this;

        base.Run();
    }

    public override void DoIt(TBattleRoleBase iTarget)
    {
        if (iTarget == null)
        {
            TDebug.Log("Atk Damage Skill Target is null");
            return;
        }
        

        // AtkTarget is set before SkillParameter1 is checked, so it stays set even when the
        // warning branch below returns without dealing damage.
        m_OwnerRole.AtkTarget = iTarget;

        int damage = 0;
        // The element branches set this delay. It stays 0 for the non-elemental branch and goes to
        // each feedback hit below.
        float elementEffectDelay=0;

        // 元素一般是增加對元素的破壞力, 無屬性是對道具增加破壞力
        // me     target
        // fire frog woodbox
        if (m_SkillData.SkillParameter1 == 1)
        {
            // FIRE is the attacking element, and the target's own attribute is the defending one.
            // TFormula.AttackPower combines the two.
            damage = CheckDamage(iTarget, TGlobalEnum.ATTRIBUTE_TYPE.FIRE, iTarget.BattleRoleData.e_Attribute);

            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02019.ToString(), 1);
            TBattleEffectManager.Instance.PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.FIRE, TBattleParameter.EffectFinish);
            elementEffectDelay=TGlobal.s_FireSkillDmgDelay;
        }
        else if (m_SkillData.SkillParameter1 == 2)
        {
            damage = CheckDamage(iTarget, TGlobalEnum.ATTRIBUTE_TYPE.WATER, iTarget.BattleRoleData.e_Attribute);

            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02020.ToString(), 1);
            TBattleEffectManager.Instance.PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.WATER, TBattleParameter.EffectFinish);
            elementEffectDelay=TGlobal.s_WaterSkillDmgDelay;
        }
        else if (m_SkillData.SkillParameter1 == 3)
        {
            damage = CheckDamage(iTarget, TGlobalEnum.ATTRIBUTE_TYPE.WOOD, iTarget.BattleRoleData.e_Attribute);

            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02021.ToString(), 1);
            TBattleEffectManager.Instance.PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.WOOD, TBattleParameter.EffectFinish);
            elementEffectDelay=TGlobal.s_WoodSkillDmgDelay;
        }
        else if (m_SkillData.SkillParameter1 == 4)
        {
            damage = CheckDamage(iTarget, TGlobalEnum.ATTRIBUTE_TYPE.LIGHT, iTarget.BattleRoleData.e_Attribute);

            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02022.ToString(), 1);
            TBattleEffectManager.Instance.PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.LIGHT, TBattleParameter.EffectFinish);
            elementEffectDelay=TGlobal.s_LightSkillDmgDelay;
        }
        else if (m_SkillData.SkillParameter1 == 5)
        {
            damage = CheckDamage(iTarget, TGlobalEnum.ATTRIBUTE_TYPE.DARK, iTarget.BattleRoleData.e_Attribute);

            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02023.ToString(), 1);
            TBattleEffectManager.Instance.PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.DARK, TBattleParameter.EffectFinish);
            elementEffectDelay=TGlobal.s_DarkSkillDmgDelay;
        }
        else if (m_SkillData.SkillParameter1 == 6 || m_SkillData.SkillParameter1 == 0)
        {
            // 現在章節3的第10關會找到旗子怪物BOSS，進入先制攻擊階段無主動技能，在此檢查並執行先制攻擊。
            if (iTarget.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
            {
                TEnemyMonster enemy = m_OwnerRole as TEnemyMonster;
                if (enemy != null)
                {
                    enemy.SkillPreAttack();
                }
            }
            // 元素是 6 則是沒有屬性傷害的武器
            damage = CheckDamage(iTarget, TGlobalEnum.ATTRIBUTE_TYPE.MAX, iTarget.BattleRoleData.e_Attribute);
        }
        else
        {
            TDebug.Warning("[攻擊傷害技能] 狀態技能 ID : " + m_SkillData.SkillID + "參數1設定錯誤");
            return;
        }


        
        
        
        // A player-side target takes a single hit through TBattle.Damage with the owner as the
        // source. SkillParameter5 is not used on this path.
        if (iTarget.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
	    {
            TBattle.Instance.Damage(m_OwnerRole, damage);
		    
		}else
        {
            // Damage is set to 0 before it is added below, so in these modes both the running
            // total and every hit in the loop use 0.
            if (TBattle.Instance.m_IsAutoPlaySkill ||TBattle.Instance.m_IsUseDebugPlaySkill)
            {
                // 自動進行回合時需 伏兵技的特別考處理：傷害給 enemy，但顯示 0。
                damage = 0;
            }
            // The damage is added once, however many hits SkillParameter5 asks for.
            m_OwnerRole.BattleRoleData.m_TargetDamage += damage;
            TDebug.Log("accu skill dmg:"+m_OwnerRole.BattleRoleData.m_TargetDamage);

            // 因為邏輯影響無法兩個函數一起呼叫
            TEnemyMonster enemy = iTarget as TEnemyMonster;
            if (enemy == null)
                return;
            // An enemy already at 0 HP gets no hits, but its damage was already added to the total
            // above.
            if (enemy.BattleRoleData.m_HP == 0)
            {
                TDebug.Log("Skill AtkDamage Target is Enemy and Hp = 0");
                return;
            }
            // SkillParameter5 is the hit count, and 0 or a negative value gives no hits. Each hit
            // receives SkillParameter1 cast straight to ATTRIBUTE_TYPE.
            for (int i=0;i<m_SkillData.SkillParameter5;i++)
            {
                enemy.DamageByFeedbackWithDelay(damage, (TGlobalEnum.ATTRIBUTE_TYPE)m_SkillData.SkillParameter1,elementEffectDelay);
            
            
                // HP is read after this hit's call. For example, HP 30 with damage 30 gives 0,
                // which marks the owner (if it is a TBattleMember) as having killed with a skill.
                int currentHP = enemy.BattleRoleData.m_HP;
                if (currentHP - damage <= 0)
                {
                    TBattleMember member = m_OwnerRole as TBattleMember;
                    if (member != null)
                    {
                        member.IsUseSkillkillEnemy = true;
                    }
                }
            }
		}


    }
    /// <summary>
    /// Uses the same element mapping as DoIt, with no sound, effect or state changes. A null
    /// monster returns 0, and an unknown SkillParameter1 returns 0 without a warning.
    /// </summary>
    public int CalculateDamage(TEnemyMonster iMonster)
    {
        if (iMonster == null)
            return 0;
        int damage = 0;
        // 元素一般是增加對元素的破壞力, 無屬性是對道具增加破壞力
        // me     target
        // fire frog woodbox
        if (m_SkillData.SkillParameter1 == 1)
        {
            damage = CheckDamage(iMonster, TGlobalEnum.ATTRIBUTE_TYPE.FIRE, iMonster.BattleRoleData.e_Attribute);
        }
        else if (m_SkillData.SkillParameter1 == 2)
        {
            damage = CheckDamage(iMonster, TGlobalEnum.ATTRIBUTE_TYPE.WATER, iMonster.BattleRoleData.e_Attribute);
        }
        else if (m_SkillData.SkillParameter1 == 3)
        {
            damage = CheckDamage(iMonster, TGlobalEnum.ATTRIBUTE_TYPE.WOOD, iMonster.BattleRoleData.e_Attribute);
        }
        else if (m_SkillData.SkillParameter1 == 4)
        {
            damage = CheckDamage(iMonster, TGlobalEnum.ATTRIBUTE_TYPE.LIGHT, iMonster.BattleRoleData.e_Attribute);
        }
        else if (m_SkillData.SkillParameter1 == 5)
        {
            damage = CheckDamage(iMonster, TGlobalEnum.ATTRIBUTE_TYPE.DARK, iMonster.BattleRoleData.e_Attribute);
        }
        else if (m_SkillData.SkillParameter1 == 6 || m_SkillData.SkillParameter1 == 0)
        {
            // 元素是 6 則是沒有屬性傷害的武器
            damage = CheckDamage(iMonster, TGlobalEnum.ATTRIBUTE_TYPE.MAX, iMonster.BattleRoleData.e_Attribute);
        }
        TDebug.Log("skill [" + m_SkillData.SkillID + "] attack [" + iMonster.EnemyData.MonsterID + "] cause dmg " + damage);
        return damage;
    }
    /// <summary>
    /// 計算被攻擊後產生的扣除傷害
    /// </summary>
    /// <param name="iDamage">Damage.</param>
    /// <param name="iDef">Def.</param>
    protected int CheckDEF(int iDamage, int iDef)
    {
        // Example: damage 120 against DEF 50 in DEF mode gives 70. Damage 30 against DEF 50 gives
        // -20, which becomes 1 for a player-side owner and 0 for any other owner.
        int getValue = iDamage;
        if (m_SkillData.SkillParameter4 == (int)PARAMETER_FOUR.DEF)
        {
            getValue -= iDef;      
        }

        // 需求需要改變, 因為玩家怪物的傷害最小不能為 0, 但是敵人是可以為 0
        if (m_OwnerRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
        {
            // The floor depends on the owner's side, not the target's.
            getValue = Mathf.Max(getValue, 1);
        }
        else
        {
            getValue = Mathf.Max(getValue, 0);
        }
        return getValue;
    }

    protected int CheckDamage( TBattleRoleBase iTarget ,
        TGlobalEnum.ATTRIBUTE_TYPE iAttacker, TGlobalEnum.ATTRIBUTE_TYPE iDamager)
    {
        int base_damge = 0;
        if (m_SkillData.SkillParameter2 == (int)PARAMETER_TWO.ATK)
        {
            int atk=0;
            if (m_OwnerRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
            {
                // Players scale BASE_ATK and enemies scale ATK. The multiply runs before the
                // integer divide, so BASE_ATK 500 with SkillParameter3 1500 gives 750, and the
                // fraction is truncated.
                atk=m_OwnerRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.BASE_ATK) * m_SkillData.SkillParameter3 / 1000;
                TDebug.Log("Skill Atk:"+atk);
                
            }else
            {
                atk=m_OwnerRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK) * m_SkillData.SkillParameter3 / 1000;
            }
            base_damge = CheckDEF(atk, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
           
        }
        else if (m_SkillData.SkillParameter2 == (int)PARAMETER_TWO.FIXEDVALUE)
        {
            // FIXEDVALUE takes SkillParameter3 itself as the amount before defense.
            base_damge = CheckDEF(m_SkillData.SkillParameter3, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (m_SkillData.SkillParameter2 == (int)PARAMETER_TWO.HP_MAX)
        {
            // Based on the target's maximum HP. For example, m_MaxHP 2000 with SkillParameter3 100
            // gives 200 before defense.
            int hpMax = iTarget.BattleRoleData.m_MaxHP * m_SkillData.SkillParameter3 / 1000;
            base_damge=CheckDEF(hpMax, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (m_SkillData.SkillParameter2 == (int)PARAMETER_TWO.HP)
        {
            // Based on the target's current HP at the moment this skill runs.
            int hp = iTarget.BattleRoleData.m_HP * m_SkillData.SkillParameter3 / 1000;
            base_damge = CheckDEF(hp, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (m_SkillData.SkillParameter2 == (int)PARAMETER_TWO.HP_DOWN_MAX)
        {
            // Deals enough to bring current HP down to a per-thousand share of the HP property.
            // For example, HP property 1000 with SkillParameter3 300 gives 300, and current HP 800
            // then gives a base of 500. If current HP is already at or below that share, the base
            // is 0.
            int hpdown = iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.HP) * m_SkillData.SkillParameter3 / 1000;

            hpdown = iTarget.BattleRoleData.m_HP - hpdown;
            hpdown = Mathf.Max(0, hpdown);
            base_damge = CheckDEF(hpdown, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
            
        }
        else if (m_SkillData.SkillParameter2 == (int)PARAMETER_TWO.HP_DOWN_FIXED)
        {
            // Brings HP down to the fixed value SkillParameter3. For example, HP 800 with
            // SkillParameter3 200 gives a base of 600, and HP at or below 200 gives 0.
            int fixedHp=iTarget.BattleRoleData.m_HP - m_SkillData.SkillParameter3;
            fixedHp=Mathf.Max(0, fixedHp);
            base_damge = CheckDEF(fixedHp, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (m_SkillData.SkillParameter2 == (int)PARAMETER_TWO.CURRENT_HP)
        {
            // This mode reads HP from TBattle.Instance, not from the target, and scales it per
            // thousand.
            int currentHP=TBattle.Instance.BattleRoleData.m_HP * m_SkillData.SkillParameter3 / 1000;
            base_damge = CheckDEF(currentHP, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
            
        }
        else
        {
            // An unknown mode returns 0 before AttackPower is called. The warning prints StateID,
            // not the skill id.
            TDebug.Warning("狀態技能 ID : " + m_SkillData.StateID + "參數2設定錯誤");
            return 0;
        }
        // Defense is subtracted before the element formula runs, so AttackPower works on the
        // amount left after defense.
        return TFormula.AttackPower(iAttacker, iDamager, base_damge);
    }
}
