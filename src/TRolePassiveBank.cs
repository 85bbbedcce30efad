/*
 * Queues role passive effects and carries them out one at a time. Each entry pairs the acting role
 * with six integer parameters: the first chooses damage, recovery, next symbol, cooldown or
 * skill-lock handling, and the others change meaning with it. Callers add entries, call Perform
 * for the head of the queue, then call Next to drop it and learn whether more remain. Perform
 * clears s_IsRolePassivePerformFinished, and the branches that start no attack set it again.
 * Skill-lock targets go through DoSkill, which relies on CheckDamage and CheckDEF for the number.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Holds one queued passive effect: the acting role and six raw parameters, decoded by
/// TRolePassiveBank.Perform, DoSkill and CheckDamage according to m_Parameter1.
/// </summary>
public class TRolePassiveData : ScriptableObject
{
    public TBattleRoleBase m_Role;        //這個角色
    //參數1 : 主要動作 ( 1:發動傷害 2:回復 3:指定符號 4:技能CD 5:鎖定技能)
    //參數2 : 判斷方式
    public int m_Parameter1;
    public int m_Parameter2;
    public int m_Parameter3;
    public int m_Parameter4;
    public int m_Parameter5;
    public int m_Parameter6;
}

public class TRolePassiveBank : MonoBehaviour 
{

    protected static TRolePassiveBank s_Instance;
    //----Public 物件----------------------------   
    public float DummyF;

    /// <summary>
    /// Entries stay in arrival order; index 0 is the one Perform acts on and Next removes.
    /// </summary>
    protected List<TRolePassiveData> m_DataList = new List<TRolePassiveData>();

    public static TRolePassiveBank Instance { get { return s_Instance; } }
    //-------------------------------------------

    //----Unity意外事件處理------
    void Awake()
    {
        // The first instance becomes the shared one, and later copies remove only their component.
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (s_Instance == this) s_Instance = null;

        m_DataList.Clear();
        m_DataList = null;

    }
    //---------------------------

    public void AddData(TRolePassiveData iData)
    {
        // Entries are neither checked nor merged, so adding the same data twice queues it twice.
        m_DataList.Add(iData);
    }

    //判斷角色被動對有無發生
    public bool IsAnyPassiveExist()
    {
        return (m_DataList.Count > 0) ? true : false;
    }

    //執行
    public void Perform()
    {
        // An empty queue returns before the finished flag is touched.
        if (m_DataList.Count <= 0) return;

        TBattleParameter.s_IsRolePassivePerformFinished = false;

        // Only the head entry is performed; the caller must call Next to reach the following one.
        TRolePassiveData tData = m_DataList[0];

        //參數1 : 動作 
        if (tData.m_Parameter1 == 1)
        {            
            int tDamage = 0;
            // m_Parameter4 picks the attack stat: 1 uses the ATK property, 4 uses m_TotalAtk, and
            // any other value leaves damage at 0, which ends the step below without an attack.
            // m_Parameter5 and m_Parameter6 scale that stat by s_ThousandBase into damage and
            // drain.
            if (tData.m_Parameter4 == 1)
            {               
                tDamage = tData.m_Role.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK) * tData.m_Parameter5 / TGlobal.s_ThousandBase;
                if (tData.m_Parameter6 > 0)
                {
                    // Drain is written only when m_Parameter6 is positive; otherwise any earlier
                    // s_AttackDrain value is left as it is.
                    TBattleParameter.s_AttackDrain = tData.m_Role.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK) * tData.m_Parameter6 / TGlobal.s_ThousandBase;
                }
            }
            else if (tData.m_Parameter4 == 4)
            {            
                tDamage = tData.m_Role.BattleRoleData.m_TotalAtk * tData.m_Parameter5 / TGlobal.s_ThousandBase;
                Debug.Log("attack with " + tDamage);
                if (tData.m_Parameter6 > 0)
                {
                    TBattleParameter.s_AttackDrain = tData.m_Role.BattleRoleData.m_TotalAtk * tData.m_Parameter6 / TGlobal.s_ThousandBase;
                }
            }

            bool tBurst;
            // An m_Parameter3 of 1 turns burst off; every other value, 0 included, turns it on.
            if (tData.m_Parameter3 == 1)
            {
                tBurst = false;
            }
            else
            {
                tBurst = true;
            }


            if (tDamage > 0)
            {
                // m_Parameter2 is cast straight to the enemy-count enum, so its integers must
                // match that enum's values.
                tData.m_Role.AttackEx(tDamage, (TGlobalEnum.ROLE_PASSIVE_ENEMY_COUNT)tData.m_Parameter2, tBurst);
            }
            else
            {
                // No attack is started, so the step is marked finished at once.
                TBattleParameter.s_IsRolePassivePerformFinished = true;
            }
        }
        else if (tData.m_Parameter1 == 2)
        {
            int tValue = 0;
            // m_Parameter2 picks the recovery source and m_Parameter3 the ratio; 2 and any
            // unlisted value leave the amount at 0, and RecoverByActiveSkill is still called.
            if (tData.m_Parameter2 == 1)
            {              
                tValue = tData.m_Role.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK) * tData.m_Parameter3 / TGlobal.s_ThousandBase;
                Debug.Log("recover " + tValue);
            }
            else if (tData.m_Parameter2 == 2)
            {
                //固定值
            }
            else if (tData.m_Parameter2 == 3)
            {               
                // Uses the battle-wide maximum HP, not the acting role's.
                tValue = TBattle.Instance.BattleRoleData.m_MaxHP * tData.m_Parameter3 / TGlobal.s_ThousandBase;
                Debug.Log("recover " + tValue);
            }
            else if (tData.m_Parameter2 == 5)
            {
                //前一回合回復值
                tValue = Mathf.Abs(TBattle.Instance.UseSkillDecreaseHP) * tData.m_Parameter3 / TGlobal.s_ThousandBase;
                Debug.Log("Role Passive recover " + tValue);
            }

            // The recovery branch does not set the finished flag itself.
            TBattle.Instance.RecoverByActiveSkill(tValue);
        }
        else if (tData.m_Parameter1 == 3)
        {
            if (tData.m_Parameter2 == 1)
            {
                // m_Parameter3 counts from 1 while the enum starts at 0, so 1 gives the
                // NUMBER_TYPE member whose value is 0; with any other m_Parameter2 nothing happens
                // and the flag stays false.
                T2048.Instance.e_DirectNumberType = (TGlobalEnum.NUMBER_TYPE)(tData.m_Parameter3 - 1);
                T2048.Instance.DirectNumberTimes = tData.m_Parameter4;
                Debug.Log("next symbol:" + T2048.Instance.e_DirectNumberType + ",times:" + T2048.Instance.DirectNumberTimes);
                TBattleParameter.s_IsRolePassivePerformFinished = true;
            }
        }
        else if (tData.m_Parameter1 == 4)
        {
            // m_Parameter2 of 1 changes the skill cooldown and 2 the round cooldown; the flag is
            // set to finished whichever runs, even when neither does.
            if (tData.m_Parameter2 == 1)
            {
                SkillCD(tData);
            }
            else if (tData.m_Parameter2 == 2)
            {
                RoundCD(tData);
            }
            TBattleParameter.s_IsRolePassivePerformFinished = true;
        }
        else if (tData.m_Parameter1 == 5)
        {
            //鎖定技能
            List<TEnemyMonster> tEnemyList = new List<TEnemyMonster>();

            //參數2 : 敵方指定
            if (tData.m_Parameter2 == 1)
            {
                // m_Parameter2 chooses the targets: 1 every living enemy, 2 one random living
                // enemy, 3 the locked enemy or a random one if none is locked; other values leave
                // the list empty.
                TEnemyManager.Instance.GetAllAliveOnes(tEnemyList);
            }
            else if (tData.m_Parameter2 == 2)
            {
                TEnemyMonster tEnemy = TEnemyManager.Instance.RandomlyPickAliveOne();
                if (tEnemy != null)
                {
                    tEnemyList.Add(tEnemy);
                }
            }
            else if (tData.m_Parameter2 == 3)
            {
                TEnemyMonster tEnemy = TEnemyManager.Instance.GetLockedEnemy();
                if (tEnemy != null)
                {
                    tEnemyList.Add(tEnemy);
                }
                else
                {
                    TEnemyMonster tEnemy2 = TEnemyManager.Instance.RandomlyPickAliveOne();
                    if (tEnemy2 != null)
                    {
                        tEnemyList.Add(tEnemy2);
                    }

                }
            }

            // Each target is hit separately, but DoSkillByActiveSkill runs once after all of them,
            // even when the list is empty.
            for (int i = 0; i < tEnemyList.Count; i++)
            {
                DoSkill(tEnemyList[i], tData);
            }

            TBattle.Instance.DoSkillByActiveSkill();          


            tEnemyList.Clear();
            tEnemyList = null;
        }
    }

    //往下一個做
    public bool Next()
    {
        // Returns true only when an entry remains after the head is removed; on an empty queue
        // nothing is removed.
        if (m_DataList.Count <= 0) return false;

        m_DataList.RemoveAt(0);

        return (IsAnyPassiveExist());
    }

   
    //CD技能計算
    protected void SkillCD(TRolePassiveData iData)
    {
         //參數3 : 指定方式(1:減少 2:增加)
        if (iData.m_Parameter3 == 1)
        {         
            // A decrease is clamped at 0, so a cooldown of 3 reduced by 5 becomes 0, and the
            // role's display is refreshed.
            iData.m_Role.BattleRoleData.m_SkillOneCDValue -= iData.m_Parameter4; //參數4 : Skill One CD Value
            iData.m_Role.BattleRoleData.m_SkillOneCDValue = Mathf.Max(iData.m_Role.BattleRoleData.m_SkillOneCDValue,0);
            iData.m_Role.RefreshCD();
            Debug.Log("Role Passive Skill CD : " + iData.m_Parameter4);
            Debug.Log("Role Passive Skill CD : " + iData.m_Role.BattleRoleData.m_SkillOneCDValue);


        }
        else if (iData.m_Parameter3 == 2)
        {
           
            // An increase has no upper limit and does not call RefreshCD.
            iData.m_Role.BattleRoleData.m_SkillOneCDValue += iData.m_Parameter4; //參數4 : Skill One CD Value

            Debug.Log("Role Passive Skill CD : " + iData.m_Role.BattleRoleData.m_SkillOneCDValue);
        }
        else
        {
            TDebug.Warning("角色被動狀態技能 : 參數3設定錯誤");
        }
    }

    protected void RoundCD(TRolePassiveData iData)
    {
        //參數3 : 指定方式(1:減少 2:增加)
        if (iData.m_Parameter3 == 1)
        {
            // A decrease never goes below 1 and an increase never above 9: 3 reduced by 5 becomes
            // 1, and 7 raised by 4 becomes 9.
            iData.m_Role.BattleRoleData.m_ColdDownValue -= iData.m_Parameter4;  //參數4 : ColdDown Value
            iData.m_Role.BattleRoleData.m_ColdDownValue = Mathf.Max(iData.m_Role.BattleRoleData.m_ColdDownValue, 1);
            iData.m_Role.RefreshCD();
            Debug.Log("Role Passive Round CD : " + iData.m_Role.BattleRoleData.m_ColdDownValue);
        }
        else if (iData.m_Parameter3 == 2)
        {
            iData.m_Role.BattleRoleData.m_ColdDownValue += iData.m_Parameter4;  //參數4 : ColdDown Value
            iData.m_Role.BattleRoleData.m_ColdDownValue = Mathf.Min(iData.m_Role.BattleRoleData.m_ColdDownValue, 9);
            iData.m_Role.RefreshCD();
            Debug.Log("Role Passive Round CD : " + iData.m_Role.BattleRoleData.m_ColdDownValue);
        }
        else
        {
            TDebug.Warning("角色被動狀態技能 : 參數3設定錯誤");
        }
    }

    //技能立計算
    protected void DoSkill(TBattleRoleBase iEnemy,TRolePassiveData iData)
    {
        // The target is stored on the acting role before the damage is worked out.
        iData.m_Role.AtkTarget = iEnemy;

        int tDamage = 0;
        float tDelay = 0.0f;
        //參數3 : 攻擊類型
        if (iData.m_Parameter3 == 1)
        {
            // m_Parameter3 values 1 to 5 select fire, water, wood, light or dark, each with its
            // own sound, effect and damage delay.
            tDamage = CheckDamage(iData, iEnemy, TGlobalEnum.ATTRIBUTE_TYPE.FIRE, iEnemy.BattleRoleData.e_Attribute);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02019.ToString(), 1);
            TBattleEffectManager.Instance.PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.FIRE, TBattleParameter.EffectFinish);
            tDelay = TGlobal.s_FireSkillDmgDelay;
        }
        else if (iData.m_Parameter3 == 2)
        {
            tDamage = CheckDamage(iData, iEnemy, TGlobalEnum.ATTRIBUTE_TYPE.WATER, iEnemy.BattleRoleData.e_Attribute);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02020.ToString(), 1);
            TBattleEffectManager.Instance.PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.WATER, TBattleParameter.EffectFinish);
            tDelay = TGlobal.s_WaterSkillDmgDelay;
        }
        else if (iData.m_Parameter3 == 3)
        {
            tDamage = CheckDamage(iData, iEnemy, TGlobalEnum.ATTRIBUTE_TYPE.WOOD, iEnemy.BattleRoleData.e_Attribute);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02021.ToString(), 1);
            TBattleEffectManager.Instance.PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.WOOD, TBattleParameter.EffectFinish);
            tDelay = TGlobal.s_WoodSkillDmgDelay;
        }
        else if (iData.m_Parameter3 == 4)
        {
            tDamage = CheckDamage(iData, iEnemy, TGlobalEnum.ATTRIBUTE_TYPE.LIGHT, iEnemy.BattleRoleData.e_Attribute);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02022.ToString(), 1);
            TBattleEffectManager.Instance.PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.LIGHT, TBattleParameter.EffectFinish);
            tDelay = TGlobal.s_LightSkillDmgDelay;
        }
        else if (iData.m_Parameter3 == 5)
        {
            tDamage = CheckDamage(iData, iEnemy, TGlobalEnum.ATTRIBUTE_TYPE.DARK, iEnemy.BattleRoleData.e_Attribute);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02023.ToString(), 1);
            TBattleEffectManager.Instance.PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.DARK, TBattleParameter.EffectFinish);
            tDelay = TGlobal.s_DarkSkillDmgDelay;
        }
        else if (iData.m_Parameter3 == 6 || iData.m_Parameter3 == 0)
        {
            // Values 0 and 6 use ATTRIBUTE_TYPE.MAX with no sound or effect and a delay of 0; any
            // other value warns and deals nothing.
            tDamage = CheckDamage(iData, iEnemy, TGlobalEnum.ATTRIBUTE_TYPE.MAX, iEnemy.BattleRoleData.e_Attribute);
        }
        else
        {
            TDebug.Warning("[攻擊類型] 角色被動狀態技能 參數3 設定錯誤");
            return;
        }


        // A target on attack side 0 is damaged through TBattle.Damage, with the acting role passed
        // in; any other target adds to the role's m_TargetDamage total and, if it is a
        // TEnemyMonster, takes the hit after the element's delay.
        if ((int)iEnemy.BattleRoleData.e_AttackSide == 0)
        {
            TBattle.Instance.Damage(iData.m_Role, tDamage);
        }
        else
        {
            iData.m_Role.BattleRoleData.m_TargetDamage += tDamage;
            TDebug.Log("accu skill dmg:" + iData.m_Role.BattleRoleData.m_TargetDamage);
            //怪物
            TEnemyMonster tEnemyMonster = iEnemy as TEnemyMonster;

            if (tEnemyMonster == null) return;
           
            // m_Parameter3 is cast straight to ATTRIBUTE_TYPE here, instead of reusing the
            // attribute passed to CheckDamage.
            tEnemyMonster.DamageByFeedbackWithDelay(tDamage, (TGlobalEnum.ATTRIBUTE_TYPE)iData.m_Parameter3, tDelay);
        }
    }

    //傷害減防禦
    protected int CheckDEF(TRolePassiveData iData, int iDamage, int iDef)
    {
        int tDmage = iDamage;
        // Defense is subtracted only when m_Parameter6 is 1.
        if (iData.m_Parameter6 == 1 )
        {
            //判斷防禦是否扣傷害
            tDmage -= iDef;
        }

        // The floor depends on the acting role's side: side 0 deals at least 1 and other sides at
        // least 0, so 500 damage against 600 defense gives 1 or 0.
        if ((int)iData.m_Role.BattleRoleData.e_AttackSide == 0)
        {
            tDmage = Mathf.Max(tDmage, 1);
        }
        else
        {
            tDmage = Mathf.Max(tDmage, 0);       
        }

        return tDmage;
    }

    //傷害計算(iAttacker:攻擊者,iDamager:射中者)
    protected int CheckDamage(TRolePassiveData iData, TBattleRoleBase iTarget, TGlobalEnum.ATTRIBUTE_TYPE iAttacker, TGlobalEnum.ATTRIBUTE_TYPE iDamager)
    {
        int tDamage = 0;

        //參數4 :  傷害計算指定(1:角色攻擊力係數 2:固定值 3:最大HP指定 4:現在HP指定 5:剩餘HP指定 6:剩餘HP) 
        if (iData.m_Parameter4 == 1)
        {
            // Side 0 reads BASE_ATK and other sides read ATK, scaled per thousand: 800 attack with
            // m_Parameter5 of 1500 gives 1200 before defense.
            int tAtk = 0;
            if ((int)iData.m_Role.BattleRoleData.e_AttackSide == 0)
            {
                tAtk = iData.m_Role.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.BASE_ATK) * iData.m_Parameter5 / 1000;
                TDebug.Log("Skill Atk:" + tAtk);
            }
            else
            {
                tAtk = iData.m_Role.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK) * iData.m_Parameter5 / 1000;               
            }

            tDamage = CheckDEF(iData, tAtk, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (iData.m_Parameter4 == 2)
        {
            // m_Parameter5 is used directly as the damage.
            tDamage = CheckDEF(iData, iData.m_Parameter5, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (iData.m_Parameter4 == 3)
        {
            // A per-thousand share of the target's maximum HP: 5000 maximum with 100 gives 500.
            tDamage = iTarget.BattleRoleData.m_MaxHP * iData.m_Parameter5 / 1000;
            tDamage = CheckDEF(iData, tDamage, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (iData.m_Parameter4 == 4)
        {
            tDamage = iTarget.BattleRoleData.m_HP * iData.m_Parameter5 / 1000;
            tDamage = CheckDEF(iData, tDamage, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (iData.m_Parameter4 == 5)
        {
            // Leaves the target at a fraction of its HP property: with an HP property of 10000 and
            // m_Parameter5 of 200 the remainder is 2000, so a target at 6000 takes 4000 and one
            // already at or below 2000 takes 0, before defense.
            tDamage = iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.HP) * iData.m_Parameter5 / 1000;
            tDamage = iTarget.BattleRoleData.m_HP - tDamage;
            tDamage = Mathf.Max(0, tDamage);
            tDamage = CheckDEF(iData, tDamage, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else if (iData.m_Parameter4 == 6)
        {
            // Leaves the target at m_Parameter5 HP: 6000 current with 1000 gives 5000 damage.
            tDamage = iTarget.BattleRoleData.m_HP - iData.m_Parameter5;
            tDamage = Mathf.Max(0, tDamage);
            tDamage = CheckDEF(iData, tDamage, iTarget.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
        }
        else
        {
            TDebug.Warning("[傷害方式] 角色被動狀態技能 參數4 設定錯誤");
            return 0;
        }
       

        // Every branch's result passes through TFormula.AttackPower with the attack element and
        // the target's attribute after defense; an unknown m_Parameter4 has already returned 0
        // above.
        tDamage = TFormula.AttackPower(iAttacker, iDamager, tDamage);

        return tDamage;
    }
}
