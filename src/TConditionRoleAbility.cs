/*
 * Tests party members against one attribute chosen by Parameter1 (rarity, race, position,
 * attribute, symbol, character number or MASTER versus MEMBER slot), comparing it with Parameter2
 * under the comparison type in Parameter3. IsOK and CheckIsOK walk every MEMBER_TYPE slot except
 * MAX through TBattle.Instance.GetMember and succeed once Parameter4 members pass Check.
 * TargetCheck applies the skill to each passing member. TransformTarget adds passing members to
 * the shared m_RoleList and, under a composite ALL, prunes failing ones from m_AllMemberList;
 * enemy checks always fail here.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TConditionRoleAbility : TConditionBase
{
    //----------------------------------------
    public TConditionRoleAbility()
    {
    }
    //----------------------------------------
    public override bool IsOK(TBattleRoleBase iRole)
    {
        // Resets m_ExcuteCount to 1 on each evaluation.
        this.m_ExcuteCount = 1;

        // Counts down from Parameter4. With Parameter4 = 3 and four members where only the second
        // fails, the count goes 2, 2, 1, 0 and returns true at the fourth. A Parameter4 of 0 or
        // less succeeds after the first non-MAX slot, even if that slot is empty.
        int nCount = m_Condition.Parameter4;
        var allValues = System.Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE));
        foreach (TGlobalEnum.MEMBER_TYPE value in allValues)
        {
            if (value == TGlobalEnum.MEMBER_TYPE.MAX)
                continue;
            TBattleRoleBase pRole = TBattle.Instance.GetMember(value);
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
    //-------------------------------------------------------
    public override bool CheckIsOK(TBattleRoleBase iRole)
    {
        this.m_ExcuteCount = 1;

        // Same countdown and result as IsOK.
        int nCount = m_Condition.Parameter4;
        var allValues = System.Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE));
        foreach (TGlobalEnum.MEMBER_TYPE value in allValues)
        {
            if (value == TGlobalEnum.MEMBER_TYPE.MAX)
                continue;
            TBattleRoleBase pRole = TBattle.Instance.GetMember(value);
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
        // Every occupied slot is checked on its own, with no count threshold.
        var allValues = System.Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE));
        foreach (TGlobalEnum.MEMBER_TYPE value in allValues)
        {
            if (value == TGlobalEnum.MEMBER_TYPE.MAX)
                continue;
            TBattleRoleBase pRole = TBattle.Instance.GetMember(value);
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
        // Looks up a single slot by type; an empty slot gives false.
        TBattleRoleBase pMember = TBattle.Instance.GetMember(iMember);
        if(pMember != null)
        {
            return Check(pMember);
        }
        return false;
    }
    //----------------------------------------
    public override bool EnemyTargetCheck(int iEnemy)
    { 
        return false; 
    }
    //----------------------------------------
    protected bool Check(TBattleRoleBase iRole)
    {
        // Requires RoleData and PlayerMember; if either is missing, the result is false.
        if(iRole == null)
            return false;
        //-----------------
        if(iRole.RoleData == null)
            return false;
        //-----------------
        if (iRole.PlayerMember == null)
            return false;
        //-----------------
        TGlobalEnum.CONDITION_ROLEABILITY eMode = (TGlobalEnum.CONDITION_ROLEABILITY)m_Condition.Parameter1;
        // Parameter1 picks the attribute, Parameter3 the comparison and Parameter2 the value
        // compared against. SYMBOL transforms Parameter2 first, and MEMBER_TYPE does not use the
        // comparison.
        TGlobalEnum.COMPARE_TYPE eCompare = (TGlobalEnum.COMPARE_TYPE)m_Condition.Parameter3;
        switch (eMode)
        {
            case TGlobalEnum.CONDITION_ROLEABILITY.RARE://目標稀有度
                {
                    if (TTools.CompareFunction(eCompare, iRole.RoleData.Rare, m_Condition.Parameter2) == true)
                    {
                        return true;
                    }
                }
                break;

            case TGlobalEnum.CONDITION_ROLEABILITY.RACE://目標種族
                {
                    if (TTools.CompareFunction(eCompare, iRole.RoleData.Race, m_Condition.Parameter2) == true)
                    {
                        return true;
                    }
                }
                break;

            case TGlobalEnum.CONDITION_ROLEABILITY.POSTION://目標位置
                {
                    if (TTools.CompareFunction(eCompare, iRole.RoleData.Position, m_Condition.Parameter2) == true)
                    {
                        return true;
                    }
                }
                break;

            case TGlobalEnum.CONDITION_ROLEABILITY.ATTRIBUTE://目標屬性
                {
                    if (TTools.CompareFunction(eCompare, iRole.RoleData.Property1, m_Condition.Parameter2) == true)
                    {
                        return true;
                    }
                }
                break;

            case TGlobalEnum.CONDITION_ROLEABILITY.SYMBOL://目標符號
                {
                    // The stored rune is compared with two raised to Parameter2 plus 2, rounded to
                    // an int: Parameter2 = 0 gives 4, 1 gives 8 and 3 gives 32.
                    int nValue = Mathf.RoundToInt(Mathf.Pow(2,m_Condition.Parameter2 + 2));
                    if (TTools.CompareFunction(eCompare, iRole.RoleData.Rune1, nValue) == true)
                    {
                        return true;
                    }
                }
                break;

            case TGlobalEnum.CONDITION_ROLEABILITY.ROLE://目標角色
                {
                    if (TTools.CompareFunction(eCompare, iRole.RoleData.Number, m_Condition.Parameter2) == true)
                    {
                        return true;
                    }
                }
                break;
            case TGlobalEnum.CONDITION_ROLEABILITY.MEMBER_TYPE:
                {
                    // MASTER matches only the MEMBER_ONE slot and MEMBER matches every other slot;
                    // a role that is not a TBattleMember fails.
                    var Member =  iRole as TBattleMember;
                    if (Member == null)
                        return false;
                    else if (m_Condition.Parameter2 == (int)TGlobalEnum.CONDITION_ROLEABILITY_MEMBER.MASTER
                        && Member.e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_ONE)
                    {
                        return true;
                    }
                    else if (m_Condition.Parameter2 == (int)TGlobalEnum.CONDITION_ROLEABILITY_MEMBER.MEMBER
                        && Member.e_Member != TGlobalEnum.MEMBER_TYPE.MEMBER_ONE)
                    {
                        return true;
                    }
                }
                break;

            default:
                // An unknown Parameter1 logs a warning for every member checked and gives false.
                TDebug.Warning("條件判斷 ID : " + m_Condition.ConditionID + "參數1設定錯誤");
                break;
        }
        return false;
    }
    //-------------------------------------------------------
    public override void TransformTarget(TBattleRoleBase iRole, COMPLEX_TYPE iType)
    {
        // Set when the member is already in m_RoleList so it is not added twice, then reset for
        // the next slot.
        bool bNewRole = false;

        // iRole is not read; every occupied slot is evaluated again.
        var allValues = System.Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE));
        foreach (TGlobalEnum.MEMBER_TYPE value in allValues)
        {
            if (value == TGlobalEnum.MEMBER_TYPE.MAX)
                continue;
            TBattleRoleBase pRole = TBattle.Instance.GetMember(value);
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
    
                    // Under ALL, a failing member is dropped from m_AllMemberList. Check copies
                    // that list into m_RoleList once all sub-conditions pass, so only members that
                    // meet every ability sub-condition remain.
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
