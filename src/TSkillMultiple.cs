/*
 * Builds up to three sub-skills from one skill record and, when run, gives each an independent
 * chance to fire. Initial reads the record's three index/rate parameter pairs, and CreateSkill
 * turns each usable pair into a TSubSkill. DoIt then walks the list in that order, rolls a
 * per-mille chance for each entry and runs those that pass and are not cooling down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多件技能
/// 延伸 TSkillBase
/// </summary>
public class TSkillMultiple : TSkillActive
{
    /// <summary>
    /// 子技能表
    /// </summary>
    protected List<TSubSkill> m_SkillList = new List<TSubSkill>();

	#region 建構立解構

	/// <summary>
	/// 建構立
	/// </summary>
	public TSkillMultiple()
		: base()
	{
    }

	~TSkillMultiple()
	{
		m_SkillList.Clear();
		m_SkillList = null;
	}

	#endregion

	/// <summary>
	/// 初始化
	/// </summary>
    public override void Initial(TSkillDataCenter.TSkillData iData, TBattleRoleBase iRole)
    {
        // The base setup runs first, and the sub-skills are built afterwards for the owner held in
        // m_OwnerRole.
        base.Initial(iData, iRole);

        // 依據技能資料建立子技能
        if (iData != null)
        {
            // Each pair is index then rate: parameter 2 with 1, 4 with 3, 6 with 5. A pair whose
            // index is 0 or whose lookup fails adds nothing, so the list holds zero to three
            // entries.
            CreateSkill( iData.SkillParameter2 , iData.SkillParameter1 );
            CreateSkill( iData.SkillParameter4 , iData.SkillParameter3 );
            CreateSkill( iData.SkillParameter6 , iData.SkillParameter5 );
        }
    }

    /// <summary>
    /// 建立子技能
    /// </summary>
    /// <param name="iIndex"> 技能 </param>
	/// <param name="iRate"> 機率 </param>
    protected void CreateSkill( int iIndex , int iRate )
    {
        if (iIndex == 0)
        {
            return;
        }

        // Indices are one-based, so an index of 4 reads table entry 3.
        TSkillDataCenter.TSkillData skillData = TSkillDataCenter.Instance.GetData(iIndex - 1);
        if (skillData == null)
        {
            return;
        }

        // The null test only catches a factory that returns nothing; the explicit cast is applied
        // before it.
        TSkillActive skill = (TSkillActive)TFactory.CreateActiveSkill(skillData, m_OwnerRole);
        if (skill == null)
        {
            return;
        }

        TSubSkill sub = new TSubSkill();
        sub.m_Rate = iRate;
        sub.m_Skill = skill;

        m_SkillList.Add(sub);
    }

    /// <summary>
    /// 執行
    /// </summary>
    public override void Run()
    {
        // No target is passed. DoIt ignores its argument and starts each sub-skill through that
        // sub-skill's own Run.
        DoIt( null );
    }

    /// <summary>
    /// 執行起來
    /// </summary>
    public override void DoIt(TBattleRoleBase iTarget)
    {
        foreach( TSubSkill sub in m_SkillList )
        {
            if (sub.m_Rate == 0)
            {
                // 不發動
                continue;
            }
            
            if( sub.m_Skill == null )
            {
                continue;
            }

            // Rates are per mille. A rate of 1000 fires without a roll. Any other rate draws 0 to
            // 999, so a rate of 250 passes on 250 of 1000 values, or a quarter of the time, and a
            // rate above 1000 always passes.
            if (sub.m_Rate == 1000)
            {
                // 機率 100%

                // 判斷是否冷卻中
                if (sub.m_Skill.IsCanUse())
                {
                    sub.m_Skill.Run();
                }
            }
            else
            {
                // The roll is made before the cooldown check, so a skill that is cooling down
                // still uses up its draw.
                int iResult = UnityEngine.Random.Range(0, 1000);
                if (iResult >= 0 && iResult < sub.m_Rate)
                {
                    // 判斷是否冷卻中
                    if (sub.m_Skill.IsCanUse())
                    {
                        sub.m_Skill.Run();
                    }
                }
            }
        }
    }

    #region 內部類別

    /// <summary>
    /// 子技能
    /// </summary>
    public class TSubSkill
    {
        /// <summary>
        /// 發動機率
        /// </summary>
        public int m_Rate;

        /// <summary>
        /// 技能
        /// </summary>
        public TSkillActive m_Skill;
    }

    #endregion
}
