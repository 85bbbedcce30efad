using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Checks whether the wave is cleared after attacks; otherwise runs post-attack passives and passes
/// to the enemy turn.
/// </summary>
public class TStateRecover : TState
{
	protected bool m_IsClearPlayed;
	
	// Constructor
	public TStateRecover( string iID )
	{
		m_StateID = iID;
	}
	
	// Virtual function that would be called when this state is just refreshe.
	public override void FirstUpdate( TAI iAI )
	{
		m_IsClearPlayed = false;
	}
	
	// Virtual function that would be called when TAI::Udpate() is called
	public override void Update( TAI iAI )
	{
		// Called every frame this state is active, before the clear check.
		TBattle.Instance.RestoreMonster();
		
		if( TEnemyManager.Instance.IsAllFadeOut() == true )
		{
			//
			// Show clear effect.
			//
			if( m_IsClearPlayed == false )
			{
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
				if( TWaveManager.Instance.IsBossWave() == true )
				{
					iAI.ChangeState( TBattle.BATTLE_STATE.VICTORY.ToString() );
					Debug.Log( "victory from generate" );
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
			// Passives run before IsAttack is read, so they can influence whether enemies attack
			// this turn.
			TBattle.Instance.RunAllPassive( TGlobalEnum.PASSIVE_RUN_TYPE.POST_ALL_ROLE_ATTACK );
			TEnemyManager.Instance.RunPassive( TGlobalEnum.PASSIVE_RUN_TYPE.POST_ALL_ROLE_ATTACK );
			if( TEnemyManager.Instance.IsAttack() == true )
			{
				iAI.ChangeState( TBattle.BATTLE_STATE.ENEMY_ATTACK.ToString() );
			}
			else
			{
				iAI.ChangeState( TBattle.BATTLE_STATE.ENEMY_RECOVER.ToString() );
			}
		}
	}
	
	// Virtual function that would be called when just leaving this state.
	public override void LastUpdate( TAI iAI )
	{
		// The combo count resets whenever this state is left, whatever the next state is.
		TBattleParameter.s_ComboCount = 0;
	}
}
