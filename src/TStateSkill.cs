using UnityEngine;
using Holoville.HOTween;

/**
 * This state is used to activate using skill.
 */
public class TStateSkill : TState
{
	
	/// <summary>
	/// Set elsewhere once the skill has been done; this state and TStateRolePassive read and clear
	/// it.
	/// </summary>
	public static bool s_IsDoSkill;
	/// <summary>
	/// Which member UseSkill is called for when this state is entered.
	/// </summary>
	public static TGlobalEnum.MEMBER_TYPE se_Member = TGlobalEnum.MEMBER_TYPE.MEMBER_ONE;
	
	protected float m_Timer;
	
	/***************
	 * Interfaces  *
	 ***************/
	// Constructor
	public TStateSkill( string iID )
	{
		m_StateID = iID;
	}
	
	// Virtual function that would be called when this state is just refreshe.
	public override void FirstUpdate( TAI iAI )
	{
		TBattle.Instance.UseSkill( TStateSkill.se_Member );
		
		m_Timer = Time.time;
		s_IsDoSkill = false;
		
	}
	
	public override void Update( TAI iAI )
	{
		// Waits until the skill is done, effects are over and the board is no longer being sorted.
		if( s_IsDoSkill == true
		    && TBattleParameter.IsEffectFinished == true
		    && TBattleParameter.s_IsSortBoard == false )
		{
			//
			// Wait for the boss is fade out.
			//
			if( TEnemyManager.Instance.IsAllFadeOut() == true )
			{
				//
				// Wait until performance finish.
				//
				if( TEnemyManager.Instance.IsAllDead() == true  
				    && TEnemyManager.Instance.IsAllPerformanceFinished() == true )
				{
					if( TWaveManager.Instance.IsBossWave() == true )
					{
						iAI.ChangeState( TBattle.BATTLE_STATE.VICTORY.ToString() );
						s_IsDoSkill = false;
						Debug.Log( "victory from generate" );
					}
					else
					{
						//
						// Generate new monster and new wave
						//
						TWaveManager.Instance.NextWave();

						iAI.ChangeState( TBattle.BATTLE_STATE.MOVE.ToString() );
						s_IsDoSkill = false;
					}
				}
			}
			else
			{
				if( TBattle.Instance.IsRolePassiveSkillAvailable() == true )
				{
					// s_IsDoSkill stays true here so TStateRolePassive returns to INPUT
					// afterwards.
					iAI.ChangeState( TBattle.BATTLE_STATE.ROLE_PASSIVE.ToString() );
				}
				else
				{
					iAI.ChangeState( TBattle.BATTLE_STATE.INPUT.ToString() );
					s_IsDoSkill = false;
				}
			}
		}
	}
	
	// Virtual function that would be called when just leaving this state.
	public override void LastUpdate( TAI iAI )
	{
		
	}
}
