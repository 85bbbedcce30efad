using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Plays victory effects and sound; this state never changes state itself.
/// </summary>
public class TStateVictory : TState
{
	// Constructor
	public TStateVictory( string iID )
	{
		m_StateID = iID;
	}
	
	public override void FirstUpdate( TAI iAI )
	{
		TBattleEffectManager.Instance.Victory();
		
		TBattle.Instance.VictoryEffectFadeIn( 
			TTextEffect.FADE_TYPE.LEFT_TO_RIGHT , 
			1.25f , 
			0.0f , 
			0.1f , 
			true );
		
		TAudioManager.Instance.PlaySound( TGlobalEnum.SE_TYPE.SE02027.ToString() , 1 );
	}
	
	// Virtual function that would be called when TAI::Udpate() is called
	public override void Update( TAI iAI )
	{
		
	}
	
	// Virtual function that would be called when just leaving this state.
	public override void LastUpdate( TAI iAI )
	{
		
	}
}
