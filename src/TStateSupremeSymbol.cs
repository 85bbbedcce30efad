/*
 * Clears leftover symbol status numbers and starts supreme symbol handling, then waits for both
 * the clear flag and the status-use flag before choosing the next state.
 */
using UnityEngine;
using Holoville.HOTween;

public class TStateSupremeSymbol : TState
{
	public TStateSupremeSymbol( string iID )
	{
		m_StateID = iID;
	}
	
	public override void FirstUpdate( TAI iAI )
	{
		//
		// Handle old status, like dazzle.
		//
		T2048.Instance.RemoveStatusNum();
		
		//
		// Handle supreme symbol.
		//
		T2048.Instance.SupremeSymbolStart();
	}
	
	public override void Update( TAI iAI )
	{
		if( TBattleParameter.s_IsSupremeSymbolClear == true
		    && TBattleParameter.s_IsSymbolStatusUseFinish == true )
		{
			// check round to change state.
			int round = TBattle.Instance.BattleRoleData.MoveRoundTimesProperty.GetValue();
			// With s_SliderRound 2 and a move-round value of 3, the battle goes back to GENERATE;
			// with both at 3, it goes to COLDDOWN.
			if( TBattleParameter.s_SliderRound != round )
			{
				iAI.ChangeState( TBattle.BATTLE_STATE.GENERATE.ToString() );
			}
			else
			{
				iAI.ChangeState( TBattle.BATTLE_STATE.COLDDOWN.ToString() );
			}
			
			// Tutorial 3 at step 11 regains input and advances once this state ends.
			if( TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_3 )
			{
				if( TTutorial3.Instance != null 
				    && TTutorial3.Instance.e_Step == TTutorial3.STEP_TYPE.TUTORIAL_11 )
				{
					TMaskUI.s_IsCanInput = true;
					TTutorial3.Instance.Next();
				}
			}
		}
	}
	
	public override void LastUpdate( TAI iAI )
	{
		
	}
}
