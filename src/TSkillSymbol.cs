/*
 * Changes a single board symbol in one of several ways chosen by the skill record. DoIt checks the
 * target and dispatches on SkillParameter1 to DesignateSymbol, Upgrade, Downgrade, Disappear or
 * SymbolStatus. Each of these acts only when the target is a TSymbolElement and does nothing
 * otherwise. The first four share one filter that leaves alone any symbol with one of seven status
 * types or five special number types. SymbolStatus uses its own narrower filter. SkillParameter2
 * carries the per-action value, and SkillParameter3 carries the status count.
 */
using UnityEngine;

/// <summary>
/// 狀態技能
/// 延伸 TSkillBase
/// </summary>
public class TSkillSymbol : TSkillActive
{
    protected float    m_DummyFloat;

	#region 建構立解構

	/// <summary>
	/// 建構立
	/// </summary>
	public TSkillSymbol()
		: base()
	{
    }

    public float DummyF
    {
        get
        {
            return m_DummyFloat;
        }

        set
        {
            m_DummyFloat = value;
        }
    }

	~TSkillSymbol()
	{
	}

	#endregion

	/// <summary>
	/// 指定消去
	/// </summary>
	protected void DesignateSymbol( TBattleRoleBase iTargetRole )
	{
		// The cast yields null for a role that is not a symbol, which turns the call into a no-op.
		// The same status and number exclusions are repeated in Upgrade, Downgrade and Disappear
		// and have to be kept in step.
		TSymbolElement e = iTargetRole as TSymbolElement;
		if( e != null && 
			e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.VINE &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.STONE &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.TOTEM &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.WOOD_BOX &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.UNIVERSAL )
		{
            // SkillParameter2 is one-based here, so a value of 3 sets number type 2.
            e.ChangeTo((TGlobalEnum.NUMBER_TYPE)(m_SkillData.SkillParameter2 - 1));
		}
	}

	/// <summary>
	/// 升級
	/// </summary>
	protected void Upgrade( TBattleRoleBase iTargetRole )
	{
		TSymbolElement e = iTargetRole as TSymbolElement;
        if (e != null &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.VINE &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.STONE &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.TOTEM &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.WOOD_BOX &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.UNIVERSAL )
		{
            // Raises the current type by SkillParameter2 steps, and any sum of 7 or more becomes
            // NUMBER_256. For example, 3 plus 2 gives 5, while 5 plus 3 gives 8 and therefore
            // NUMBER_256.
            int iTarget = (int)e.m_NumberType + m_SkillData.SkillParameter2;
            if (iTarget < 7)
            {
                e.ChangeTo((TGlobalEnum.NUMBER_TYPE)iTarget);
            }
            else
            {
                e.ChangeTo(TGlobalEnum.NUMBER_TYPE.NUMBER_256);
            }
		}
	}

	/// <summary>
	/// 降級
	/// </summary>
	protected void Downgrade( TBattleRoleBase iTargetRole )
	{
		TSymbolElement e = iTargetRole as TSymbolElement;
        // On top of the shared exclusions, only number types below 8 can be lowered.
        if (e != null && 
            (int)e.m_NumberType < 8 && 
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.VINE &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.STONE &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.TOTEM &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.WOOD_BOX &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.UNIVERSAL )
		{
            // Any result of 0 or less becomes NUMBER_2. For example, 4 minus 1 gives 3, but 2
            // minus 3 gives -1 and therefore NUMBER_2.
            int iTarget = (int)e.m_NumberType - m_SkillData.SkillParameter2;
            if ( iTarget > 0 )
            {
                e.ChangeTo((TGlobalEnum.NUMBER_TYPE)iTarget);
            }
            else
            {
                e.ChangeTo(TGlobalEnum.NUMBER_TYPE.NUMBER_2);
            }
		}
	}

    /// <summary>
    /// 消失
    /// </summary>
    protected void Disappear(TBattleRoleBase iTargetRole)
    {
        // Uses no value from the skill record; any symbol that passes the shared filter is removed
        // through its own Disappear.
        TSymbolElement e = iTargetRole as TSymbolElement;

        if (e != null &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.VINE &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB &&
            e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.STONE &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.TOTEM &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.WOOD_BOX &&
            e.m_NumberType != TGlobalEnum.NUMBER_TYPE.UNIVERSAL )
        {
            e.Disappear();
        }
    }

	/// <summary>
	/// 設定消除狀態
	/// </summary>
	protected void SymbolStatus( TBattleRoleBase iTargetRole )
	{
		TSymbolElement e = iTargetRole as TSymbolElement;
        // Only a symbol on a board, with no status yet and a number type below 7, can take a
        // status. A symbol that already has a status is left as it is rather than overwritten.
        if (e == null || e.m_SymbolBoard == null || e.m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.NONE || (int)e.m_NumberType >= 7)
		{
			return;
		}

		// 設定一般消除為功能消除
		e.m_SymbolStatusType = (TGlobalEnum.SYMBOL_STATUS_TYPE)m_SkillData.SkillParameter2;

		// 設定消除回數
		e.m_RemoveStatusNum = m_SkillData.SkillParameter3;

		// 做效果
		e.SymbolStatus( m_OwnerRole );

        // The sound and the tutorial only happen once a status has actually been set, because the
        // early return skips them. The tutorial receives the new status name and the symbol's
        // index.
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02041.ToString(), 1);

        T2048.Instance.StatusTutorial(e.m_SymbolStatusType.ToString(), e.m_Index);
	}

	/// <summary>
	/// 執行起來
	/// </summary>
    public override void DoIt(TBattleRoleBase iTarget)
	{
		// None of the helpers test their argument, so this check guards all of them.
		if( iTarget == null )
		{
			TDebug.Log( "Symbol Skill Target is null" );
			return;
		}

		if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.DESIGNATE)
		{
			// 指定消去
			DesignateSymbol( iTarget );
		}
		else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.UPGRADE)
		{
			// 升級
			Upgrade( iTarget );
		}
		else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.DOWNGRADE)
		{
			// 降級
			Downgrade( iTarget );
		}
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.DISAPPEAR)
        {
            // 消失
            Disappear(iTarget);
        }
		else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.STATUS)
		{
			// 狀態
            SymbolStatus(iTarget);

            // This runs after SymbolStatus whether or not a status was set, and it sets
            // AttackFinishTime to 1.0 for an enemy-monster owner that has battle data.
            TEnemyMonster monster = m_OwnerRole as TEnemyMonster;
            if (monster != null && monster.BattleRoleData != null)
            {
                // 強制結束怪物回合
                monster.AttackFinishTime = 1.0f;
            }
        }
		else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.UNUSUAL_DISSOLVE)
		{
			// 奇異の呪法の角色必要技能
		}
		else
		{
			// NONE, MAX and the values 6 to 9 land here. A value of 10 is accepted above but does
			// nothing in this class.
			TDebug.Warning( "狀態技能 ID : " + m_ID + "參數1設定錯誤" );
			return;
		}
	}

	/// <summary>
	/// 參數1
	/// </summary>
	public enum PARAMETER_ONE
	{
		/// <summary>
		/// Compared against SkillParameter1 as integers. UNUSUAL_DISSOLVE is fixed at 10, so MAX is
		/// 11 and 6 to 9 match no case.
		/// </summary>
		NONE = 0,				// 用
		DESIGNATE,				// 指定消去
		UPGRADE,				// 升級
		DOWNGRADE,				// 降級
        DISAPPEAR,              // 消失
        STATUS,                 // 狀態
		UNUSUAL_DISSOLVE = 10,	// 奇異の呪法，消除冰炎内属性
		MAX,
	}

	/// <summary>
	/// 參數2
	/// </summary>
	public enum PARAMETER_TWO
	{
		NONE = 0,				// 用
		VALUE_1,				// 減少
		VALUE_2,				// 增加
		MAX,
	}
}
