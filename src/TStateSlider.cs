/*
 * Slides the board's elements, waits for T2048 to report the slide finished, then checks corrosion
 * and picks the next battle state.
 */
using UnityEngine;
using Holoville.HOTween;

public class TStateSlider : TState
{
	public TStateSlider( string iID )
	{
		m_StateID = iID;
	}
	
	public override void FirstUpdate( TAI iAI )
	{
		T2048.Instance.MoveElement();
		TBattle.Instance.NextEffectFadeOut();
	}
	
	public override void Update( TAI iAI )
	{
		if( T2048.Instance.IsFinish == true )
		{
			T2048.Instance.CheckCorrosion();
			
			// HP is read after CheckCorrosion, so any HP loss made there can end the battle;
			// GENERATE is stored as the state to resume from.
			if( TBattle.Instance.CurrentHP <= 0 )
			{
				TBattleParameter.s_ContinueFromState = TBattle.BATTLE_STATE.GENERATE.ToString();
				iAI.ChangeState( TBattle.BATTLE_STATE.GAME_OVER.ToString() );
			}
			else
			{
				if( TBattleParameter.s_IsPerformanceRequired == true )
				{
					iAI.ChangeState( TBattle.BATTLE_STATE.SYMBOL_PERFORMANCE.ToString() );	
				}
				else
				{
					iAI.ChangeState( TBattle.BATTLE_STATE.SUPREMES_SYMBOL.ToString() );
				}
				
				// Slide passives run after ChangeState is requested, in the same frame.
				TBattle.Instance.RunAllPassive( 
					TGlobalEnum.PASSIVE_RUN_TYPE.SYMBOL_SLIDE );
				TEnemyManager.Instance.RunPassive( 
					TGlobalEnum.PASSIVE_RUN_TYPE.SYMBOL_SLIDE );
			}
		}
	}
	
	public override void LastUpdate( TAI iAI )
	{
		
	}
}
