/*
 * Holds the per-condition parameter record and the base class that conditions derive from. SetData
 * copies a table row once into a new TConditionDataUnity, and derived conditions read its
 * Parameter fields from then on. The virtual checks here return true or do nothing, so a condition
 * that overrides none of them always passes.
 */
using UnityEngine;

/// <summary>
/// 條件技能元件
/// </summary>
public class TConditionDataUnity : ScriptableObject
{
	public int Number;
	public string ConditionID;
	public int ActionMode;
	public int ConditionType;
	/// <summary>
	/// The meaning of Parameter1 to Parameter6 depends on the condition type. The attack conditions
	/// use 1 as a selector, 2 as the compared value and 3 as the compare mode.
	/// </summary>
	public int Parameter1;
	public int Parameter2;
	public int Parameter3;
	public int Parameter4;
	public int Parameter5;
	public int Parameter6;
}

/// <summary>
/// 條件技能
/// </summary>
public class TConditionBase : ScriptableObject
{
	// 條件
	protected TConditionDataUnity m_Condition;

	// 執行次數
	protected int m_ExcuteCount = 1;
    /// <summary>
    /// Starts at 1 and can only be read from outside; nothing in this class changes it.
    /// </summary>
    public int ExcuteCount
    {
        get 
        {
            return m_ExcuteCount;
        }
    }

	// 複合式條件種類
	public enum COMPLEX_TYPE
	{
		/// <summary>
		/// NONE is the default passed to TransformTarget; the overrides shown ignore this value.
		/// </summary>
		NONE = 0,				// 用
		ALL,					// 全部
		ANY,					// 任一
		NOT,					// 排除
		MAX,
	}

	/// <summary>
	/// 解構
	/// </summary>
	~TConditionBase()
	{
		m_Condition = null;
	}

	/// <summary>
	/// 設定條件
	/// </summary>
	public virtual void SetData( TConditionDataCenter.TConditionData iData )
	{
		// A second call is ignored, so the first data set stays for the life of the object.
		if(m_Condition != null)
		{
			return;
		}

		if( iData == null )
		{
			return;
		}

		// Each field is copied into a freshly created object, so the condition keeps its own
		// record apart from iData.
		m_Condition = ScriptableObject.CreateInstance<TConditionDataUnity>();
		m_Condition.Number = iData.Number;
		m_Condition.ConditionID = iData.ConditionID;
		m_Condition.ActionMode = iData.ActionMode;
		m_Condition.ConditionType = iData.ConditionType;
		m_Condition.Parameter1 = iData.Parameter1;
		m_Condition.Parameter2 = iData.Parameter2;
		m_Condition.Parameter3 = iData.Parameter3;
		m_Condition.Parameter4 = iData.Parameter4;
		m_Condition.Parameter5 = iData.Parameter5;
		m_Condition.Parameter6 = iData.Parameter6;
	}

	/// <summary>
	/// 是否OK
	/// </summary>
	public virtual bool IsOK( TBattleRoleBase iRole )
	{
        return true;
	}

	/// <summary>
	/// 判斷目標
	/// </summary>
	public virtual void TargetCheck( TBattleRoleBase iRole , TSkillBase iSkill )
	{
	}

	/// <summary>
	/// 是否OK
	/// </summary>
	public virtual bool CheckIsOK( TBattleRoleBase iRole )
	{
		return true;
	}

	/// <summary>
	/// 轉換目標
	/// </summary>
	public virtual void TransformTarget(TBattleRoleBase iRole , COMPLEX_TYPE iType = COMPLEX_TYPE.NONE)
	{
	}
	
	/// <summary>
	/// 負面條件判斷，輸入沒有的條件
	/// </summary>
	public virtual bool MemberTargetCheck( TGlobalEnum.MEMBER_TYPE iMember )
	{
		// Both negative checks default to true, so a condition that does not override them never
		// excludes a member or an enemy.
		return true;
	}
	
	/// <summary>
	/// 負面條件判斷，輸入沒有的條件
	/// </summary>
	public virtual bool EnemyTargetCheck( int iEnemy )
	{
		return true;
	}
}
