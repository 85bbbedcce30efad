/*
 * Base class for active skills driven by a TSkillData record. Initial must be called first. It
 * stores the data, copies SkillID into m_ID, builds the use condition from ConditionID, adds a
 * target condition when IsTargetCondition allows it, and sets the owner role that IsCanUse and Run
 * depend on. Run parses TargetParameter2 as an integer and sends it, with TargetParameter1, to the
 * target check that matches TargetType. It then rolls a per-thousand chance to attach the passive
 * state skill StateID to the owner. Subclasses override DoIt to apply the per-target effect.
 */
using UnityEngine;

public class TSkillActive : TSkillBase
{
    public enum STATUS_TYPE
    {
        NONE = 0,
        PLAYEFFECT,
        AFFECT,
        FINISH,
        MAX
    };
    protected STATUS_TYPE e_Status;
    protected TSkillDataCenter.TSkillData m_SkillData;
    public TSkillDataCenter.TSkillData SkillData { get { return m_SkillData; } }

    ~TSkillActive()
    {
        m_SkillData = null;
    }

    /// <summary>
    /// If either argument is null the method returns before anything is assigned, and the skill
    /// stays uninitialized.
    /// </summary>
    public virtual void Initial(TSkillDataCenter.TSkillData iData, TBattleRoleBase iRole)
    {
        if (iData == null)
        {
            return;
        }

        if (iRole == null)
        {
            return;
        }
        // m_SkillData must be set before IsTargetCondition is called below, because that method
        // reads it.
        m_SkillData = iData;
        m_ID = m_SkillData.SkillID;
        TConditionDataCenter.TConditionData conditionData = TConditionDataCenter.Instance.GetData(iData.ConditionID);
        m_InitialCondition = TFactory.CreateCondition(conditionData);

        if (IsTargetCondition())
        {
            // TargetParameter2 is passed here as a condition id. Run also parses the same field as
            // an integer target parameter.
            conditionData = TConditionDataCenter.Instance.GetData(iData.TargetParameter2);
            m_TargetCondition = TFactory.CreateCondition(conditionData);
        }
        m_OwnerRole = iRole;
    }

    public bool IsCanUse()
    {
        return m_InitialCondition.IsOK(m_OwnerRole);
    }

    public override void Run()
    {
        if (m_SkillData == null)
        {
            TDebug.Log("Active Skill Data is null");
            return;
        }
        int parameter2 = 0;
        // If the parse fails, TryParse sets parameter2 to 0, and that 0 is still passed to the
        // target check.
        int.TryParse(m_SkillData.TargetParameter2, out parameter2);
        // 目標對象的第一個參數是 1 則自己是要檢查的目標
        if (m_SkillData.TargetType == (int)TGlobalEnum.TARGET_TYPE.ROLE_SIDE)
	    {
            // A TargetType outside the four listed types skips targeting but still reaches the
            // state-skill roll below.
            RoleTargetCheck(m_SkillData.TargetParameter1, parameter2);	 
	    }else if (m_SkillData.TargetType == (int)TGlobalEnum.TARGET_TYPE.ENEMY_SIDE)
	    {
        	EnemyTargetCheck(m_SkillData.TargetParameter1, parameter2);
	    }else if (m_SkillData.TargetType == (int)TGlobalEnum.TARGET_TYPE.SYMBOL)
        {
        	SymbolTargetCheck(m_SkillData.TargetParameter1, parameter2);

        }else if (m_SkillData.TargetType == (int)TGlobalEnum.TARGET_TYPE.EMPTY_BOARD)
	    {
        	BoardTargetCheck(m_SkillData.TargetParameter1,parameter2);	    
        }
        
        // 增加狀態技能
        int randomRate = UnityEngine.Random.Range(0, TGlobal.s_ThousandBase);
        if (randomRate >= 0 && randomRate < m_SkillData.StateRate)
        {
            // When the factory returns null, nothing is added to the owner.
            TPassiveBase passiveBase = TFactory.CreatePassiveSkill(m_SkillData.StateID, m_OwnerRole);
            if (passiveBase != null)
            {
                m_OwnerRole.AddPassive(passiveBase);
            }
            else
            {
                passiveBase = null;
            }
        }
    }

    /// <summary>
    /// Returns null instead of throwing when Initial never stored data.
    /// </summary>
    public string SkillID()
    {
        if (m_SkillData == null)
        {
            return null;
        }
        return m_SkillData.SkillID;
    }

    /// <summary>
    /// Every branch runs the same test. The result is true only when TargetType is one of the four
    /// listed types and TargetParameter1 is 1.
    /// </summary>
    protected override bool IsTargetCondition()
    {
        // 目標條件 
        if (m_SkillData.TargetType == (int)TGlobalEnum.TARGET_TYPE.ROLE_SIDE)
        {
            // 如果是 1 表示需要添加目標條件
            if (m_SkillData.TargetParameter1 == 1)
            {
                return true;
            }
        }
        else if (m_SkillData.TargetType == (int)TGlobalEnum.TARGET_TYPE.ENEMY_SIDE)
        {
            // 如果是 1 表示需要添加目標條件
            if (m_SkillData.TargetParameter1 == 1)
            {
                return true;
            }
        }
        else if (m_SkillData.TargetType == (int)TGlobalEnum.TARGET_TYPE.SYMBOL)
        {
            // 如果是 1 表示需要添加目標條件
            if (m_SkillData.TargetParameter1 == 1)
            {
                return true;
            }
        }
        else if (m_SkillData.TargetType == (int)TGlobalEnum.TARGET_TYPE.EMPTY_BOARD)
        {
            // 如果是 1 表示需要添加目標條件
            if (m_SkillData.TargetParameter1 == 1)
            {
                return true;
            }
        }
        return false;
    }
}
