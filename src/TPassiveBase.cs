/*
 * Base for passive states driven by one skill-state row. Initial stores the row, builds the
 * trigger condition and, for targeted rows, a second condition, and copies the time parameter for
 * subclasses. Run checks the trigger, handles the switch-control time modes, and dispatches target
 * selection once per allowed execution; subclasses supply DoIt and ShowHintIcon. ConditionIsOk,
 * GetRunType and CheckComplete let callers decide when to run a passive and when to drop it.
 */
using UnityEngine;
using System;

public class TPassiveBase : TSkillBase
{
    #region ATTRIBUTE
    protected TSkillStateDataCenter.TSkillStateData m_StateData;
    /// <summary>
    /// Starts at TimeParameter in Initial; subclasses copy it into each buff's TimesLeft.
    /// </summary>
    protected int m_TimeModeCount;
    #endregion

    #region OPERATION
    public TPassiveBase()
    {
    }

    public TSkillStateDataCenter.TSkillStateData StateData
    {
        get
        {
            return m_StateData;
        }
    }

    /// <summary>
    /// Finalizer drops the state row only; it runs on the finalizer thread, so it leaves the owner's
    /// buff lists to the battle loop.
    /// </summary>
    ~TPassiveBase()
    {
        m_StateData = null;
    }

    /// <summary>
    /// Initial not active skill
    /// </summary>
    /// <param name="iData"></param>
    /// <param name="iRole"></param>
    public virtual void Initial(TSkillStateDataCenter.TSkillStateData iData, TBattleRoleBase iRole)
    {
        // A null row leaves the passive unset: Run then only logs, GetRunType returns NONE,
        // ConditionIsOk returns false and StateID returns null.
        if (iData == null)
        {
            return;
        }

        m_StateData = iData;
        m_ID = m_StateData.StateID;
        TConditionDataCenter.TConditionData conditionData = TConditionDataCenter.Instance.GetData(iData.ConditionID);
        m_InitialCondition = TFactory.CreateCondition(conditionData);
        // For targeted rows TargetParameter2 is used here as a condition ID, while Run parses the
        // same field as an integer target parameter.
        if (IsTargetCondition())
        {
            conditionData = TConditionDataCenter.Instance.GetData(iData.TargetParameter2);
            m_TargetCondition = TFactory.CreateCondition(conditionData);
        }
        m_TimeModeCount = m_StateData.TimeParameter;
        m_OwnerRole = iRole;
    }

    public TGlobalEnum.PASSIVE_RUN_TYPE GetRunType()
    {
        if (m_StateData == null)
        {
            return TGlobalEnum.PASSIVE_RUN_TYPE.NONE;
        }

        // DecisionPoint is cast straight to the run type, which ConditionIsOk tests with
        // TCoreTools.Has.
        return (TGlobalEnum.PASSIVE_RUN_TYPE)m_StateData.DecisionPoint;
    }

    public override void Run()
    {
        if (m_StateData == null)
        {
            TDebug.Log("Passive State Data is null");
            return;
        }

        if (!m_InitialCondition.IsOK(m_OwnerRole))
        {
            TDebug.Log("Condition is false");
            return;
        }

        // Time modes 5 and 6 turn on the member's skill switch control, and mode 6 also sets and
        // displays CloseSwitchRound; owners that are not TBattleMember skip this.
        if (m_StateData.TimeMode == 5 || m_StateData.TimeMode == 6)
        {
            TBattleMember member = m_OwnerRole as TBattleMember;
            if (member != null)
            {
                member.SkillSwitchControl(true, (TGlobalEnum.TIME_MODE)m_StateData.TimeMode, m_StateData.TimeParameter);
                if(m_StateData.TimeMode == 6)
                {
                    member.BattleRoleData.CloseSwitchRound = m_StateData.TimeParameter;
                    member.SwitchRoundColdDownLabel(true, member.BattleRoleData.CloseSwitchRound);
                }
            }
        }

        // Repeats targeting up to ConditionCount times, capped by ExcuteCount: ConditionCount 3
        // with ExcuteCount 2 gives 2 passes, and a ConditionCount of 0 or less means one pass.
        int times = 1;
        if (m_StateData.ConditionCount > 0)
        {
            times = Mathf.Min(m_StateData.ConditionCount, m_InitialCondition.ExcuteCount);
        }

        for (int i = 0; i < times; i++)
        {
            int iTargetParam2 = 0;
            // TryParse leaves 0 when TargetParameter2 is not a number.
            Int32.TryParse(m_StateData.TargetParameter2, out iTargetParam2);
            if (m_StateData.TargetType == 1) //Role
            {
                RoleTargetCheck(m_StateData.TargetParameter1, iTargetParam2);
            }
            else if (m_StateData.TargetType == 2) //Enemy
            {
                EnemyTargetCheck(m_StateData.TargetParameter1, iTargetParam2);
            }
            else if (m_StateData.TargetType == 3) //Symbol
            {
                SymbolTargetCheck(m_StateData.TargetParameter1, iTargetParam2);
            }
            else if (m_StateData.TargetType == 4) //Board
            {
                BoardTargetCheck(m_StateData.TargetParameter1, iTargetParam2);
            }
        }
    }

    public bool ConditionIsOk(TGlobalEnum.PASSIVE_RUN_TYPE iType)
    {
        if (m_StateData == null)
        {
            return false;
        }
        // State type 10 expects this object to be a TPassiveMultiState and is OK when any child
        // whose run type includes iType is itself OK, checked recursively. Other rows use
        // CheckIsOK, not the IsOK used by Run.
        if (m_StateData.StateType == 10)
        {
            TPassiveMultiState passiveMulti = this as TPassiveMultiState;
            for (int i = 0; i < passiveMulti.PassiveList.Count; i++)
            {
                if (TCoreTools.Has<TGlobalEnum.PASSIVE_RUN_TYPE>(passiveMulti.PassiveList[i].m_Passive.GetRunType(), iType) &&
                    passiveMulti.PassiveList[i].m_Passive.ConditionIsOk(iType))
                {
                    return true;
                }
            }
        }
        else if (m_InitialCondition.CheckIsOK(m_OwnerRole)
            && m_StateData.StateType != (int)TGlobalEnum.PASSIVE_TYPE.NONE)
        {
            return true;
        }

        return false;
    }

    public string StateID()
    {
        if (m_StateData == null)
        {
            return null;
        }
        return m_StateData.StateID;
    }

    public override bool CheckComplete()
    {
        // A StateCount of 0 marks the state complete; any other value keeps it.
        if (m_StateData.StateCount == 0)
        {
            TDebug.Log("once skill completed..." + m_StateData.StateID);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true when TargetType is 1 to 4 and TargetParameter1 is 1; any other target type
    /// gives false.
    /// </summary>
    protected override bool IsTargetCondition()
    {
        if (m_StateData.TargetType == 1)
        {
            if (m_StateData.TargetParameter1 == 1)
            {
                return true;
            }
        }
        else if (m_StateData.TargetType == 2)
        {
            if (m_StateData.TargetParameter1 == 1)
            {
                return true;
            }
        }
        else if (m_StateData.TargetType == 3)
        {
            if (m_StateData.TargetParameter1 == 1)
            {
                return true;
            }
        }
        else if (m_StateData.TargetType == 4)
        {
            if (m_StateData.TargetParameter1 == 1)
            {
                return true;
            }
        }

        return false;
    }

    public virtual void ShowHintIcon()
    {

    }
    #endregion
}
