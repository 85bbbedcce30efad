/*
 * Runs a step-by-step tutorial as a single instance. DoIt fades in the dark overlay and starts at
 * step 1. Each Next adds one to e_Step and calls Play, which sets the text, overlay fades and
 * highlight frame for that step. Next is held back by a short lock that Update releases, by
 * TMaskUI.s_IsCanInput (cleared during some fades and set again by BlendingFinish), and by
 * IsCheckReward. At step 15 Play hands control to TPlayer and destroys the object; steps after 15
 * change nothing in Play.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class TTutorial4 : MonoBehaviour
{
	public enum STEP_TYPE
	{
		NONE,
		TUTORIAL_1,
		TUTORIAL_2,
		TUTORIAL_3,
		TUTORIAL_4,
		TUTORIAL_5,
		TUTORIAL_6,
		TUTORIAL_7,
		TUTORIAL_8,
		TUTORIAL_9,
		TUTORIAL_10,
		TUTORIAL_11,
		TUTORIAL_12,
		TUTORIAL_13,
		TUTORIAL_14,
		TUTORIAL_15,
		TUTORIAL_16,
		TUTORIAL_17,
		TUTORIAL_18,
		TUTORIAL_19,
		TUTORIAL_20,
		TUTORIAL_21,
		TUTORIAL_22,
		TUTORIAL_23,
		TUTORIAL_24,
		TUTORIAL_25,
		TUTORIAL_26,
		TUTORIAL_27,
		TUTORIAL_28,
		TUTORIAL_29,
		TUTORIAL_30,
		TUTORIAL_31,
		TUTORIAL_32,
		TUTORIAL_33,
		TUTORIAL_34,
		TUTORIAL_35,
		TUTORIAL_36,
		MAX
	}
	
	/// <summary>
	/// Set by the first Awake and cleared in OnDestroy, so Instance is null before any tutorial
	/// exists and after it ends.
	/// </summary>
	protected static TTutorial4			s_Instance								= null;

	public UIWidget						m_Mask									= null;
	public UIWidget						m_Slayer								= null;
	public UILabel						m_TutorialText							= null;
	/// <summary>
	/// Next adds one to this value's integer, so the enum's declared order is the order the steps
	/// play in.
	/// </summary>
	public STEP_TYPE					e_Step									= STEP_TYPE.NONE;
	public GameObject					m_NextCollide							= null;
	public TTutorialButtonFrame		m_ButtonFrame							= null;
	public UISprite						m_HighLightFrame1						= null;
	public UISprite						m_HighLightFrame2						= null;

	/// <summary>
	/// Next adds to this, and the end of Play runs it and then nulls it, so a callback fires once,
	/// after the step it advanced to.
	/// </summary>
	protected System.Action				m_Callback								= null;

	/// <summary>
	/// Set by Next and cleared by Update once m_Timer passes m_LockTime; Play resets m_Timer, so
	/// each accepted step starts a fresh 0.5 second window.
	/// </summary>
	protected bool						m_IsLock								= false;
	protected float						m_Timer									= 0.0f;
	protected float						m_LockTime								= 0.5f;

	public static TTutorial4 Instance
	{
		get{ return s_Instance; }
	}
	
	private void Awake()
	{
		// A later copy destroys its own object. The first one hides the frame, next collider and
		// highlights and makes both overlays transparent, so nothing shows until DoIt.
		if( s_Instance == null )
		{
			s_Instance = this;
			
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(false);

			m_HighLightFrame1.gameObject.SetActive(false);
			m_HighLightFrame2.gameObject.SetActive(false);

			m_Slayer.alpha = 0.0f;
			m_Mask.alpha = 0.0f;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	private void OnDestroy()
	{
		// Only the registered instance clears the reference, so a destroyed duplicate cannot null
		// the live tutorial.
		if( s_Instance == this )
		{
			s_Instance = null;
		}
	}

	private void Update()
	{
		if( m_IsLock == true )
		{
			m_Timer += Time.deltaTime;
			// Strictly greater, so the lock holds for at least the frame in which the time reaches
			// 0.5.
			if( m_Timer > m_LockTime )
			{
				m_IsLock = false;
			}
		}
	}

	public void DoIt()
	{
		m_ButtonFrame.gameObject.SetActive(false);
		m_NextCollide.SetActive(true);

		// Clicks stay blocked until the slayer fade to one ends and BlendingFinish sets the flag
		// back.
		TMaskUI.s_IsCanInput = false;
		
		m_Slayer.alpha = 0.0f;
		m_Mask.alpha = 0.0f;
		TCoreTools.BlendingToOne( m_Slayer, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true, BlendingFinish );
		TCoreTools.BlendingTo( m_Mask, "alpha", 0.25f, 0.25f, EaseType.Linear, 0.0f, 1, true );

		Play( STEP_TYPE.TUTORIAL_1 );
	}

	protected void BlendingFinish()
	{
		TMaskUI.s_IsCanInput = true;
	}

	public void Play( STEP_TYPE iType )
	{
		m_Timer = 0.0f;
		e_Step = iType;

		// Steps 1 to 3 only change the text under the overlay; step 1 also turns off the player's
		// collider if it exists.
		if( e_Step == STEP_TYPE.TUTORIAL_1 )
		{
			if( TPlayer.s_SuperColliderCollider != null )
			{
				TPlayer.s_SuperColliderCollider.enabled = false;
			}

			m_TutorialText.text = TLocalizationSystem.Instance.GetText( "TUTORIAL_4_1" );
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_2 )
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText( "TUTORIAL_4_2" );
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_3 )
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText( "TUTORIAL_4_3" );
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_4 )
		{
			// From step 4 the overlay fades out and the full-screen next collider is hidden. The
			// only open area is then the framed rectangle; steps 5 and 6 only move and resize it.
			TCoreTools.BlendingToZero( m_Slayer, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true );
			TCoreTools.BlendingToZero( m_Mask, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true );

			m_ButtonFrame.gameObject.SetActive(true);
			m_ButtonFrame.Resize( new Vector3( 280.0f, -425.0f, 0.0f ), new Vector2( 150.0f, 150.0f ) );
			m_NextCollide.SetActive(false);
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_5 )
		{
			m_ButtonFrame.Resize( new Vector3( 0.0f, 220.0f, 0.0f ), new Vector2( 720.0f, 200.0f ) );
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_6 )
		{
			m_ButtonFrame.Resize( new Vector3( 150.0f, -170.0f, 0.0f ), new Vector2( 220.0f, 100.0f ) );
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_7 )
		{
			// Step 7 brings back the overlay and the full-screen collider, as DoIt does.
			m_NextCollide.SetActive(true);

			TCoreTools.BlendingToOne( m_Slayer, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true, BlendingFinish );
			TCoreTools.BlendingTo( m_Mask, "alpha", 0.25f, 0.25f, EaseType.Linear, 0.0f, 1, true );
			m_TutorialText.text = TLocalizationSystem.Instance.GetText( "TUTORIAL_4_4" );
			m_ButtonFrame.gameObject.SetActive(false);
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_8 )
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText( "TUTORIAL_4_5" );
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_9 )
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText( "TUTORIAL_4_6" );
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_10 )
		{
			TCoreTools.BlendingToZero( m_Slayer, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true );
			TCoreTools.BlendingTo( m_Mask, "alpha", 0.25f, 0.25f, EaseType.Linear, 0.0f, 1, true );

			m_ButtonFrame.gameObject.SetActive(true);
			m_ButtonFrame.Resize( new Vector3( 285.0f, -565.0f, 0.0f ), new Vector2( 150.0f, 150.0f ) );
			m_NextCollide.SetActive(false);
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_11 )
		{
			m_NextCollide.SetActive(true);

			TCoreTools.BlendingToOne( m_Slayer, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true, BlendingFinish );
			TCoreTools.BlendingTo( m_Mask, "alpha", 0.25f, 0.25f, EaseType.Linear, 0.0f, 1, true );
			m_TutorialText.text = TLocalizationSystem.Instance.GetText( "TUTORIAL_4_7" );
			m_ButtonFrame.gameObject.SetActive(false);
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_12 )
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText( "TUTORIAL_4_8" );
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_13 )
		{
			// Input is closed until the slayer fade-out ends. The frame is resized before it is
			// shown.
			TMaskUI.s_IsCanInput = false;

			TCoreTools.BlendingToZero( m_Slayer, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true, BlendingFinish );
			TCoreTools.BlendingToZero( m_Mask, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true );

			m_ButtonFrame.Resize( new Vector3( -160.0f, -160.0f, 0.0f ), new Vector2( 350.0f, 120.0f ) );
			m_ButtonFrame.gameObject.SetActive(true);
			m_NextCollide.SetActive(false);
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_14 )
		{
			// The input flag stays false here, so Next drops every call until s_IsCanInput becomes
			// true again.
			TMaskUI.s_IsCanInput = false;

			m_ButtonFrame.gameObject.SetActive(false);
		}
		else if( e_Step == STEP_TYPE.TUTORIAL_15 )
		{
			TPlayer.Instance.TutorialNextStep();
			
			// Play still runs the pending callback below, because Destroy takes effect later in
			// the frame.
			Destroy(gameObject);
		}

		if( m_Callback != null )
		{
			m_Callback();
			m_Callback = null;
		}
	}

	/// <summary>
	/// The lock, the input flag and the reward wait are checked in that order; a callback is stored
	/// only if all three pass. Example: at TUTORIAL_3 (value 3) an accepted call plays TUTORIAL_4.
	/// </summary>
	public void Next( System.Action iCallBack = null )
	{
		if( m_IsLock == false )
		{
			if( TMaskUI.s_IsCanInput == false )
			{
				return;
			}

			if( IsCheckReward() )
			{
				return;
			}

			if( iCallBack != null )
			{
				m_Callback += iCallBack;
			}

			m_IsLock = true;
			
			int iIndex = (int)e_Step;
			iIndex++;
			Play( (STEP_TYPE)iIndex );
		}
	}

	/// <summary>
	/// True only at step 7 while the mail root exists and is waiting on the server, so clicks at
	/// that step are dropped.
	/// </summary>
	protected bool IsCheckReward()
	{
		if( e_Step == STEP_TYPE.TUTORIAL_7 )
		{
			if( TMailRoot.Instance != null &&
				TMailRoot.Instance.IsWaitServer == true )
			{
				return true;
			}
		}

		return false;
	}
	
	public void FadeIn()
	{
	}

	protected void FadeInFinish()
	{
	}

	public void FadeOut()
	{
	}
	
	protected void FadeOutFinish()
	{
	}
}
