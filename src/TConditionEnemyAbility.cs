/*
 * Tests enemies against one attribute chosen by Parameter1 (rarity, race, attribute, character
 * number or class), comparing it with Parameter2 under the comparison type in Parameter3. IsOK and
 * CheckIsOK ignore the passed role; they count the enemies from TEnemyManager that pass Check and
 * succeed once Parameter4 of them do. TargetCheck applies the skill to each passing enemy.
 * TransformTarget feeds the shared TBattle.Instance lists used by the composite condition, and
 * member checks always fail here.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TConditionEnemyAbility : TConditionBase
{
    public TConditionEnemyAbility()
    {
    }
    //----------------------------------------
    public override bool IsOK(TBattleRoleBase iRole)
    {
        // Resets m_ExcuteCount to 1 on each evaluation.
        this.m_ExcuteCount = 1;
        // Counts down from Parameter4. With Parameter4 = 2 and enemies that pass, fail, pass, the
        // count goes 2, 1, 1, 0 and returns true at the third. A Parameter4 of 0 or less succeeds
        // after the first enemy, and with no enemies the result is false.
        int nCount = m_Condition.Parameter4;
        for (int i = 0; i < TEnemyManager.Instance.GetEnemyCount(); i++)
        {
            TBattleRoleBase pRole = TEnemyManager.Instance.GetEnemy(i);
            if (pRole != null)
            {
                if (Check(pRole))
                {
                    --nCount;
                }
            }
            if (nCount <= 0)
            {
                return true;
            }
        }
        return false;
    }
    //----------------------------------------
    public override bool CheckIsOK(TBattleRoleBase iRole)
    {
        // Same countdown and result as IsOK.
        this.m_ExcuteCount = 1;
        int nCount = m_Condition.Parameter4;
        for (int i = 0; i < TEnemyManager.Instance.GetEnemyCount(); i++)
        {
            TBattleRoleBase pRole = TEnemyManager.Instance.GetEnemy(i);
            if (pRole != null)
            {
                if (Check(pRole))
                {
                    --nCount;
                }
            }
            if (nCount <= 0)
            {
                return true;
            }
        }
        return false;
    }
    //----------------------------------------
    public override void TargetCheck(TBattleRoleBase iRole, TSkillBase iSkill) 
    {
        // Each enemy is checked on its own, and the skill hits every one that passes, with no
        // count threshold.
        for (int i = 0; i < TEnemyManager.Instance.GetEnemyCount(); i++)
        {
            TBattleRoleBase pRole = TEnemyManager.Instance.GetEnemy(i);
            if (pRole != null)
            {
                if (Check(pRole))
                {
                    iSkill.DoIt(pRole);
                }
            }
        }
    }
    //---------------------------------------------------
    public override bool MemberTargetCheck(TGlobalEnum.MEMBER_TYPE iMember)
    {
        return false;
    }
    //----------------------------------------
    public override bool EnemyTargetCheck(int iEnemy)
    {
        TBattleRoleBase pEnemy = TEnemyManager.Instance.GetEnemy(iEnemy);
        if (pEnemy != null)
        {
            return Check(pEnemy);
        }
        return false;
    }
    //----------------------------------------
    protected bool Check(TBattleRoleBase iRole)
    {
        if (iRole == null)
            return false;
        //-----------------
        if (iRole.EnemyData == null)
            return false;
        //-----------------
        TGlobalEnum.CONDITION_ENEMYABILITY eMode = (TGlobalEnum.CONDITION_ENEMYABILITY)m_Condition.Parameter1;
        TGlobalEnum.COMPARE_TYPE eCompare = (TGlobalEnum.COMPARE_TYPE)m_Condition.Parameter3;
        switch (eMode)
        {
            case TGlobalEnum.CONDITION_ENEMYABILITY.RARE://目標稀有度
                {
                    // Rarity is read from RoleData, while the other cases use EnemyData.
                    if (TTools.CompareFunction(eCompare, iRole.RoleData.Rare, m_Condition.Parameter2) == true)
                    {
                        return true;
                    }
                }
                break;

            case TGlobalEnum.CONDITION_ENEMYABILITY.RACE://目標種族
                {
                    if (TTools.CompareFunction(eCompare, iRole.EnemyData.Race, m_Condition.Parameter2) == true)
                    {
                       return true;
                    }
                }
                break;

            case TGlobalEnum.CONDITION_ENEMYABILITY.ATTRIBUTE://目標屬性
                {
                    if (TTools.CompareFunction(eCompare, iRole.EnemyData.Property, m_Condition.Parameter2) == true)
                    {
                        return true;
                    }
                }
                break;

            case TGlobalEnum.CONDITION_ENEMYABILITY.ROLE://目標角色
                {
                    if (TTools.CompareFunction(eCompare, iRole.EnemyData.Number, m_Condition.Parameter2) == true)
                    {
                        return true;
                    }
                }
                break;

            case TGlobalEnum.CONDITION_ENEMYABILITY.LEVEL://目標等級
                {
                    // LEVEL always compares the class value for equality, whatever Parameter3
                    // holds.
                    if (TTools.CompareFunction(TGlobalEnum.COMPARE_TYPE.EQUAL, iRole.EnemyData.Class, m_Condition.Parameter2) == true)
                    {
                        return true;
                    }
                }
                break;
            default:
                // An unknown Parameter1 logs a warning for every enemy tested and gives false.
                TDebug.Warning("條件判斷 ID : " + m_Condition.ConditionID + "參數1設定錯誤");
                break;
        }
        return false;
    }
    //-------------------------------------------------------
    public override void TransformTarget(TBattleRoleBase iRole, COMPLEX_TYPE iType)
    {
        // Set when the enemy is already in m_RoleList, then reset so the next enemy starts clear.
        bool bNewRole = false;

        // iRole is not read; every current enemy is evaluated again.
        for (int i = 0; i < TEnemyManager.Instance.GetEnemyCount(); i++)
        {
            TBattleRoleBase pRole = TEnemyManager.Instance.GetEnemy(i);
            if (pRole != null)
            {
                if (Check(pRole))
                {
                    //新目標
                    for (int j = 0;j < TBattle.Instance.m_RoleList.Count;j++)
                    {
                        if (TBattle.Instance.m_RoleList[j].Equals(pRole))
                        {
                            bNewRole = true;
                            break;
                        }
                    }

                    if (bNewRole == false)
                    { 
                        TBattle.Instance.m_RoleList.Add(pRole);
                    }
                    else
                    {
                        bNewRole = false;
                    }
                }
                else if (iType == COMPLEX_TYPE.ALL)//辨別遊戲是否已經符合全部條件，是的話去掉不符合的角色
                {
    
                    // Under ALL, an enemy that fails this sub-condition is removed from
                    // m_AllMemberList, which Check copies into m_RoleList once every sub-condition
                    // passes.
                    for (int j = 0;j < TBattle.Instance.m_AllMemberList.Count;j++)
                    {
                        if (TBattle.Instance.m_AllMemberList[j].Equals(pRole))
                        {
                            TBattle.Instance.m_AllMemberList.Remove(pRole);
                            break;
                        }
                    }
                
                }
            }
        }
    }
}
