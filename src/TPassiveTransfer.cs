/*
 * Switches how attacks pick targets, how damage is spread, how many times actions repeat and how
 * extra recovery works, all chosen by Parameter1 and Parameter2 in DoIt. Most changes go onto a
 * role's battle data as properties built by the AddBuff helpers, which share the owner, the buff
 * type from StateCount, the time mode and m_TimeModeCount. Others write fields directly on the
 * target, the battle object or the shared TExtraRecoverBank. ShowHintIcon shows the matching icons
 * for the target-changing modes.
 */
using UnityEngine;


public class TPassiveTransfer : TPassiveBase
{    
	public TPassiveTransfer()
	{
	}
	
	~TPassiveTransfer()
	{
	}
    
    /// <summary>
    /// The value depends on Parameter1: 1 for ATTACK_TARGET and Parameter3 for CAST_TIMES. DoIt
    /// calls this overload only from those two branches.
    /// </summary>
    protected void AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY iType, TBattleRoleBase iRole)
    {
        TPropertyBase newProperty = TPropertyBase.CreateInstance<TAddSubProperty>();
        newProperty.Owner = this;
		newProperty.BuffOwner = m_OwnerRole;
		newProperty.e_Type = (TPropertyBase.BUFF_TYPE)m_StateData.StateCount;
        newProperty.TimeMode = (TGlobalEnum.TIME_MODE)m_StateData.TimeMode;
		newProperty.TimesLeft = m_TimeModeCount;
        if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.ATTACK_TARGET)
		{
            newProperty.SetValue(1);	
            TDebug.Log("add add/sub buff of "+iType+" to "+iRole.name+" with value 1,count "+(TPropertyBase.BUFF_TYPE)m_StateData.StateCount
				+",mode "+(TGlobalEnum.TIME_MODE)m_StateData.TimeMode+",count "+m_TimeModeCount);		    
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.CAST_TIMES)
		{
    		newProperty.SetValue(m_StateData.StateParameter3);
		}
	    iRole.BattleRoleData.AddBuff(iType, newProperty);	       
    }
    
    /// <summary>
    /// Same setup as the overload above, but the caller passes the value in instead of it being
    /// read from Parameter1.
    /// </summary>
    protected void AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY iType, TBattleRoleBase iRole, int iATK)
    {
        TPropertyBase newProperty = TPropertyBase.CreateInstance<TAddSubProperty>();
        newProperty.Owner = this;
        newProperty.BuffOwner = m_OwnerRole;
        newProperty.e_Type = (TPropertyBase.BUFF_TYPE)m_StateData.StateCount;
        newProperty.TimeMode = (TGlobalEnum.TIME_MODE)m_StateData.TimeMode;
        newProperty.TimesLeft = m_TimeModeCount;
		newProperty.SetValue(iATK);
	    iRole.BattleRoleData.AddBuff(iType, newProperty);	       
    }
    
    /// <summary>
    /// Same setup with a TMultiProperty instead of an add/sub property; DoIt uses it for extra
    /// recovery with Parameter3 as the value.
    /// </summary>
    protected void AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY iType, TBattleRoleBase iRole, int iValue)
    {
        TPropertyBase newProperty = TPropertyBase.CreateInstance<TMultiProperty>();
        newProperty.Owner = this;
        newProperty.BuffOwner = m_OwnerRole;
        newProperty.e_Type = (TPropertyBase.BUFF_TYPE)m_StateData.StateCount;
        newProperty.TimeMode = (TGlobalEnum.TIME_MODE)m_StateData.TimeMode;
        newProperty.TimesLeft = m_TimeModeCount;
        newProperty.SetValue(iValue);
	    iRole.BattleRoleData.AddBuff(iType, newProperty);
    }

    public override void DoIt(TBattleRoleBase iTarget)
    {
		if (iTarget == null)
		{
            TDebug.Log("Transfer Skill Target is null");
		    return;
		}
		
		if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.ATTRIBUTE)
		{
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.SYMBOL)
		{
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.ATTACK_TARGET)
		{
    	    // A Parameter2 of 1 buffs the target's target number type and 2 its target side type;
    	    // any other value is ignored without a warning.
    	    if (m_StateData.StateParameter2 == 1)
    	    {
    	        TDebug.Log("change target number type to all");
    	        AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.TARGET_NUMBER_TYPE, iTarget);
    	    }
    	    else if (m_StateData.StateParameter2 == 2)
    	    {
    	        TDebug.Log("change target side type to self");
    	        AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.TARGET_SIDE_TYPE, iTarget);        
    	    }		    
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.ATTACK_DAMAGE)
		{
    	    if (m_StateData.StateParameter2 == 1)
    	    {
    	        // The battle object is also passed around as a role, so it can arrive as iTarget,
    	        // and focus mode needs a real role. Returning here also skips the member
    	        // assignment at the end of this branch.
    	        if (iTarget == TBattle.Instance)
    	        {
    	            TDebug.Log("Error : iTarget is BattleUI");
    	            return;
    	        }
    	        iTarget.BattleRoleData.e_Attack_Damage_Type = TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_FOCUS;

    	        // A Parameter3 of 0 saves the record with no condition, while 1 and 2 pass
    	        // TargetParameter2 as the condition ID; TargetSaveAtkData picks the list from the
    	        // same value.
    	        if (m_StateData.StateParameter3 == 0)
    	        {
    	            TargetSaveAtkData(iTarget);
    	        }
    	        else if (m_StateData.StateParameter3 == 1 || m_StateData.StateParameter3 == 2)
    	        {
    	            TargetSaveAtkData(iTarget, m_StateData.TargetParameter2);
    	        }
    	        else
    	        {
    	            TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數3設定錯誤");
    	        }
    	    }
    	    else if (m_StateData.StateParameter2 == 2)
    	    {
    	        // Distribution mode is set on the battle object's team data whatever iTarget is,
    	        // together with the state's time mode and time parameter.
    	        TBattle.Instance.BattleRoleData.e_Attack_Damage_Type = 
					    TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_MAX_DISTRIBUTE;
				TBattle.Instance.BattleRoleData.PassiveSwitchTimeMode = (TGlobalEnum.TIME_MODE)m_StateData.TimeMode;
				TBattle.Instance.BattleRoleData.PassiveSwitchTimeParameter = m_StateData.TimeParameter;
    	    }
    	    else if (m_StateData.StateParameter2 == 3)
    	    {
    	        if (iTarget == TBattle.Instance)
    	        {
    	            TDebug.Log("Error : iTarget is BattleUI");
    	            return;
    	        }
    	        iTarget.BattleRoleData.e_Attack_Damage_Type = 
					TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_EQUALLY;
				iTarget.BattleRoleData.PassiveSwitchTimeMode = (TGlobalEnum.TIME_MODE)m_StateData.TimeMode;
				iTarget.BattleRoleData.PassiveSwitchTimeParameter = m_StateData.TimeParameter;
    	        //---------------------
                //    count Role Atk and return Total
                //  ---------------------
    	        int nCount = 0;
				// Sums the ATK of every member slot present, skipping MAX, so AverageAtk can give
				// each the integer mean. Example: 300, 400 and 500 total 1200 over 3, so each gets
				// 400; a total of 1000 over 3 gives 333.
				int nTotalAtk = 0;
    	        System.Array memberTypes = System.Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE));  
    	        foreach(TGlobalEnum.MEMBER_TYPE  Type in memberTypes)  
    	        {
    	                if (Type == TGlobalEnum.MEMBER_TYPE.MAX) continue;

    	                TBattleRoleBase member = TBattle.Instance.GetMember(Type);
    	                if (member != null)
    	                {
    	                    nCount++;
    	                    nTotalAtk += member.BattleRoleData.AtkProperty.GetValue();
    	                }   	
    	        }
    	        AverageAtk(nTotalAtk/nCount);
    	    }
    	    else
    	    {
    	   		TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數2設定錯誤");
    	    }
    	   
    	   //   set ownerMember for AtkdataHolder and TargetHolder
    	   	TBattleMember member1 = m_OwnerRole as TBattleMember;
    	   	// Reached after any Parameter2 value, the warning case included; when the owner is a
    	   	// battle member, its slot is recorded on both the battle object and the target.
    	   	if (member1 != null)
    	   	{
    	   		TBattle.Instance.BattleRoleData.e_Attack_Damage_Use_Member = member1.e_Member;
		        iTarget.BattleRoleData.e_Attack_Damage_Use_Member = member1.e_Member;
    	   	}
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.CAST_TIMES)
		{
    	    // Parameter3 is the buff value in all three cases; the move-round count always goes to
    	    // the battle object rather than the target.
    	    if (m_StateData.StateParameter2 == 1)
    	    {
    	        AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_NORMAL_ATTACK, iTarget);
    	    }
    	    else if (m_StateData.StateParameter2 == 2)
    	    {
    	        AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_SKILL, iTarget);        
    	    }
    	    else if (m_StateData.StateParameter2 == 3)
    	    {
    	        AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_MOVE_ROUND, TBattle.Instance);        
    	    }
    	    else
    	    {
    	        TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數2設定錯誤");
    	    }		    
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.EXTRA_DAMAGE)
		{
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.EXTRA_RECORVER)
		{
    	    if (m_StateData.StateParameter2 == 1)
    	    {
    	        if (iTarget == TBattle.Instance)
    	        {
    	            TDebug.Log("Error : iTarget is BattleUI");
    	            return;
    	        }
    	        // The buff is added before Parameter5 is checked. An invalid Parameter5 only logs
    	        // a warning and leaves IsDefense at its earlier value, while everything else stays
    	        // applied.
    	        iTarget.BattleRoleData.e_Extra_Recorver_Type = TGlobalEnum.EXTRA_RECORVER_TYPE.DAMAGE;
                TExtraRecoverBank.Instance.ShowExtraRecover(true);
    	        AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.EXTRA_RECORVER, iTarget, m_StateData.StateParameter3);
    	        // Parameter4 becomes the bank's target selection and Parameter6 its accumulate
    	        // mode, both cast directly from the stored integers.
    	        TExtraRecoverBank.Instance.TargetSelect = (TGlobalEnum.ROLE_PASSIVE_ENEMY_COUNT)m_StateData.StateParameter4;
    	        TExtraRecoverBank.Instance.Accumulate = (TGlobalEnum.ACCUMULATE)m_StateData.StateParameter6;
    	        if(m_StateData.StateParameter5 == 1)
    	        {
    	        	TExtraRecoverBank.Instance.IsDefense = true;
    	        }
    	        else if (m_StateData.StateParameter5 == 2)
    	        {
    	        	TExtraRecoverBank.Instance.IsDefense = false;
    	        }
				else
				{
					TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數5設定錯誤");
    	        }
    	    }
    	    else
    	    {
    	        TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數2設定錯誤");
    	    }		    
		}		
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.HEART_SYMBOL)
		{
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.SHIELD_SYMBOL)
		{
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.NUMBER_256_SYMBOL)
		{
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.SACRIFICE_LIFE)
		{
		}
		else 
		{
			TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數1設定錯誤");
		}		
    }
    
    /// <summary>
    /// Mirrors the ATTACK_TARGET branch of DoIt: a Parameter2 of 1 shows the ATTACK_ALL icon on the
    /// team and 2 shows the ADDICT icon on every monster. Each icon gets the remaining count and
    /// the current frame number.
    /// </summary>
    public override void ShowHintIcon()
    {
		if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.ATTACK_TARGET)
		{
    	    if (m_StateData.StateParameter2 == 1)
    	    {
    	        TDebug.Log("change target number type to all..."+m_TimeModeCount+" rounds left");
				                                TTeamBuffAgent.Instance.ShowBuff(     TGlobalEnum.BUFF_TYPE.ATTACK_ALL,
										m_TimeModeCount,
										Time.frameCount);
    	    }
    	    else if (m_StateData.StateParameter2 == 2)
    	    {
    	        TDebug.Log("change target side type to self..."+m_TimeModeCount+" rounds left");
    	        TEnemyManager.Instance.ShowAllMonsterBuff(TGlobalEnum.BUFF_TYPE.ADDICT,
										m_TimeModeCount,
										Time.frameCount);    
    	    }		    
		}		
    }
    
    /// <summary>
    /// Builds a ScriptableObject record, always marked ATTACK_FOCUS, holding the target, the
    /// optional condition ID and all six parameters. A Parameter3 of 0 or 1 files it in the battle
    /// object's role list and 2 in its enemy list; other values leave it unstored, though DoIt
    /// never passes them.
    /// </summary>
    protected void TargetSaveAtkData(TBattleRoleBase iTarget, string iCondition = null)
    {
		TRoleAttackDamageTransfer newData = ScriptableObject.CreateInstance<TRoleAttackDamageTransfer>();
		newData.m_Role = iTarget;
		newData.m_AttackDamageTransferType = TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_FOCUS;
		
		newData.m_ConditionID = iCondition;
		newData.m_Parameter1 = m_StateData.StateParameter1;
		newData.m_Parameter2 = m_StateData.StateParameter2;
		newData.m_Parameter3 = m_StateData.StateParameter3;
		newData.m_Parameter4 = m_StateData.StateParameter4;
		newData.m_Parameter5 = m_StateData.StateParameter5;
		newData.m_Parameter6 = m_StateData.StateParameter6;
		if (m_StateData.StateParameter3 == 0)
		{
		    TBattle.Instance.BattleRoleData.RoleAttackDamageTransfer.Add(newData);
		}
		else if (m_StateData.StateParameter3 == 1)
		{
		    TBattle.Instance.BattleRoleData.RoleAttackDamageTransfer.Add(newData);
		}
		else if (m_StateData.StateParameter3 == 2)
		{  
		    TBattle.Instance.BattleRoleData.EnemyAttackDamageTransfer.Add(newData);
		}
    }
    
    /// <summary>
    /// DoIt passes the mean computed from the total, and every present member slot except MAX gets
    /// that same ATK value.
    /// </summary>
    protected void AverageAtk(int iTotalAtk)
    {
        System.Array memberTypes = System.Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE));
        foreach(TGlobalEnum.MEMBER_TYPE  Type in memberTypes)  
        {
            if (Type == TGlobalEnum.MEMBER_TYPE.MAX) continue;

            TBattleRoleBase member = TBattle.Instance.GetMember(Type);
            if (member != null)
            {
                member.BattleRoleData.AtkProperty.SetValue(iTotalAtk);
            }   	
        }
    }
    
    /// <summary>
    /// Stored Parameter1 integers follow this order from NONE at 0, so ATTACK_TARGET is 3 and
    /// CAST_TIMES is 5; inserting a member shifts every configured value after it.
    /// </summary>
    public enum PARAMETER_ONE
    {
        NONE,
        ATTRIBUTE,
        SYMBOL,
        ATTACK_TARGET,  //攻擊目標方式轉換  
        ATTACK_DAMAGE,
        CAST_TIMES,
        EXTRA_DAMAGE,
        EXTRA_RECORVER,
        HEART_SYMBOL,
        SHIELD_SYMBOL,
        NUMBER_256_SYMBOL,
        SACRIFICE_LIFE,
        MAX,
    }
    
    public enum PARAMETER_FOUR
    {
        NONE,
        DEF,
        NODEF,
        MAX,
    }    
}
