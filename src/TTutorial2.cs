/*
 * Drives a linear, step-by-step on-screen tutorial as a scene singleton. DoIt fades the overlay in
 * and starts at TUTORIAL_1. Each later step is reached through Next, which adds one to the current
 * enum value and hands it to Play. Play applies the visual state for that step (label text from
 * TLocalizationSystem, a target rectangle on m_ButtonFrame, alpha fades on m_Slayer and m_Mask)
 * and can block input through the shared static TMaskUI.s_IsCanInput. Advances come from
 * TTutorial2Input clicks or from Update polling other UI, and both pass the same input flag and
 * half-second lock; the final step reports completion to the server and destroys the object.
 */
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TTutorial2 : MonoBehaviour 
{
	/// <summary>
	/// Next walks these values by adding one, so their order is the tutorial's order: NONE is 0,
	/// TUTORIAL_n has value n, and MAX is 66. Inserting, removing or reordering members shifts
	/// which branch of Play every later step runs.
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
		TUTORIAL_37,
		TUTORIAL_38,
		TUTORIAL_39,
		TUTORIAL_40,
		TUTORIAL_41,
		TUTORIAL_42,
		TUTORIAL_43,
		TUTORIAL_44,
		TUTORIAL_45,
		TUTORIAL_46,
		TUTORIAL_47,
		TUTORIAL_48,
		TUTORIAL_49,
		TUTORIAL_50,
		TUTORIAL_51,
		TUTORIAL_52,
		TUTORIAL_53,
		TUTORIAL_54,

		TUTORIAL_55,
		TUTORIAL_56,
		TUTORIAL_57,
		TUTORIAL_58,
		TUTORIAL_59,
		TUTORIAL_60,
		TUTORIAL_61,
		TUTORIAL_62,
		TUTORIAL_63,
		TUTORIAL_64,
		TUTORIAL_65,

		MAX
	}

	/// <summary>
	/// Set by the first instance to wake and cleared only when that same instance is destroyed;
	/// TTutorial2Input reads it through Instance.
	/// </summary>
	protected static TTutorial2 s_Instance = null;

	/// <summary>
	/// Alpha is set to 0 on hands-on steps and brought back with BlendingTo, or set to 0.25
	/// directly at step 25.
	/// </summary>
	public UIWidget m_Mask;
	/// <summary>
	/// Faded to 1 on steps that show text and to 0 on steps where the player must act on a
	/// highlighted target.
	/// </summary>
	public UIWidget m_Slayer;
	public UILabel m_TutorialText;
	public STEP_TYPE e_Step;
	/// <summary>
	/// Activated for text steps and deactivated while m_ButtonFrame marks a target, so its state
	/// shows which of the two kinds of step is current.
	/// </summary>
	public GameObject m_NextCollide;

	public TTutorialButtonFrame m_ButtonFrame;
	/// <summary>
	/// Shown only from step 33 and hidden again at step 35.
	/// </summary>
	public UISprite m_HighLightFrame1;
	
	/// <summary>
	/// These three fields debounce Next: Next sets the lock, Play zeroes the timer, and Update
	/// releases the lock once more than m_LockTime seconds have accumulated.
	/// </summary>
	protected bool m_IsLock = false;
	protected float m_Timer = 0.0f;
	protected float m_LockTime = 0.5f;
	
	public static TTutorial2 Instance
	{
		get { return s_Instance; }
	}

	/// <summary>
	/// Keeps the first instance and hides the overlay parts so nothing shows before DoIt; any later
	/// instance destroys its own GameObject and leaves the existing tutorial untouched.
	/// </summary>
	void Awake()
	{
		if(s_Instance == null)
		{
			s_Instance = this;
			m_NextCollide.SetActive(false);
			m_HighLightFrame1.gameObject.SetActive(false);
			m_Slayer.alpha = 0.0f;
			m_Mask.alpha = 0.0f;
		}
		else
		{
			Destroy( gameObject );
		}
	}
	
	void OnDestroy()
	{
		// The identity check stops a destroyed duplicate from clearing the reference held by the
		// live instance.
		if (s_Instance == this)
		{
			s_Instance = null;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// At steps 9 and 30 the tutorial advances itself once TRoleCheckUI exists. Next still
		// applies its input and lock checks, so the call repeats each frame until they pass; after
		// that the step number changes and this branch stops matching.
		if(e_Step == STEP_TYPE.TUTORIAL_9 ||
		   e_Step == STEP_TYPE.TUTORIAL_30)
		{
			if(TRoleCheckUI.Instance != null)
			{
				Next();
			}
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_11)
		{
			// Steps 11, 21 and 32 set the input flag to true on every frame while they are
			// current.
			TMaskUI.s_IsCanInput = true;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_21)
		{
			TMaskUI.s_IsCanInput = true;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_32)
		{
			TMaskUI.s_IsCanInput = true;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_22)
		{
			// Step 22 waits for TBackbagPowerUp.s_IsPowerUpGo to become false, then opens input
			// first so that Next's input check passes and the tutorial moves to step 23.
			if(TBackbagPowerUp.s_IsPowerUpGo == false)
			{
				TMaskUI.s_IsCanInput = true;
				Next();
			}
		}

		// The timer only grows while locked. At 60 frames per second deltaTime is about 0.0167, so
		// about 31 frames pass before the total exceeds 0.5 and the lock lifts.
		if(m_IsLock == true)
		{
			m_Timer += Time.deltaTime;
			if(m_Timer > m_LockTime)
			{
				m_IsLock = false;
			}
		}
	}

	/// <summary>
	/// Starts the tutorial. Input is blocked while m_Slayer fades in from 0, and BlendingFinish
	/// reopens it when that fade completes, so Next cannot advance past step 1 mid-fade.
	/// </summary>
	public void DoIt()
	{
		m_NextCollide.SetActive(true);
		TMaskUI.s_IsCanInput = false;

		m_Slayer.alpha = 0.0f;
		TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true, BlendingFinish);
		TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f);

		// Called directly rather than through Next, so no lock is set and the input flag is not
		// checked.
		Play(STEP_TYPE.TUTORIAL_1);
	}

	/// <summary>
	/// Callback handed to the m_Slayer fade in DoIt.
	/// </summary>
	protected void BlendingFinish()
	{
		TMaskUI.s_IsCanInput = true;
	}

	public void Play(STEP_TYPE iType)
	{
		// Zeroing here restarts the lock countdown that Next has just set.
		m_Timer = 0.0f;

		e_Step = iType;
		// Each branch sets only what changes for its step; everything else carries over, so each
		// step assumes the one before it ran. Text keys do not follow the step number (step 7
		// shows TUTORIAL_2_6). Values with no branch, such as TUTORIAL_63 through MAX, only change
		// e_Step.
		if(e_Step == STEP_TYPE.TUTORIAL_1)
		{
			// Step 1 also turns off TPlayer.s_SuperColliderCollider when one is set.
			if(TPlayer.s_SuperColliderCollider != null)
				TPlayer.s_SuperColliderCollider.enabled = false;
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_1");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_2)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_2");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_3)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_3");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_4)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_4");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_5)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_5");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_6)
		{
			// Step 6 is the first hands-on step: input is blocked, the frame is placed at (-165,
			// -565) with size 150 by 150, and m_NextCollide and m_Mask are hidden.
			TMaskUI.s_IsCanInput = false;
			m_ButtonFrame.Resize( new Vector3(-165, -565), new Vector2(150, 150) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_7)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_6");
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
			TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_8)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_7");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_9)
		{
			// Step 9 has the same setup as step 30; Update moves past both once TRoleCheckUI
			// appears.
			TMaskUI.s_IsCanInput = false;
			TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.Resize( new Vector3(-140, 200), new Vector2(130, 200) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_10)
		{
			// This Resize overload takes a string key in place of an explicit position and size.
			m_ButtonFrame.Resize("TUTORIAL_2_10");
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_11)
		{
			TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_8");
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
			TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_12)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_9");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_13)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_10");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_14)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_11");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_15)
		{
			TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.Resize("TUTORIAL_2_15");
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_16)
		{
			TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_12");
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
			// Unlike the other steps that return to text, step 16 passes 0.0f as the last
			// argument.
			TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.0f);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_17)
		{
			TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.Resize( new Vector3(0, 200), new Vector2(130, 200) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
			// Steps 17 and 19 also call TMainMenuUI.Instance.DisableMask.
			TMainMenuUI.Instance.DisableMask();
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_18)
		{
			m_ButtonFrame.Resize( new Vector3(240, -430), new Vector2(220, 90) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_19)
		{
			TMainMenuUI.Instance.DisableMask();
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_20)
		{
			// Steps 20 and 35 place the frame at the same spot, (120, -110) with size 220 by 100.
			TMaskUI.s_IsCanInput = false;
			m_ButtonFrame.Resize( new Vector3(120, -110), new Vector2(220, 100) );
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_21)
		{
			TMaskUI.s_IsCanInput = false;
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_22)
		{
			// Step 22 only blocks input; Update advances it when the power-up flag clears.
			TMaskUI.s_IsCanInput = false;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_23)
		{
			TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			// Step 23 reopens input itself after Update's automatic advance from step 22.
			TMaskUI.s_IsCanInput = true;
			m_NextCollide.SetActive(true);
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_13");
			TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_24)
		{
			TMaskUI.s_IsCanInput = false;
			m_ButtonFrame.Resize( new Vector3(-300, 410), new Vector2(120, 100) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_25)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_14");
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
			// The mask is set straight to 0.25 here rather than faded.
			m_Mask.alpha = 0.25f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_26)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_15");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_27)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_16");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_28)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_17");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_29)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_18");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_30)
		{
			TMaskUI.s_IsCanInput = false;
			TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.Resize( new Vector3(-140, 200), new Vector2(130, 200) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_31)
		{
			m_ButtonFrame.Resize("TUTORIAL_2_31");
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_32)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_19");
			TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
			TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_33)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_20");
			// The second highlight is 720 by 280 at (0, -210); it stays visible through step 34.
			m_HighLightFrame1.gameObject.SetActive(true);
			m_HighLightFrame1.width = 720;
			m_HighLightFrame1.height = 280;
			m_HighLightFrame1.transform.localPosition = new Vector3(0.0f, -210.0f, 0.0f);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_34)
		{
			TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.Resize( new Vector3(240, -430), new Vector2(220, 90) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_35)
		{
			TMaskUI.s_IsCanInput = false;
			m_HighLightFrame1.gameObject.SetActive(false);
			m_ButtonFrame.Resize( new Vector3(120, -110), new Vector2(220, 100) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_36)
		{
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
			TMaskUI.s_IsCanInput = false;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_37)
		{
			TMaskUI.s_IsCanInput = false;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_38)
		{
			TMaskUI.s_IsCanInput = true;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_39)
		{
			// Step 39 dismisses TRoleInfoUI before returning to text, so TRoleInfoUI.Instance must
			// exist at this point.
			TRoleInfoUI.Instance.Disappear();
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_22");
			TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
			TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_40)
		{
			TMaskUI.s_IsCanInput = false;
			TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.Resize( new Vector3(-285, -565), new Vector2(150, 150) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_41)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_23");
			TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
			TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_42)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_24");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_43)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_25");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_44)
		{
			TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.Resize( new Vector3(0, 60), new Vector2(250, 500) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_45)
		{
			TMaskUI.s_IsCanInput = false;
			// Steps 45 and 46 only move the frame between targets and keep the rest of the
			// hands-on state from step 44.
			m_ButtonFrame.Resize( new Vector3(-140, 200), new Vector2(130, 200) );
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_46)
		{
			m_ButtonFrame.Resize( new Vector3(240, -430), new Vector2(220, 100) );
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_47)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_26");
			TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
			TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_48)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_27");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_49)
		{
			TMaskUI.s_IsCanInput = false;
			TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.Resize( new Vector3(-0, -565), new Vector2(250, 150) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_50)
		{
			TMaskUI.s_IsCanInput = false;
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_28");
			TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
			TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_51)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_29");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_52)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_30");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_53)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_31");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_54)
		{
			TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.Resize( new Vector3(-0, -60), new Vector2(320, 320) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_55)
		{
			m_ButtonFrame.Resize( new Vector3(0, 220), new Vector2(700, 200) );
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_56)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_32");
			TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
			TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_57)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_33");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_58)
		{
			TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.Resize( new Vector3(-0, 200), new Vector2(700, 200) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_59)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_34");
			TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.gameObject.SetActive(false);
			m_NextCollide.SetActive(true);
			TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f);
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_60)
		{
			m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_2_35");
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_61)
		{
			TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0, 1, true);
			m_ButtonFrame.Resize( new Vector3(240, -415), new Vector2(220, 100) );
			m_NextCollide.SetActive(false);
			m_Mask.alpha = 0.0f;
		}
		else if(e_Step == STEP_TYPE.TUTORIAL_62)
		{
			// Last step: reports completion to the server, advances the player's tutorial progress
			// and removes this object, whose OnDestroy then clears the singleton.
			TConnectServer.Instance.SendAction(new TCSend_TutorialStepFinish());
			TPlayer.Instance.TutorialNextStep();
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Advances exactly one step. The call is ignored while locked or while TMaskUI.s_IsCanInput is
	/// false; in those cases the lock is not set and iCallBack does not run.
	/// </summary>
	public void Next(System.Action iCallBack = null)
	{
		if(m_IsLock == false)
		{
			if(TMaskUI.s_IsCanInput == false)
			{
				return;
			}
			m_IsLock = true;
			// For example, from TUTORIAL_8 (value 8) the increment gives 9, so Play receives
			// TUTORIAL_9.
			int i_Step = (int)(e_Step);
			++i_Step;
			Play((STEP_TYPE)(i_Step));

			// The callback runs after Play, so it sees the new step's state.
			if(iCallBack != null)
			{
				iCallBack();
			}
		}
	}

	/// <summary>
	/// These four methods have empty bodies, so calling them changes nothing.
	/// </summary>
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
