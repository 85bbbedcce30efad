/*
 * Runs the walk between waves: it starts the scene move and a wave text that fades in over 1.5
 * seconds and then out over 0.5 seconds, and on boss waves adds a 2-second warning before moving
 * to GENERATE_ENEMY. The fade callbacks and the boss tween callback set the flags that Update
 * polls each frame. Both the scene move and the text fade-out must finish before the boss warning
 * can start or the state can change.
 */
using UnityEngine;
using Holoville.HOTween;

public class TStateMove : TState
{
	public enum EFFECT_STATE
	{
		EFFECT_NOT_STARTED,
		EFFECT_PLAYING,
		EFFECT_FINISHED
	}

	/// <summary>
	/// Only a tween target: it is passed by name to BlendingToOne, and that tween's duration times
	/// the boss warning, so renaming the field breaks the lookup.
	/// </summary>
	public float m_DummyF;
	
	protected bool m_IsTextEffectFadeOut;

	protected EFFECT_STATE m_BossEffectState;
	
	// Constructor
	public TStateMove( string iID )
	{
		m_StateID = iID;
	}
	
	// Virtual function that would be called when this state is just refreshe.
	public override void FirstUpdate( TAI iAI )
	{
		if( TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1 )
		{
			if( TTutorial1.Instance != null 
			    && TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_24 )
			{
			    TTutorial1.Instance.m_IsLock = false;
			    TTutorial1.Instance.Next( null );
			}
		}
		
		m_IsTextEffectFadeOut = false;
		TSceneManager.Instance.Move();
		TBattle.Instance.WaveEffectFadeIn( TTextEffect.FADE_TYPE.LEFT_TO_RIGHT , 1.5f , 0.0f , 0.05f , true , TextEffectFadeInFinish );
		TBattle.Instance.HPRecover();
		
		// Non-boss waves skip the warning by starting already FINISHED.
		if( TWaveManager.Instance.IsBossWave() == true )
		{
			m_BossEffectState = EFFECT_STATE.EFFECT_NOT_STARTED;
		}
		else
		{
			m_BossEffectState = EFFECT_STATE.EFFECT_FINISHED;
		}
		
		// Compete mode
		if( TGlobal.s_CompeteModeType != TGlobalEnum.COMPETE_MODE_TYPE.NORMAL )
		{
			// Counts each wave entered in any compete mode other than NORMAL.
			++TGlobal.s_Compete_Wave;
		}
		
		TAudioManager.Instance.PlaySound( TGlobalEnum.SE_TYPE.SE02024.ToString() , 1 );
			
		m_DummyF = 0.0f;
	}
	
	// Virtual function that would be called when TAI::Udpate() is called
	public override void Update( TAI iAI )
	{
		//
		// Show Text Effect on the screen and wait for the effect.
		//
		if( TSceneManager.Instance.IsMoveFinish() && m_IsTextEffectFadeOut == true )
		{
			if( m_BossEffectState == EFFECT_STATE.EFFECT_FINISHED )
			{
				// Cleared before the change so this branch cannot run again.
				m_IsTextEffectFadeOut = false;
				iAI.ChangeState( TBattle.BATTLE_STATE.GENERATE_ENEMY.ToString() );

				if( TWaveManager.Instance.IsBossWave() == true )
				{
					TEnemyManager.Instance.StopBossWarning();
				}
			}
			else if( m_BossEffectState == EFFECT_STATE.EFFECT_NOT_STARTED )
			{
				TAudioManager.Instance.PlaySound( TGlobalEnum.SE_TYPE.SE02025.ToString() , 1 );
				
				TEnemyManager.Instance.PlayBossWarning();
				
				TCoreTools.BlendingToOne( 
					this , 
					"m_DummyF" , 
				    2.0f , 
				    EaseType.EaseInOutSine , 
				    0.0f , 
				    1 , 
				    true , 
				    OnBossEffectFinished , 
				    null , 
				    false , 
				    false );
				
				// Marks PLAYING so later frames neither restart the warning nor leave until
				// OnBossEffectFinished sets FINISHED.
				m_BossEffectState = EFFECT_STATE.EFFECT_PLAYING;
			}
		}
	}
	
	// Virtual function that would be called when just leaving this state.
	public override void LastUpdate( TAI iAI )
	{
		
	}
	
	protected void TextEffectFadeInFinish()
	{
		TBattle.Instance.WaveEffectFadeOut( TTextEffect.FADE_TYPE.LEFT_TO_RIGHT , 0.5f , 0.0f , 0.05f , true , TextEffectFadeOutFinish );
	}
	
	protected void TextEffectFadeOutFinish()
	{
		m_IsTextEffectFadeOut = true;
	}
	
	protected void OnBossEffectFinished()
	{
		TEnemyManager.Instance.StopBossWarning();
		
		m_BossEffectState = EFFECT_STATE.EFFECT_FINISHED;
	}
}
