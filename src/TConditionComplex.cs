/*
 * Combines up to five sub-conditions, loaded by id from Parameter2 to Parameter6, under the rule
 * in Parameter1: all must pass, any may pass, or none may pass. Check evaluates them against one
 * role. For ALL and ANY, it lets each passing sub-condition add roles to the shared
 * TBattle.Instance.m_RoleList through TransformTarget. TargetCheck then applies the skill to every
 * role in that list and clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TConditionComplex : TConditionBase
{
    public enum PARAMETER_ONE
    {
        NONE,
        ALL,    //全部滿足
        ANY,    //滿足其中一項
        NOT,    //不滿足
        MAX,
    };
    /// <summary>
    /// Holds the sub-conditions in parameter order; ids whose data or factory result is missing are
    /// left out, so the list can hold fewer than five entries or none.
    /// </summary>
    protected List<TConditionBase> m_ConditionList = new List<TConditionBase>();
    //--------------------------------
    public TConditionComplex()
    {
    }
    //--------------------------------
    ~TConditionComplex()
    {
        // Runs when the garbage collector finalizes the object, at no set time.
        m_ConditionList.Clear();
        m_ConditionList = null;
    }
    //--------------------------------
    public override void SetData(TConditionDataCenter.TConditionData iData)
    {
        base.SetData(iData);
        if (iData != null)
        {
            // Each of Parameter2 to Parameter6 holds an optional sub-condition id.
            CreateCondition(iData.Parameter2);
            CreateCondition(iData.Parameter3);
            CreateCondition(iData.Parameter4);
            CreateCondition(iData.Parameter5);
            CreateCondition(iData.Parameter6);
        }
    }
    //--------------------------------
    protected void CreateCondition(int iIndex)
    {
        // Ids are 1-based and 0 means none, so a value of 12 loads data index 11.
        if (iIndex == 0)
            return;

        TConditionDataCenter.TConditionData pData = TConditionDataCenter.Instance.GetData(iIndex - 1);
        if (pData == null)
            return;

        TConditionBase pCondition = TFactory.CreateCondition(pData);
        if (pCondition == null)
            return;

        m_ConditionList.Add(pCondition);
    }
    //--------------------------------
    public override bool IsOK(TBattleRoleBase iRole)
    {
        if (iRole == null)
            return false;
        //--
        return Check(iRole);
    }
    //-------------------------------------------------------
    public override bool CheckIsOK(TBattleRoleBase iRole)
    {
        if (iRole == null)
            return false;

        return Check(iRole);
            
    }
    //--------------------------------
    public override void TargetCheck(TBattleRoleBase iRole, TSkillBase iSkill)
    {
        if (iRole == null)
            return;
        //--
        if (Check(iRole))
        {
            for (int i = 0; i < TBattle.Instance.m_RoleList.Count; i++)
            {
                iSkill.DoIt(TBattle.Instance.m_RoleList[i]);
            }
            // Clearing after use keeps one check's targets out of the next; when Check fails, the
            // list stays as Check left it.
            TBattle.Instance.m_RoleList.Clear();
        }
    }
    //---------------------------------------------------
    public override bool MemberTargetCheck(TGlobalEnum.MEMBER_TYPE iMember)
    {
        TBattleRoleBase pMember = TBattle.Instance.GetMember(iMember);
        if (pMember != null)
        {
            return Check(pMember);
        }
        return false;
    }
    //--------------------------------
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

        bool bRet = true;

        // An empty sub-condition list passes under ALL and NOT and fails under ANY.
        PARAMETER_ONE eMode = (PARAMETER_ONE)m_Condition.Parameter1;
        switch (eMode)
        {
            case PARAMETER_ONE.ALL:
                {
                    // Rebuilds m_AllMemberList from the current members before the sub-conditions
                    // run, because the ability conditions prune it in TransformTarget with
                    // COMPLEX_TYPE.ALL.
                    AllMemberInList();//所有對像紀錄
                    // Marks where this check's additions begin in the shared list.
                    int iStartCount = TBattle.Instance.m_RoleList.Count;
                    foreach (var condition in m_ConditionList)
                    {
                        if (condition.IsOK(iRole))
                        {
                            condition.TransformTarget(iRole, COMPLEX_TYPE.ALL);
                        }
                        else
                        {   //有任一個FALSE, 則ALL為FALSE 
                            // Returns early, dropping the targets the earlier sub-conditions added.
                            if (TBattle.Instance.m_RoleList.Count > iStartCount)
                                TBattle.Instance.m_RoleList.RemoveRange(iStartCount, TBattle.Instance.m_RoleList.Count - iStartCount);
                            return false;
                        }
                    }
                    // m_RoleList becomes a copy of the remaining members, not the same list object,
                    // so clearing one does not clear the other.
                    TBattle.Instance.m_RoleList = new List<TBattleRoleBase>(TBattle.Instance.m_AllMemberList);
                }
                break;

            case PARAMETER_ONE.ANY:
                {

                    // Every sub-condition is evaluated and adds its targets. The check passes
                    // if any of them pass.
                    bool bAny = false;
                    foreach (var condition in m_ConditionList)
                    {
                        if (condition.IsOK(iRole))
                        {
                            condition.TransformTarget(iRole, COMPLEX_TYPE.ANY);
                            bAny = true;
                        }
                        else
                        {
                            bRet = false;
                        }
                    }

                    if (bAny == true)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

            case PARAMETER_ONE.NOT:
                {
                    // NOT never calls TransformTarget, so on success it adds no targets, and a
                    // following TargetCheck finds whatever the list already held.
                    foreach (var condition in m_ConditionList)
                    {
                        if (condition.IsOK(iRole))
                        {
                            return false;
                        }
                    }
                }
                break;
            default:
                TDebug.Warning("條件判斷 ID : " + m_Condition.ConditionID + "參數1設定錯誤");
                return false;
        }

        return true;
    }
    //-------------------------------------------------------
    public override void TransformTarget(TBattleRoleBase iRole, COMPLEX_TYPE iType)
    {

        // Adds the evaluated role when this composite is itself a sub-condition of another
        // composite.
        TBattle.Instance.m_RoleList.Add(iRole);

    }
    //-------------
    protected void AllMemberInList()
    {
        // Members are taken from every MEMBER_TYPE value except MAX, skipping empty slots.
        TBattle.Instance.m_AllMemberList.Clear();
        var allValues = System.Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE));
        foreach (TGlobalEnum.MEMBER_TYPE value in allValues)
        {
            if (value == TGlobalEnum.MEMBER_TYPE.MAX)
                continue;
            TBattleRoleBase pMember = TBattle.Instance.GetMember(value);
            if (pMember != null)
            {
                TBattle.Instance.m_AllMemberList.Add(pMember);
            }
        }
    }
}
