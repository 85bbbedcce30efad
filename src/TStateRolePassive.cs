using UnityEngine;
using Holoville.HOTween;

/**
 * This state is used to pop out messages when a role passive skill is available.
 */
public class TStateRolePassive : TState
{
	// Constructor
	public TStateRolePassive( string iID )
	{
		m_StateID = iID;
	}

	// Virtual function that would be called when this state is just refreshe.
	public override void FirstUpdate( TAI iAI )
	{
		Debug.Log( "enter role passive state" );
		TBattle.Instance.RunAllPassive( TGlobalEnum.PASSIVE_RUN_TYPE.ROLE_PASSIVE );
		if( TRolePassiveBank.Instance.IsAnyPassiveExist() == true )
		{
			TRolePassiveBank.Instance.Perform();
		}
	}
	
	public override void Update( TAI iAI )
	{
		if( TBattleParameter.s_IsRolePassivePerformFinished == true )
		{
			// Next() advances the bank; Perform runs only while it returns true.
			if( TRolePassiveBank.Instance.Next() == true )
			{
				TRolePassiveBank.Instance.Perform();
			}
			else if( TStateSkill.s_IsDoSkill == true )
			{
				iAI.ChangeState( TBattle.BATTLE_STATE.INPUT.ToString() );
				TStateSkill.s_IsDoSkill = false;
			}
			else
			{
				Debug.Log( "no more role passive perform" );
				iAI.ChangeState( TBattle.BATTLE_STATE.EXTRA_RECORVER.ToString() );
			}
		}
	}
	
	// Virtual function that would be called when just leaving this state.
	public override void LastUpdate( TAI iAI )
	{
		
	}
}
