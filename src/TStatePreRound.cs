using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Runs post-round passives and recovery, then decides between game over, next wave, victory or
/// another round.
/// </summary>
public class TStatePreRound : TState
{
	protected bool m_IsClearPlayed;
	
	// Constructor
	public TStatePreRound( string iID )
	{
		m_StateID = iID;
	}
	
	// Virtual function that would be called when this state is just refreshe.
	public override void FirstUpdate( TAI iAI )
	{
		m_IsClearPlayed = false;
		
		// Passives run before Recover so their effects are part of what the recovery waits on.
		TBattle.Instance.RunAllPassive( TGlobalEnum.PASSIVE_RUN_TYPE.POST_ROUND );
		TEnemyManager.Instance.RunPassive( TGlobalEnum.PASSIVE_RUN_TYPE.POST_ROUND );
		
		TBattle.Instance.Recover();
	}
	
	// Virtual function that would be called when TAI::Udpate() is called
	public override void Update( TAI iAI )
	{
		if( TBattle.Instance.IsRecoverFinish() == true )
		{
			if( TBattle.Instance.CurrentHP <= 0 )
			{
				// Continue after game over resumes from GENERATE.
				TBattleParameter.s_ContinueFromState = TBattle.BATTLE_STATE.GENERATE.ToString();
				iAI.ChangeState( TBattle.BATTLE_STATE.GAME_OVER.ToString() );
			}
			else if( TEnemyManager.Instance.IsAllFadeOut() == true )
			{
				//
				// Show clear effect.
				//
				if( m_IsClearPlayed == false )
				{
					// Boss waves skip the stage clear effect; the flag stays false but the check
					// repeats harmlessly each frame.
					if( TWaveManager.Instance.IsBossWave() == false )
					{
						TBattle.Instance.PlayStageClearEffect();
						m_IsClearPlayed = true;
					}
				}
				
				//
				// Wait until performance finish.
				//
				if( TEnemyManager.Instance.IsAllDead() == true  
				    && TEnemyManager.Instance.IsAllPerformanceFinished() == true )
				{
					// A cleared boss wave ends the battle; any other cleared wave advances and
					// moves on.
					if( TWaveManager.Instance.IsBossWave() == true )
					{
						iAI.ChangeState( TBattle.BATTLE_STATE.VICTORY.ToString() );
					}
					else
					{
						//
						// Generate new monster and new wave
						//
						TWaveManager.Instance.NextWave();
						iAI.ChangeState( TBattle.BATTLE_STATE.MOVE.ToString() );
					}
				}
			}
			else
			{
				// Enemies remain, so a new round starts.
				iAI.ChangeState( TBattle.BATTLE_STATE.GENERATE.ToString() );
			}
		}
	}
	
	// Virtual function that would be called when just leaving this state.
	public override void LastUpdate( TAI iAI )
	{
		
	}
}
