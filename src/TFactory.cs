/*
 * Builds skill and condition objects from table data. Each numeric type code picks a
 * ScriptableObject subclass, and unknown codes fall back to the base class. The new object is
 * initialised with the data, and for skills also with the owning role. The string overloads look
 * the ID up in the matching data center and pass the result to the data overload, so a failed
 * lookup behaves like null data.
 */
using UnityEngine;

public class TFactory {
	
	//-------------------
	// Constructor & Destructor
	//-------------------
	public TFactory()
	{
	}
	
	//-------------------
	// Public Function
	//-------------------
	
	// 產生候動被動技能
	public static TPassiveBase CreatePassiveSkill(TSkillStateDataCenter.TSkillStateData iData, TBattleRoleBase iRole)
	{
		// Passive skills need both data and an owner, and if either is missing the result is null.
		// Example: StateType 3 gives a TPassiveDefRecover, while StateType 13 or 0 gives a plain
		// TPassiveBase.
		if (null == iData || null == iRole)
			return null;
		
		TPassiveBase tState = null;
		
		if (null != iData)
		{
			// 能力提升
			if (1 == iData.StateType)
				tState = ScriptableObject.CreateInstance<TPassiveAbility>();
			// 物攻增傷
			else if (2 == iData.StateType)
				tState = ScriptableObject.CreateInstance<TPassiveAttack>();
			// 物防/回復HP
			else if (3 == iData.StateType)
				tState = ScriptableObject.CreateInstance<TPassiveDefRecover>();
			// 泡泡技能
			else if (4 == iData.StateType)
				tState = ScriptableObject.CreateInstance<TPassiveSymbol>();
			// 棋盤技能
			else if (5 == iData.StateType)
				tState = ScriptableObject.CreateInstance<TPassiveBoard>();
			// 異常狀態技能
			else if (6 == iData.StateType)
				tState = ScriptableObject.CreateInstance<TPassiveTransfer>();
			// 行動技能
			else if (7 == iData.StateType)
				tState = ScriptableObject.CreateInstance<TPassiveAction>();
			// 受到攻擊反饋技能
			else if (8 == iData.StateType)
				tState = ScriptableObject.CreateInstance<TPassiveAtkFeedback>();
			// 造成傷害反饋技能
			else if (9 == iData.StateType)
				tState = ScriptableObject.CreateInstance<TPassiveDamageFeedback>();
			// 多重技能
			else if (10 == iData.StateType)
				tState = ScriptableObject.CreateInstance<TPassiveMultiState>();
			// 特殊技能
			else if (11 == iData.StateType)
				tState = ScriptableObject.CreateInstance<TPassiveSpecial>();
			// 角色技能
			else if (12 == iData.StateType)
				tState = ScriptableObject.CreateInstance<TPassiveRole>();
			else
				tState = ScriptableObject.CreateInstance<TPassiveBase>();
		}
		else
		{
			tState = ScriptableObject.CreateInstance<TPassiveBase>();
		}
		
		// Initial is called on every created object, the base fallback included, so it holds its
		// data and owner before the caller sees it.
		tState.Initial(iData, iRole);
		
		return tState;
	}
	/// <summary>
	/// An empty ID or a missing role returns null before any lookup; if the lookup yields null, the
	/// data overload returns null too.
	/// </summary>
	public static TPassiveBase CreatePassiveSkill(string iID, TBattleRoleBase iRole)
	{
		if (string.IsNullOrEmpty(iID))
			return null;
		
		if (null == iRole)
			return null;
		
        TSkillStateDataCenter.TSkillStateData tData = TSkillStateDataCenter.Instance.GetData(iID);
		return CreatePassiveSkill(tData, iRole);
	}
	
	// 產生候動技能
	public static TSkillActive CreateActiveSkill(TSkillDataCenter.TSkillData iData, TBattleRoleBase iRole)
	{
		// Same contract as the passive factory: null data or a null role gives null, SkillType 1
		// to 6 picks a subclass, and any other code gives a plain TSkillActive.
		if (null == iData || null == iRole)
			return null;
		
		TSkillActive tActiveSkill = null;
		
		if (null != iData)
		{
            // 物理攻擊
			if (1 == iData.SkillType)
                tActiveSkill = ScriptableObject.CreateInstance<TSkillAtkDamage>();
            // 回復
			else if (2 == iData.SkillType)
				tActiveSkill = ScriptableObject.CreateInstance<TSkillDefRecover>();
            // 棋盤
			else if (3 == iData.SkillType)
                tActiveSkill = ScriptableObject.CreateInstance<TSkillSymbol>();   
            // 泡泡
			else if (4 == iData.SkillType)
                tActiveSkill = ScriptableObject.CreateInstance<TSkillBoard>();
            // 特殊
			else if (5 == iData.SkillType)
                tActiveSkill = ScriptableObject.CreateInstance<TSkillSpecial>();
            // 多重
			else if (6 == iData.SkillType)
                tActiveSkill = ScriptableObject.CreateInstance<TSkillMultiple>();
			else
				tActiveSkill = ScriptableObject.CreateInstance<TSkillActive>();
		}
		else
		{
			tActiveSkill = ScriptableObject.CreateInstance<TSkillActive>();
		}
		
		// As with passives, Initial binds the data and the owner before the object is returned.
		tActiveSkill.Initial(iData, iRole);
		
		return tActiveSkill;
	}
	/// <summary>
	/// Unlike CreateCondition, this needs a role, so a missing role returns null even for a valid
	/// ID.
	/// </summary>
	public static TSkillActive CreateActiveSkill(string iID, TBattleRoleBase iRole)
	{
		if (string.IsNullOrEmpty(iID))
			return null;
		
		if (null == iRole)
			return null;
		
        TSkillDataCenter.TSkillData tData = TSkillDataCenter.Instance.GetData(iID);
		return CreateActiveSkill(tData, iRole);
	}
	
	// 產生條件
	public static TConditionBase CreateCondition(TConditionDataCenter.TConditionData iData)
	{
		// Null data still yields an object: a base TConditionBase with SetData(null). Type 0 and
		// unknown codes also give the base class.
		TConditionBase tCondition = null;
		
		if (null != iData)
		{
			// Codes 1 to 8 map to the subclasses below; for example, ConditionType 6 yields
			// TConditionComplex.
			switch (iData.ConditionType)
			{
			case 0:
				tCondition = ScriptableObject.CreateInstance<TConditionBase>();
				break;
			case 1:
				tCondition = ScriptableObject.CreateInstance<TConditionRoleAbility>();
				break;
			case 2:
				tCondition = ScriptableObject.CreateInstance<TConditionEnemyAbility>();
				break;
			case 3:
				tCondition = ScriptableObject.CreateInstance<TConditionBattleState>();
				break;
			case 4:
				tCondition = ScriptableObject.CreateInstance<TConditionSymbol>();
				break;
			case 5:
				tCondition = ScriptableObject.CreateInstance<TConditionTime>();
				break;
			case 6:
				tCondition = ScriptableObject.CreateInstance<TConditionComplex>();
				break;
			case 7:
				tCondition = ScriptableObject.CreateInstance<TConditionAtkTarget>();
				break;
			case 8:
				tCondition = ScriptableObject.CreateInstance<TConditionAttackedBy>();
				break;
			default:
				tCondition = ScriptableObject.CreateInstance<TConditionBase>();
				break;
			}

            tCondition.SetData(iData);
		}
		else
		{
			tCondition = ScriptableObject.CreateInstance<TConditionBase>();
			tCondition.SetData(null);
		}
		
		return tCondition;
	}
	/// <summary>
	/// Only an empty ID returns null; a lookup that yields null data still produces a base
	/// condition through the data overload.
	/// </summary>
	public static TConditionBase CreateCondition(string iID)
	{
		if (string.IsNullOrEmpty(iID))
			return null;
		
		TConditionDataCenter.TConditionData tData = TConditionDataCenter.Instance.GetData(iID);
		return CreateCondition(tData);
	}
}
