/*
 * Starts symbol sublimation and then the symbol attack, darkening the battle first when T2048
 * reports symbols ready; Update moves to ATTACK once sublimation has finished and the monster
 * attack is ready.
 */
using UnityEngine;
using Holoville.HOTween;

public class TStateSymbolSublimate : TState
{
	public enum STATE_TYPE
	{
		NONE,
		DARKEN,
		DARKEN_CHECK,
		SYMBOL_SUBLIMATE,
		SYMBOL_CHECK,
		
		MAX
	}
	
	public TStateSymbolSublimate( string iID )
	{
		m_StateID = iID;
	}
	
	public override void FirstUpdate( TAI iAI )
	{
		TBattle.Instance.SymbolSublimate();
		
		if( T2048.Instance.SymbolReady() == true )
		{
			// Stays true during the 0.5-second darken and is cleared in DarkenFinish, right before
			// the attack starts.
			TBattleParameter.s_IsAttackGrayChange = true;
			
			T2048.Instance.PrepareDarkList();
			TCoreTools.BlendingTo( TBattle.Instance , 
				"DarkColor" , 
				TGlobal.s_DarkColor , 
				0.5f , 
				EaseType.EaseOutSine , 
				0.0f , 
				1 , 
				true , 
				DarkenFinish , 
				null , 
				false , 
				false );
		}
		else
		{
			T2048.Instance.SymbolAttackStart();
		}
	}
	
	public override void Update( TAI iAI )
	{
		// Both checks must pass in the same frame; until then the state stays.
		if( T2048.Instance.IsSymbolSublimateFinish == true )
		{
			if( TBattle.Instance.IsMonsterAttackReady() == true )
			{
				iAI.ChangeState( TBattle.BATTLE_STATE.ATTACK.ToString() );
			}
		}
	}
	
	// Virtual function that would be called when just leaving this state.
	public override void LastUpdate( TAI iAI )
	{
	}
	
	/**
	 * Call back function.
	 */
	protected void DarkenFinish()
	{
		TBattleParameter.s_IsAttackGrayChange = false;
		T2048.Instance.SymbolAttackStart();
	}
}
