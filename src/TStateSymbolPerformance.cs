using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

/// <summary>
/// Plays each symbol performance in order, pausing 2 seconds for a skill when a finished symbol has
/// a skill group.
/// </summary>
public class TStateSymbolPerformance : TState
{
	public enum PERFORM_STATE
	{
		SYMBOL_PERFORMING,
		USING_SKILL	
	}
	
	protected List<TSymbolElement> m_PerformanceList;
	protected PERFORM_STATE m_PerformState;
	
	// Skill:
	protected bool m_IsUsingSkill;
	protected string m_SkillGroupID;
	
	protected float m_Time;
	
	// Constructor
	public TStateSymbolPerformance( string iID )
	{
		m_StateID = iID;
	}
	
	public bool IsUsingSkill
	{
		get
		{
			return m_IsUsingSkill;
		}
		set
		{
			m_IsUsingSkill = value;	
		}
	}
	
	// Virtual function that would be called when this state is just refreshe.
	public override void FirstUpdate( TAI iAI )
	{
		m_PerformanceList = T2048.Instance.GetPerformanceSymbol();

		// GetPerformanceSymbol must return at least one symbol; an empty list throws here.
		m_PerformanceList[0].StartPerformance();
		// The skill group is read from each symbol as its performance starts.
		m_SkillGroupID = m_PerformanceList[0].m_SkillGroupID;
		
		m_PerformState = PERFORM_STATE.SYMBOL_PERFORMING;
	}
	
	// Virtual function that would be called when TAI::Udpate() is called
	public override void Update( TAI iAI )
	{
		//
		// Normal symbol performance.
		//
		if( m_PerformState == PERFORM_STATE.SYMBOL_PERFORMING )
		{
			if( m_PerformanceList[0].IsPerformanceFinished() )
			{
				m_PerformanceList.RemoveAt( 0 );
				
				//
				// Prepare next performance or stop and finish state.
				//
				if( string.IsNullOrEmpty( m_SkillGroupID ) == true
				    || m_SkillGroupID == "0" )
				{
					if( m_PerformanceList.Count == 0 )
					{
						iAI.ChangeState( TBattle.BATTLE_STATE.SUPREMES_SYMBOL.ToString() );
						Debug.Log( "finish performance" );
					}
					else
					{
						m_PerformanceList[0].StartPerformance();
						m_SkillGroupID = m_PerformanceList[0].m_SkillGroupID;
						m_PerformState = PERFORM_STATE.SYMBOL_PERFORMING;
					}
				}
				else
				{
					//
					// Start using skill
					//
					m_Time = Time.time;
					m_IsUsingSkill = true;
					Debug.Log( "use skill of group " + m_SkillGroupID );
					
					// m_SkillGroupID is refreshed when the next performance starts.
					TIndieSkillAgent.Instance.UseASkillInGroup( m_SkillGroupID );
		
					m_PerformState = PERFORM_STATE.USING_SKILL;
				}
			}
		}
		//
		// Using skill
		//
		else if( m_PerformState == PERFORM_STATE.USING_SKILL )
		{
			float deltaTime = Time.time - m_Time;
			// Skill use is timed by a fixed 2 second wait rather than a completion signal.
			if( deltaTime > 2.0f )
			{
				Debug.Log( "finish using skill" );
				//
				// Prepare next performance or stop and finish state.
				//
				if( m_PerformanceList.Count == 0 )
				{
					iAI.ChangeState( TBattle.BATTLE_STATE.SUPREMES_SYMBOL.ToString() );
					Debug.Log( "finish performance" );
				}
				else
				{
					m_PerformanceList[0].StartPerformance();
					m_SkillGroupID = m_PerformanceList[0].m_SkillGroupID;
					m_PerformState = PERFORM_STATE.SYMBOL_PERFORMING;
				}
			}
		}
	}
	
	// Virtual function that would be called when just leaving this state.
	public override void LastUpdate( TAI iAI )
	{
		
	}
}
