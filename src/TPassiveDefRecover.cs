/*
 * Grants either a recovery buff or a defence buff, chosen by Parameter1 in DoIt. Both paths
 * compute an amount from Parameter2 and Parameter3, where Parameter3 is either a fixed value or
 * thousandths of a base stat, and attach an add/sub property to a role's battle data. Parameter2
 * is read through a different enum on each path, so the same stored integer names a different
 * base: 1 is current HP for DEF but the owner's ATK for RECOVER.
 */
using UnityEngine;


public class TPassiveDefRecover : TPassiveBase
{    
	public TPassiveDefRecover()
	{
	}
	
	~TPassiveDefRecover()
	{
	}
    
    /// <summary>
    /// Builds a DEF add/sub buff on the target, with StateCount cast to its buff type. Example:
    /// HPMAX with a Parameter3 of 200 and a max HP of 5000 gives 1000 DEF.
    /// </summary>
    protected void CheckDEF(TBattleRoleBase iTargetRole)
    {
        int nValue = 0;
		if (m_StateData.StateParameter2 == (int)PARAMETER_TWO_TWO.HP)
		{
			nValue = (int)(iTargetRole.BattleRoleData.m_HP * (m_StateData.StateParameter3/1000.0f));
		}
		else if (m_StateData.StateParameter2 == (int)PARAMETER_TWO_TWO.HPMAX)
		{
			nValue = (int)(iTargetRole.BattleRoleData.m_MaxHP * (m_StateData.StateParameter3/1000.0f));
		}
		else if (m_StateData.StateParameter2 == (int)PARAMETER_TWO_TWO.FIXED)
		{
			nValue = m_StateData.StateParameter3;
		}
		else 
		{
			TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數2設定錯誤");
			return;
		}

		TPropertyBase newProperty = new TAddSubProperty(this, (TPropertyBase.BUFF_TYPE)m_StateData.StateCount);
		newProperty.SetValue(nValue);
	    iTargetRole.BattleRoleData.AddBuff(TGlobalEnum.BATTLE_PROPERTY.DEF, newProperty);        
    }
    
    protected void CheckRecover(TBattleRoleBase iTargetRole)
    {
        int nValue = 0;
		if (m_StateData.StateParameter2 == (int)PARAMETER_ONE_TWO.ATK)
		{
			nValue = (int)(m_OwnerRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK) * (m_StateData.StateParameter3/1000.0f));
		}
		else if (m_StateData.StateParameter2 == (int)PARAMETER_ONE_TWO.FIXED)
		{
			nValue = m_StateData.StateParameter3;
		}
		else if (m_StateData.StateParameter2 == (int)PARAMETER_ONE_TWO.HPMAX)
		{
			// For a player owner the base is the team's max HP held by the battle object, not the
			// target's own.
			if(m_OwnerRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER )
				nValue = (int)(TBattle.Instance.BattleRoleData.m_MaxHP * (m_StateData.StateParameter3/1000.0f));
			else 
				nValue = (int)(iTargetRole.BattleRoleData.m_MaxHP * (m_StateData.StateParameter3/1000.0f));
		}
		else 
		{
			TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數2設定錯誤");
			return;
		}
		// The recover buff carries this state as owner, the applying role as buff owner, the buff
		// type from StateCount, and the time mode and remaining count from this state.
		TPropertyBase newProperty = TPropertyBase.CreateInstance<TAddSubProperty>();
		newProperty.Owner = this;
		newProperty.BuffOwner = m_OwnerRole;
		newProperty.e_Type = (TPropertyBase.BUFF_TYPE)m_StateData.StateCount;
		newProperty.SetValue(nValue);
		newProperty.TimeMode = (TGlobalEnum.TIME_MODE)m_StateData.TimeMode;
		newProperty.TimesLeft = m_TimeModeCount;
		// Player-owned recovery becomes a team buff stored on the battle object; otherwise it goes
		// on the target alone.
		if (m_OwnerRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
		{
		    TBattle.Instance.BattleRoleData.AddBuff(TGlobalEnum.BATTLE_PROPERTY.RECOVER, newProperty);	
		    TDebug.Log("add recover "+nValue+" buff to team...count "+(TPropertyBase.BUFF_TYPE)m_StateData.StateCount+",mode "+(TGlobalEnum.TIME_MODE)m_StateData.TimeMode+
				",count "+m_TimeModeCount);		   	
		}
		else
		{
		    iTargetRole.BattleRoleData.AddBuff(TGlobalEnum.BATTLE_PROPERTY.RECOVER, newProperty);	
		    TDebug.Log("add recover "+nValue+" buff to "+iTargetRole.name+",count "+(TPropertyBase.BUFF_TYPE)m_StateData.StateCount
				+",mode "+(TGlobalEnum.TIME_MODE)m_StateData.TimeMode+",count "+m_TimeModeCount);	    
		}				   		
    }
    
    public override void DoIt(TBattleRoleBase iTarget)
    {
		if (iTarget == null)
		{
            TDebug.Log("DefRecover Skill Target is null");
		    return;
		}
		
		if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.RECOVER)
		{
			CheckRecover(iTarget);
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.DEF)
		{
			CheckDEF(iTarget);
		}
		else
		{
			TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數1設定錯誤");
		}				
    }
    
    public enum PARAMETER_ONE
    {
        NONE,
        RECOVER,    //回覆
        DEF,        //防禦
        MAX,        
    }
    
    public enum PARAMETER_ONE_TWO
    {
        NONE,
        ATK,
        FIXED,
        HPMAX,
        MAX,
    }
    
    public enum PARAMETER_TWO_TWO
    {
        NONE,
        HP,
        HPMAX,
        FIXED,
        MAX,
    }
}
