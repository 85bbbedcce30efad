/*
 * Fades out the game-over effect, plays the boss or normal battle music depending on the current
 * wave, and calls Revive; Update never changes state itself.
 */
using UnityEngine;
using Holoville.HOTween;

public class TStateRevive : TState
{
	public TStateRevive( string iID )
	{
		m_StateID = iID;
	}
	
	public override void FirstUpdate( TAI iAI )
	{
		TBattle.Instance.GameOverEffectFadeOut();
		
		if( TWaveManager.Instance.IsBossWave() == true )
		{
			TAudioManager.Instance.PlayBGM( TGlobalEnum.BGM_TYPE.BGM02003.ToString() );
		}
		else
		{
			TAudioManager.Instance.PlayBGM( TGlobalEnum.BGM_TYPE.BGM02001.ToString() );
		}
		
		TBattle.Instance.Revive();
	}
	
	public override void Update( TAI iAI )
	{
		
	}
	
	public override void LastUpdate( TAI iAI )
	{
		
	}
}
