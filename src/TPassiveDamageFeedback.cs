/*
 * Sends damage back at whoever struck the owner of this passive. DoIt picks the attacker, using
 * the battle object's shared attacker when the owner is on the player side. It checks the
 * configured Parameter1 against the attack's mode and calls DamageBack. DamageBack computes the
 * amount from Parameter3 and Parameter4, trims it with CheckDEF and routes it either to the
 * attacking monster or to the battle object. All settings are stored integers compared against the
 * nested enums.
 */
using UnityEngine;


public class TPassiveDamageFeedback : TPassiveBase
{    
	public TPassiveDamageFeedback()
	{
	}
	
	~TPassiveDamageFeedback()
	{
	}
    
    /// <summary>
    /// Subtracts the target's DEF only when Parameter5 is DEF, then floors the result by the
    /// owner's side: 1 for a player owner, 0 otherwise. Example: 1000 damage against 1200 DEF gives
    /// -200, returned as 1 for a player owner.
    /// </summary>
    protected int CheckDEF(int iDamage, int iDef)
    {
		int nDamage = iDamage;
		if (m_StateData.StateParameter5 == (int)PARAMETER_FIVE.DEF)
		{
    		nDamage -= iDef;
		}
		//當有受傷當1
    	if (m_OwnerRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
    	{
    	    nDamage = Mathf.Max(nDamage, 1);
    	}
    	else
    	{
    		nDamage = Mathf.Max(nDamage, 0);
    	}		
		return nDamage;
    }
    
    protected void DamageBack(TBattleRoleBase iWhoAttacker, TBattleRoleBase iTargetRole)
    {
		int nDamage = 0;
		if (m_StateData.StateParameter3 == (int)PARAMETER_THREE.MULTIPLY)
		{
			if (iWhoAttacker == null)
			{
				TDebug.Warning("[受擊反饋狀態技能] 狀態技能 ID : "+m_StateData.StateID+"沒有參數提供者，無法計算");
				return;
			}
			
			// Parameter4 is in thousandths of the attacker's last dealt damage: 2000 with a
			// Parameter4 of 500 gives 1000.
			nDamage = (int)(iWhoAttacker.BattleRoleData.m_TargetDamage * (m_StateData.StateParameter4/1000.0f));
			nDamage = CheckDEF(nDamage, iTargetRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
		}
		else if (m_StateData.StateParameter3 == (int)PARAMETER_THREE.FIXED)
		{
			nDamage = m_StateData.StateParameter4;
			nDamage = CheckDEF(nDamage, iTargetRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF));
		}
		else
		{
			TDebug.Warning("[受擊反饋狀態技能] 狀態技能 ID : "+m_StateData.StateID+"參數3設定錯誤");
			return;
		}
		
		// A player-side target means the attacker is taken as a TEnemyMonster, which receives the
		// damage tagged with the target's Property1 attribute. Any other target sends the damage
		// to the battle object instead.
		if(iTargetRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
		{
			TEnemyMonster role = iWhoAttacker as TEnemyMonster;
			role.DamageByFeedback(nDamage,(TGlobalEnum.ATTRIBUTE_TYPE)iTargetRole.RoleData.Property1);
		}
		else
		{
			TBattle.Instance.DamageByFeedBack(nDamage);
		}						
    }
    
    public override void DoIt(TBattleRoleBase iTarget)
    {		
		if (iTarget == null)
		{
            TDebug.Log("Damage Feedback Skill Target is null");
		    return;
		}
		
		TBattleRoleBase WhoAttacker = m_OwnerRole.WhoAttacker;
    	if (m_OwnerRole.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER)
    	{
    		WhoAttacker = TBattle.Instance.WhoAttacker;
    	}		
		
		// Each branch needs both the configured Parameter1 and a matching attack mode. ALL accepts
		// any mode except NONE, while NORMAL and SKILL test their flag with TCoreTools.Has; a
		// mismatch reaches the final Parameter1 warning.
		if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.ALL && WhoAttacker.AtkkMode != TGlobalEnum.ATK_MODE.NONE)
		{
		    if (m_StateData.StateParameter2 == (int)PARAMETER_TWO.DAMAGE_BACk)
		    {
		        DamageBack(WhoAttacker, iTarget);
		    }
		    else 
		    {
		        TDebug.Warning("[受擊反饋狀態技能] 狀態技能 ID : "+m_StateData.StateID+"參數2設定錯誤");
		    }		      
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.NORMAL && TCoreTools.Has<TGlobalEnum.ATK_MODE>(WhoAttacker.AtkkMode, TGlobalEnum.ATK_MODE.NORMAL))
		{
		    if (m_StateData.StateParameter2 == (int)PARAMETER_TWO.DAMAGE_BACk)
		    {

		        DamageBack(WhoAttacker, iTarget);
		    }
		    else 
		    {
		        TDebug.Warning("[受擊反饋狀態技能] 狀態技能 ID : "+m_StateData.StateID+"參數2設定錯誤");
		    }		      
		}		
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.SKILL && TCoreTools.Has<TGlobalEnum.ATK_MODE>(WhoAttacker.AtkkMode, TGlobalEnum.ATK_MODE.SKILL))
		{
		    if (m_StateData.StateParameter2 == (int)PARAMETER_TWO.DAMAGE_BACk)
		    {
		        DamageBack(WhoAttacker, iTarget);
		    }
		    else 
		    {
		        TDebug.Warning("[受擊反饋狀態技能] 狀態技能 ID : "+m_StateData.StateID+"參數2設定錯誤");
		    }            
		}
		else
		{
			TDebug.Warning("[受擊反饋狀態技能] 狀態技能 ID : "+m_StateData.StateID+"參數1設定錯誤");
		}	
    }

public enum PARAMETER_FIVE
{
    NONE,
    DEF,
    NODEF,
    MAX,
}
 public enum PARAMETER_ONE
    {
        NONE,
        ALL,
        NORMAL,
        SKILL,
        MAX,
    }
    public enum PARAMETER_THREE 
    {
        NONE,
        MULTIPLY, //依照對方攻擊力的倍數
        FIXED,
        MAX,
    }

    public enum PARAMETER_TWO
    {
        NONE,
        DAMAGE_BACk,
        MAX,
    }
 	
}
