/*
 * Runs a click-through tutorial as a singleton step machine. DoIt fades in the overlays and shows
 * step 1. After that, each Next call advances e_Step by one, and Play applies that step's text,
 * collider toggles, arrow, highlight frame or battle state change. Next is gated by m_IsLock,
 * which Update clears after m_LockTime, and by TMaskUI.s_IsCanInput, which the opening fade
 * re-enables when it completes. At TUTORIAL_18, Play reports completion to the server, hides the
 * tutorial layers and starts the credits. The credits are a chain of tween callbacks that fade
 * each page in and out, load the next page, and finally destroy the object.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

//
//	TTutorial3.cs
//		教學流程腳本
//
public class TTutorial3 : MonoBehaviour
{
	/// <summary>
	/// The values are consecutive so Next can advance by casting to int and adding one. Play only
	/// has branches for TUTORIAL_1 through TUTORIAL_18, so any other value changes e_Step and
	/// m_Timer and nothing else.
	/// </summary>
	public enum STEP_TYPE
	{
		NONE = 0,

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

		MAX,
	}

	// singleton
	protected static TTutorial3 s_Instance;

	/// <summary>
	/// Awake starts both overlays at alpha 0. DoIt and step 7 then fade them in together, and later
	/// steps hide them again by setting alpha directly.
	/// </summary>
	public UIWidget	 m_Mask;
	public UIWidget	 m_Slayer;

	public UILabel 			m_TutorialText;				// 教學對話文字
	/// <summary>
	/// This is public because TTutorial3Input reads it to accept the swipe only at TUTORIAL_10.
	/// </summary>
	public STEP_TYPE		e_Step;						// 教學步驟類別
	/// <summary>
	/// Active during text steps so a tap can advance the tutorial. It is turned off only from
	/// TUTORIAL_10 until the swipe moves the tutorial on, and again at TUTORIAL_18.
	/// </summary>
	public GameObject 		m_NextCollide;				// 接下一則教學訊息碰撞體
	/// <summary>
	/// Active only between TUTORIAL_10 and TUTORIAL_11, while the arrow is shown.
	/// </summary>
	public GameObject 		m_ControlCollide;			// 操作戰鬥碰撞體
	public UIWidget			m_Arrow;					// 教學箭頭
	public TTutorialButtonFrame		m_ButtonFrame;		// 教學按鍵提示

	public UISprite 		m_HighLightFrame1;			// 教學提示框1
	public UISprite 		m_HighLightFrame2;			// 教學提示框2

	public UILabel	m_CreditList1;						// 跑馬燈1
	public UILabel	m_CreditList2;						// 跑馬燈2

	public UIPanel	m_Root;

	/// <summary>
	/// Next sets this, and Update clears it once m_Timer passes m_LockTime. For example, with 0.5
	/// s, a second tap 0.3 s after the first is ignored, while one at 0.6 s goes through.
	/// </summary>
	public bool 			m_IsLock;					// 鎖定下一見教學
	protected float			m_Timer;					// 玩家沒有點擊進下一見戲的時間
	protected float 		m_LockTime 		= 0.5f;		// 點擊後多久才能點下一幀

	/// <summary>
	/// Null before the first Awake and after the registered instance is destroyed.
	/// </summary>
	public static TTutorial3 Instance { get { return s_Instance; } }

	private void Awake() 
	{
		// The first instance to wake registers itself and hides every tutorial element until DoIt
		// runs. Any later copy destroys its own GameObject.
		if ( null == s_Instance ) 
		{	
			s_Instance 						= this;
			m_NextCollide.SetActive(false);
			m_ControlCollide.SetActive(false);
			m_Arrow.gameObject.SetActive(false);
			m_HighLightFrame1.gameObject.SetActive(false);
			m_HighLightFrame2.gameObject.SetActive(false);
			m_CreditList1.gameObject.SetActive(false);
			m_CreditList2.gameObject.SetActive(false);

			m_Slayer.alpha	= 0.0f;
			m_Mask.alpha	= 0.0f;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		// Only the registered instance clears the reference, so a destroyed duplicate cannot null
		// out the live one.
		if ( this == s_Instance )
		{
			s_Instance 	= null;
		}
	}

	private void Update()
	{
		if ( true == m_IsLock )
		{
			// The timer grows only while locked. Play resets it to 0, so the lock counts from the
			// most recent step.
			m_Timer += Time.deltaTime;
			if ( m_Timer > m_LockTime )
			{
				m_IsLock = false;
			}
		}
	}

	/// <summary>
	/// Entry point of the tutorial. It must run before Next can do anything, since Next needs
	/// s_IsCanInput, which is only restored when the m_Slayer fade started here completes.
	/// </summary>
	public void DoIt()
	{
		m_NextCollide.SetActive(true);
		m_ControlCollide.SetActive(false);
		// Next returns early while this is false, so taps during the opening fade are ignored.
		TMaskUI.s_IsCanInput	= false;

		// Reset to 0 so the fade always starts from fully transparent.
		m_Slayer.alpha	= 0.0f;
		TCoreTools.BlendingToOne( 	m_Slayer , "alpha"
										, 0.25f
										, EaseType.Linear 
										, 0 , 1 , true
										, new TweenDelegate.TweenCallback(BlendingFinish) );

		TCoreTools.BlendingTo( 	m_Mask , "alpha"
								, 0.25f
								, 0.25f
								, EaseType.Linear 
								, 0 , 1 , true );

		Play(STEP_TYPE.TUTORIAL_1);
	}

	/// <summary>
	/// Tween callback for the opening m_Slayer fade, and the only place in this file that sets
	/// s_IsCanInput back to true.
	/// </summary>
	protected void BlendingFinish()
	{
		TMaskUI.s_IsCanInput	= true;
	}

	/// <summary>
	/// Applies the given step's changes on top of whatever earlier steps left, since most branches
	/// only touch the dialog text.
	/// </summary>
	public void Play( STEP_TYPE iType )
	{
		m_Timer 	= 0.0f;

		e_Step 		= iType;

		if ( STEP_TYPE.TUTORIAL_1 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_1" );
		}
		else if ( STEP_TYPE.TUTORIAL_2 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_2" );
		}
		else if ( STEP_TYPE.TUTORIAL_3 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_3" );
		}
		else if ( STEP_TYPE.TUTORIAL_4 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_4" );
		}
		else if ( STEP_TYPE.TUTORIAL_5 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_5" );
		}
		else if ( STEP_TYPE.TUTORIAL_6 == e_Step )
		{
			// Step 6 shows no text. It switches the battle controller to the GENERATE state and
			// hides both overlays, keeping the tap collider active so the next tap reaches step 7.
			TBattle.Instance.BattleController.ChangeState( TBattle.BATTLE_STATE.GENERATE.ToString() );
			m_Mask.alpha		= 0.0f;
			m_Slayer.alpha		= 0.0f;
			m_NextCollide.SetActive(true);
		}
		else if ( STEP_TYPE.TUTORIAL_7 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_6" );
			m_NextCollide.SetActive(true);
			m_ControlCollide.SetActive(false);

			// Repeats the DoIt fade-in but without the completion callback, so
			// TMaskUI.s_IsCanInput is left as it is.
			m_Slayer.alpha	= 0.0f;
			TCoreTools.BlendingToOne( 	m_Slayer , "alpha"
										, 0.25f
										, EaseType.Linear 
										, 0 , 1 , true );

			TCoreTools.BlendingTo( 	m_Mask , "alpha"
									, 0.25f
									, 0.25f
									, EaseType.Linear 
									, 0 , 1 , true );
		}
		else if ( STEP_TYPE.TUTORIAL_8 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_7" );
		}
		else if ( STEP_TYPE.TUTORIAL_9 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_8" );
		}
		else if ( STEP_TYPE.TUTORIAL_10 == e_Step )
		{
			// Step 10 swaps the tap collider for the control collider and shows the arrow, reset
			// to no rotation and faded in from 0. Advancing from here goes through the swipe
			// handler in TTutorial3Input rather than a tap.
			m_Slayer.alpha			= 0.0f;
			m_NextCollide.SetActive(false);
			m_ControlCollide.SetActive(true);
			m_Arrow.gameObject.SetActive(true);
			m_Arrow.transform.localRotation			= Quaternion.identity;
			m_Arrow.alpha							= 0.0f;
			TCoreTools.BlendingToOne( 	m_Arrow , "alpha"
										, 0.25f
										, EaseType.Linear );
		}
		else if ( STEP_TYPE.TUTORIAL_11 == e_Step )
		{
			m_Mask.alpha		= 0.0f;
			m_NextCollide.SetActive(true);
			m_ControlCollide.SetActive(false);
			// Clearing the flag makes Next return early until s_IsCanInput is set true again.
			TMaskUI.s_IsCanInput	= false;
			m_Arrow.gameObject.SetActive(false);
		}
		else if ( STEP_TYPE.TUTORIAL_12 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_9" );
			m_NextCollide.SetActive(true);
			// Set directly to 0.25 rather than faded, while m_Slayer is faded back in.
			m_Mask.alpha			= 0.25f;

			TCoreTools.BlendingToOne( 	m_Slayer , "alpha"
										, 0.25f
										, EaseType.Linear 
										, 0 , 1 , true );
		}
		else if ( STEP_TYPE.TUTORIAL_13 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_10" );
			m_HighLightFrame1.gameObject.SetActive(true);
			// Placed at local (260, -100) with size 220 x 100. No later step hides it, so it stays
			// visible until the object is destroyed.
			m_HighLightFrame1.transform.localPosition	= new Vector3( 260.0f , -100.0f , 0.0f );
			m_HighLightFrame1.width						= 220;
			m_HighLightFrame1.height					= 100;
		}
		else if ( STEP_TYPE.TUTORIAL_14 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_11" );
		}
		else if ( STEP_TYPE.TUTORIAL_15 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_12" );
		}
		else if ( STEP_TYPE.TUTORIAL_16 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_13" );
		}
		else if ( STEP_TYPE.TUTORIAL_17 == e_Step )
		{
			m_TutorialText.text		= TLocalizationSystem.Instance.GetText( "TUTORIAL_3_14" );
		}
		else if ( STEP_TYPE.TUTORIAL_18 == e_Step )
		{
			// Reports completion to the server, hides the root panel and both overlays, and
			// deactivates the mask object before the credits start.
			TConnectServer.Instance.SendAction( new Fenvelin.Network.T2048.TCSend_TutorialStepFinish() );
			m_Root.alpha		= 0;
			m_Mask.alpha		= 0;
			m_Slayer.alpha		= 0;
			m_NextCollide.SetActive(false);
			m_Mask.gameObject.SetActive(false);

			CreditListStep1();
		}
	}

	public void Next()
	{
		// Two gates: the short post-tap lock and the shared input flag. Either one being set drops
		// the call without advancing.
		if ( true == m_IsLock )
		{
			return;
		}

		if ( false == TMaskUI.s_IsCanInput )
		{
			return;
		}

		m_IsLock	= true;
		// For example, at TUTORIAL_9 (value 9) this becomes 10, and Play runs the TUTORIAL_10
		// branch.
		int iStep = (int)e_Step;
		++iStep;
		Play( (STEP_TYPE)iStep );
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

	/////////////////////////// 跑馬　///////////////////////////

	protected void CreditListStep1()
	{
		// Each credit page reactivates both labels at alpha 0, fades them in, sets their text, and
		// drifts label 1 from y 300 to 320 and label 2 from y 300 to 280.
		m_CreditList1.gameObject.SetActive(true);
		m_CreditList1.alpha						= 0;
		m_CreditList2.gameObject.SetActive(true);
		m_CreditList2.alpha						= 0;

		// Only label 1's fade carries a callback, so it alone drives the page chain. Label 2's
		// fade uses the same timing arguments and runs alongside it.
		TCoreTools.BlendingToOne( 	m_CreditList1 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 2.0f
									, 1 , true 
									, new TweenDelegate.TweenCallback(Step1FadeInFinish) );

		// The text is assigned after the fade has been started; the tween only animates alpha.
		m_CreditList1.text 						= 	"主企劃\n\n阿明" ;

		TCoreTools.BlendingToOne( 	m_CreditList2 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 2.0f
									, 1 , true );

		m_CreditList2.text 						= 	"介面企劃\n志豪\n\n角色 & 劇情\n美玲  淑芬" ;

		// The y position is reset to 300 on every page so each drift starts from the same place; x
		// is kept.
		m_CreditList1.transform.localPosition		= new Vector3( m_CreditList1.transform.localPosition.x , 300.0f ,0.0f );
		TCoreTools.LocalPositionTo( m_CreditList1.transform , new Vector3( m_CreditList1.transform.localPosition.x , 320.0f ,0.0f )
										, 4.0f
										, EaseType.EaseOutSine 
										, 3.0f
										, 1 , true );

		m_CreditList2.transform.localPosition		= new Vector3( m_CreditList2.transform.localPosition.x , 300.0f ,0.0f );
		TCoreTools.LocalPositionTo( m_CreditList2.transform , new Vector3( m_CreditList2.transform.localPosition.x , 280.0f ,0.0f )
										, 4.0f
										, EaseType.EaseOutSine 
										, 3.0f
										, 1 , true );
	}

	/// <summary>
	/// Once the page has faded in, both labels fade out with the same timing, and label 1's
	/// callback loads the next page.
	/// </summary>
	protected void Step1FadeInFinish()
	{
		TCoreTools.BlendingToZero( 	m_CreditList1 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 4.0f
									, 1 , true 
									, new TweenDelegate.TweenCallback(Step1FadeOutFinish) );

		TCoreTools.BlendingToZero( 	m_CreditList2 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 4.0f
									, 1 , true );
	}

	protected void Step1FadeOutFinish()
	{
		// The next page repeats the same reset, fade-in, text and drift pattern with new text.
		m_CreditList1.gameObject.SetActive(true);
		m_CreditList1.alpha						= 0;
		m_CreditList2.gameObject.SetActive(true);
		m_CreditList2.alpha						= 0;

		TCoreTools.BlendingToOne( 	m_CreditList1 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 2.0f
									, 1 , true 
									, new TweenDelegate.TweenCallback(Step2FadeInFinish) );

		m_CreditList1.text 						= 	"美術統籌\n\n雅婷";

		TCoreTools.BlendingToOne( 	m_CreditList2 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 2.0f
									, 1 , true );

		m_CreditList2.text 						= 	"UI\n小傑\n\n2D\n怡君  家豪  俊宏\n\n3D\n佩君\n\n特效\n建宏";

		m_CreditList1.transform.localPosition		= new Vector3( m_CreditList1.transform.localPosition.x , 300.0f ,0.0f );
		TCoreTools.LocalPositionTo( m_CreditList1.transform , new Vector3( m_CreditList1.transform.localPosition.x , 320.0f ,0.0f )
										, 4.0f
										, EaseType.EaseOutSine 
										, 3.0f
										, 1 , true );

		m_CreditList2.transform.localPosition		= new Vector3( m_CreditList2.transform.localPosition.x , 300.0f ,0.0f );
		TCoreTools.LocalPositionTo( m_CreditList2.transform , new Vector3( m_CreditList2.transform.localPosition.x , 280.0f ,0.0f )
										, 4.0f
										, EaseType.EaseOutSine 
										, 3.0f
										, 1 , true );
	}

	protected void Step2FadeInFinish()
	{
		TCoreTools.BlendingToZero( 	m_CreditList1 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 4.0f
									, 1 , true 
									, new TweenDelegate.TweenCallback(Step2FadeOutFinish) );

		TCoreTools.BlendingToZero( 	m_CreditList2 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 4.0f
									, 1 , true );
	}

	protected void Step2FadeOutFinish()
	{
		m_CreditList1.gameObject.SetActive(true);
		m_CreditList1.alpha						= 0;
		m_CreditList2.gameObject.SetActive(true);
		m_CreditList2.alpha						= 0;

		TCoreTools.BlendingToOne( 	m_CreditList1 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 2.0f
									, 1 , true 
									, new TweenDelegate.TweenCallback(Step3FadeInFinish) );

		m_CreditList1.text 						= 	"戰鬥主程式\n\n宗翰";

		TCoreTools.BlendingToOne( 	m_CreditList2 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 2.0f
									, 1 , true );

		m_CreditList2.text 						= 	"戰鬥程式\n冠宇\n\nUI程式\nKiki\n\nServer\n欣怡  阿偉";

		m_CreditList1.transform.localPosition		= new Vector3( m_CreditList1.transform.localPosition.x , 300.0f ,0.0f );
		TCoreTools.LocalPositionTo( m_CreditList1.transform , new Vector3( m_CreditList1.transform.localPosition.x , 320.0f ,0.0f )
										, 4.0f
										, EaseType.EaseOutSine 
										, 3.0f
										, 1 , true );

		m_CreditList2.transform.localPosition		= new Vector3( m_CreditList2.transform.localPosition.x , 300.0f ,0.0f );
		TCoreTools.LocalPositionTo( m_CreditList2.transform , new Vector3( m_CreditList2.transform.localPosition.x , 280.0f ,0.0f )
										, 4.0f
										, EaseType.EaseOutSine 
										, 3.0f
										, 1 , true );
	}

	protected void Step3FadeInFinish()
	{
		TCoreTools.BlendingToZero( 	m_CreditList1 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 4.0f
									, 1 , true 
									, new TweenDelegate.TweenCallback(Step3FadeOutFinish) );

		TCoreTools.BlendingToZero( 	m_CreditList2 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 4.0f
									, 1 , true );
	}

	protected void Step3FadeOutFinish()
	{
		m_CreditList1.gameObject.SetActive(true);
		m_CreditList1.alpha						= 0;
		m_CreditList2.gameObject.SetActive(true);
		m_CreditList2.alpha						= 0;

		TCoreTools.BlendingToOne( 	m_CreditList1 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 2.0f
									, 1 , true 
									, new TweenDelegate.TweenCallback(Step4FadeInFinish) );

		m_CreditList1.text 						= 	"美術總監\n\nSam\n\n\n創意總監\n\n阿哲" ;
		// The font size set here carries over into later pages until page 5 sets label 1 to 40.
		m_CreditList1.fontSize					= 32;

		TCoreTools.BlendingToOne( 	m_CreditList2 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 2.0f
									, 1 , true );

		m_CreditList2.text 						= 	"技術總監\n\n彼得\n\n\n專案經理\n\n詩涵" ;
		m_CreditList2.fontSize					= 32;

		m_CreditList1.transform.localPosition		= new Vector3( m_CreditList1.transform.localPosition.x , 300.0f ,0.0f );
		TCoreTools.LocalPositionTo( m_CreditList1.transform , new Vector3( m_CreditList1.transform.localPosition.x , 320.0f ,0.0f )
										, 4.0f
										, EaseType.EaseOutSine 
										, 3.0f
										, 1 , true );

		m_CreditList2.transform.localPosition		= new Vector3( m_CreditList2.transform.localPosition.x , 300.0f ,0.0f );
		TCoreTools.LocalPositionTo( m_CreditList2.transform , new Vector3( m_CreditList2.transform.localPosition.x , 280.0f ,0.0f )
										, 4.0f
										, EaseType.EaseOutSine 
										, 3.0f
										, 1 , true );
	}

	protected void Step4FadeInFinish()
	{
		TCoreTools.BlendingToZero( 	m_CreditList1 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 4.0f
									, 1 , true 
									, new TweenDelegate.TweenCallback(Step4FadeOutFinish) );

		TCoreTools.BlendingToZero( 	m_CreditList2 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 4.0f
									, 1 , true );
	}

	protected void Step4FadeOutFinish()
	{
		m_CreditList1.gameObject.SetActive(true);
		m_CreditList1.alpha						= 0;

		// From here on only label 1 is used. Label 2 stays at alpha 0 after its last fade-out.
		TCoreTools.BlendingToOne( 	m_CreditList1 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 2.0f
									, 1 , true 
									, new TweenDelegate.TweenCallback(Step5FadeInFinish) );


		m_CreditList1.text 						= 	"行銷顧問\nOscar\n\n製作人\nTom Chen\n&\nFENVELIN GAMES所有開發人員" ;
		m_CreditList1.fontSize					= 40;

		// Moved to (0, 500) with no drift tween, unlike the earlier pages.
		m_CreditList1.transform.localPosition		= new Vector3( 0.0f , 500.0f ,0.0f );
	}

	protected void Step5FadeInFinish()
	{
		TCoreTools.BlendingToZero( 	m_CreditList1 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 4.0f
									, 1 , true 
									, new TweenDelegate.TweenCallback(Step5FadeOutFinish) );
	}

	protected void Step5FadeOutFinish()
	{
		m_CreditList1.gameObject.SetActive(true);
		m_CreditList1.alpha						= 0;

		TCoreTools.BlendingToOne( 	m_CreditList1 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 2.0f
									, 1 , true 
									, new TweenDelegate.TweenCallback(Step6FadeInFinish) );


		// This page keeps label 1 at (0, 500) from the previous page; only the text and font size
		// are set.
		m_CreditList1.text 						= 	"CEO\n\nFrank" ;
		m_CreditList1.fontSize					= 40;
	}

	protected void Step6FadeInFinish()
	{
		TCoreTools.BlendingToZero( 	m_CreditList1 , "alpha"
									, 0.5f
									, EaseType.Linear 
									, 4.0f
									, 1 , true 
									, new TweenDelegate.TweenCallback(Step6FadeOutFinish) );
	}

	/// <summary>
	/// End of the credit chain. Destroying the object triggers OnDestroy, which clears Instance.
	/// </summary>
	protected void Step6FadeOutFinish()
	{
		m_CreditList1.gameObject.SetActive(false);

		Destroy( gameObject );
	}
}
