/*
 * Runs a step-by-step tutorial overlay. DoIt shows the overlay and starts at TUTORIAL_1. Each
 * accepted Next call advances e_Step by one, and Play then sets the text, colliders, arrow,
 * highlight frames and credit labels for the new step. Next is gated by m_IsLock, which Update
 * releases after m_LockTime seconds, and by TMaskUI.s_IsCanInput, which fades and some steps
 * switch off. Steps 13, 20 and 31 advance themselves from Update once the board or battle reaches
 * an expected state. The last step reports completion, requests the main menu and destroys the
 * object.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Fenvelin.Network.T2048;



public class TTutorial1 : MonoBehaviour
{

    #region Instance


    /// <summary>
    /// Set by the first instance's Awake and cleared only by that instance's OnDestroy;
    /// TTutorial1Input reaches the tutorial through it.
    /// </summary>
    protected static TTutorial1 s_Instance;
    public static TTutorial1 Instance { get { return s_Instance; } }
    #endregion


    #region Member variable
    /// <summary>
    /// Dimming layer, faded to 0.25 alpha while tutorial text is shown and dropped to 0 when the
    /// board must be seen.
    /// </summary>
    public UIWidget m_Mask;
    /// <summary>
    /// Faded between 0 and 1 alongside the mask; its fade-in at the start and at step 32 is what
    /// re-enables input.
    /// </summary>
    public UIWidget m_Slayer;

    public UILabel m_TutorialText;
    /// <summary>
    /// Current step; Next moves it forward by integer increment, so the enum order is the step
    /// order.
    /// </summary>
    public STEP_TYPE e_Step;


    /// <summary>
    /// Active on steps a tap advances; m_ControlCollide is switched on instead at steps 5, 12 and
    /// 19, which wait for a swipe.
    /// </summary>
    public GameObject m_NextCollide;
    public GameObject m_ControlCollide;
    public UIWidget m_Arrow;
    public TTutorialButtonFrame m_ButtonFrame;


    public UISprite m_HighLightFrame1;
    public UISprite m_HighLightFrame2;


    public UILabel m_CreditList1;
    public UILabel m_CreditList2;


    /// <summary>
    /// Next computes the following step as the current value plus one, so inserting or reordering
    /// members shifts every later step.
    /// </summary>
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
    /// Set by Next; while true, further Next calls are ignored.
    /// </summary>
    public bool m_IsLock;
    protected float m_Timer;
    /// <summary>
    /// Play resets m_Timer to 0 and Update adds frame time, so the lock clears on the first frame
    /// after 0.5 s have passed since the step began.
    /// </summary>
    protected float m_LockTime = 0.5f;

    #endregion


    #region Unity method


    /// <summary>
    /// The first instance hides all helper widgets and makes the overlay transparent; any later
    /// copy destroys its own game object.
    /// </summary>
    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;

            m_NextCollide.SetActive(false);
            m_ControlCollide.SetActive(false);
            m_Arrow.gameObject.SetActive(false);
            m_HighLightFrame1.gameObject.SetActive(false);
            m_HighLightFrame2.gameObject.SetActive(false);
            m_CreditList1.gameObject.SetActive(false);
            m_CreditList2.gameObject.SetActive(false);

            m_Slayer.alpha = 0;
            m_Mask.alpha = 0;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }


    void OnDestroy()
    {
        // The check keeps a destroyed duplicate from clearing the live instance's reference.
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }


    /// <summary>
    /// The steps below advance themselves by polling. Next(null) is still subject to the lock and
    /// to s_IsCanInput, so it is retried each frame until accepted.
    /// </summary>
    void Update()
    {

        if (e_Step == STEP_TYPE.TUTORIAL_13)
        {
            if (T2048.Instance.IsFinish == true)
            {
                Next(null);
            }
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_20)
        {
            // States are compared by name, as the StateID string against the enum member's
            // ToString.
            if (TBattle.Instance.BattleController.GetCurrentState().StateID == TBattle.BATTLE_STATE.INPUT.ToString())
            {
                Next(null);
            }
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_31)
        {
            if (TBattle.Instance.BattleController.GetCurrentState().StateID == TBattle.BATTLE_STATE.VICTORY.ToString())
            {
                // Step 30 switched input off, and Next would reject the call without this line.
                TMaskUI.s_IsCanInput = true;
                Next(null);
            }
        }

        if (m_IsLock == true)
        {
            m_Timer += Time.deltaTime;
            if (m_Timer > m_LockTime)
            {
                m_IsLock = false;
            }
        }
    }


    #endregion


    #region Public variable


    /// <summary>
    /// Entry point. Input is disabled here and is restored by BlendingFinish, which is handed to
    /// the overlay fade-in.
    /// </summary>
    public void DoIt()
    {
        m_NextCollide.SetActive(true);
        m_ControlCollide.SetActive(false);
        TMaskUI.s_IsCanInput = false;

        m_Slayer.alpha = 0;
        TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, BlendingFinish, null, false, false);
        // The mask fades only to 0.25 so the scene stays partly visible behind the text.
        TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);

        Play(STEP_TYPE.TUTORIAL_1);
    }


    protected void BlendingFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }


    /// <summary>
    /// Each branch changes only what differs from the step before, so widgets carry state forward,
    /// and calling Play directly for a later step skips that setup. Text keys run one behind from
    /// step 14 on because step 13 shows no text, so TUTORIAL_14 shows TUTORIAL_1_13.
    /// </summary>
    public void Play(STEP_TYPE iType)
    {
        m_Timer = 0;
        e_Step = iType;

        if (e_Step == STEP_TYPE.TUTORIAL_1)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_1");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_2)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_2");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_3)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_3");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_4)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_4");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_5)
        {
            // Swipe step: taps are blocked and the arrow fades in at its default rotation.
            // TTutorial1Input advances it only on a rightward swipe.
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_5");
            m_NextCollide.SetActive(false);
            m_ControlCollide.SetActive(true);

            m_Arrow.gameObject.SetActive(true);
            m_Arrow.transform.localRotation = Quaternion.identity;
            m_Arrow.alpha = 0;
            TCoreTools.BlendingToOne(m_Arrow, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_6)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_6");

            m_NextCollide.SetActive(true);
            m_ControlCollide.SetActive(false);
            
            // The arrow fades out but its object stays active until step 24 deactivates it.
            TCoreTools.BlendingToZero(m_Arrow, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);

            m_HighLightFrame1.gameObject.SetActive(true);
            m_HighLightFrame1.transform.localPosition = new Vector3(165, -380, 0);
            m_HighLightFrame1.width = 128;
            m_HighLightFrame1.height = 256;

            // Shows a credit block from literal strings rather than localization keys; it fades in
            // and out on its own without blocking steps.
            EnableCreateList1("特別感謝", "Tomo  阿哲\n曉晴  阿凱\nNora  Pia\nVictor  志成");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_7)
        {
            // The battle controller is forced into GENERATE as the step is entered.
            TBattle.Instance.BattleController.ChangeState(TBattle.BATTLE_STATE.GENERATE.ToString());

            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_7");
            m_HighLightFrame1.gameObject.SetActive(true);
            m_HighLightFrame1.transform.localPosition = new Vector3(-60, -210, 0);
            m_HighLightFrame1.width = 128;
            m_HighLightFrame1.height = 128;
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_8)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_8");
            m_HighLightFrame1.gameObject.SetActive(false);
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_9)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_9");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_10)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_10");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_11)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_11");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_12)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_12");

            m_NextCollide.SetActive(false);
            m_ControlCollide.SetActive(true);

            m_Arrow.gameObject.SetActive(true);
            // The arrow is rotated -90 degrees about z; this step's swipe handler accepts only a
            // downward swipe.
            m_Arrow.transform.localRotation = Quaternion.Euler(0, 0, -90);
            m_Arrow.alpha = 0;
            TCoreTools.BlendingToOne(m_Arrow, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);

            EnableCreateList1("音樂創作", "Quinn");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_13)
        {
            // The overlay is hidden instantly and no text is set, leaving the board visible while
            // Update waits for T2048 to finish.
            m_Mask.alpha = 0;
            m_Slayer.alpha = 0;
            m_NextCollide.SetActive(true);
            m_ControlCollide.SetActive(false);

            TCoreTools.BlendingToZero(m_Arrow, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_14)
        {
            // Restores the overlay instantly, without the fade used elsewhere.
            m_Mask.alpha = 0.25f;
            m_Slayer.alpha = 1;
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_13");
            m_HighLightFrame1.gameObject.SetActive(true);
            m_HighLightFrame1.transform.localPosition = new Vector3(165, -550, 0);
            m_HighLightFrame1.width = 128;
            m_HighLightFrame1.height = 128;
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_15)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_14");
            m_HighLightFrame1.gameObject.SetActive(true);
            m_HighLightFrame1.transform.localPosition = new Vector3(155, 500, 0);
            m_HighLightFrame1.width = 150;
            m_HighLightFrame1.height = 150;
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_16)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_15");
            m_HighLightFrame1.gameObject.SetActive(true);
            m_HighLightFrame1.transform.localPosition = new Vector3(165, -550, 0);
            m_HighLightFrame1.width = 128;
            m_HighLightFrame1.height = 128;
            // The second frame highlights a smaller area at the same time as the first; step 17
            // hides it again.
            m_HighLightFrame2.gameObject.SetActive(true);
            m_HighLightFrame2.transform.localPosition = new Vector3(-298, -345, 0);
            m_HighLightFrame2.width = 70;
            m_HighLightFrame2.height = 70;
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_17)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_16");
            m_HighLightFrame1.gameObject.SetActive(true);
            m_HighLightFrame1.transform.localPosition = new Vector3(-255, -335, 0);
            m_HighLightFrame1.width = 70;
            m_HighLightFrame1.height = 100;
            m_HighLightFrame2.gameObject.SetActive(false);
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_18)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_17");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_19)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_18");
            m_NextCollide.SetActive(false);
            m_ControlCollide.SetActive(true);

            m_Arrow.gameObject.SetActive(true);
            m_Arrow.transform.localRotation = Quaternion.identity;
            m_Arrow.alpha = 0;
            TCoreTools.BlendingToOne(m_Arrow, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);

            m_HighLightFrame1.gameObject.SetActive(false);
            m_HighLightFrame2.gameObject.SetActive(false);
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_20)
        {
            // Fades the overlay out and waits in Update for the battle to return to INPUT.
            TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);
            TCoreTools.BlendingToZero(m_Mask, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);
            m_NextCollide.SetActive(true);
            m_ControlCollide.SetActive(false);

            TCoreTools.BlendingToZero(m_Arrow, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_21)
        {
            TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);
            TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);

            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_19");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_22)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_20");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_23)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_21");

            EnableCreateList1("聲優", "中文\nMina  林書涵\n張雅婷  李佩珊\n\n日文\nKENTA  王思妤\n蔡明哲  許家豪");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_24)
        {
            TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);
            TCoreTools.BlendingToZero(m_Mask, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);
            // Both colliders and the arrow are switched off, so no tap or swipe advances this
            // step.
            m_NextCollide.SetActive(false);
            m_ControlCollide.SetActive(false);
            m_Arrow.gameObject.SetActive(false);
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_25)
        {
            EnableCreateList1("QA", "阿豐  Finn\n建宏  Owen\n俊傑");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_26)
        {
            // Brings the overlay back and re-enables tapping for the following text steps.
            TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);
            TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);
            m_NextCollide.SetActive(true);
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_22");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_27)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_23");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_28)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_24");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_29)
        {
            // Input is switched off, so Next rejects taps until something sets s_IsCanInput again;
            // the button frame is placed at a fixed position and size.
            TMaskUI.s_IsCanInput = false;
            m_NextCollide.SetActive(false);

            m_ButtonFrame.Resize(new Vector3(-292, -255, 0), new Vector2(130, 230));
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_25");
            m_Mask.alpha = 0;
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_30)
        {
            TMaskUI.s_IsCanInput = false;
            // This Resize overload takes a string key instead of a position and size.
            m_ButtonFrame.Resize("TUTORIAL_1_30");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_31)
        {
            TMaskUI.s_IsCanInput = false;
            // The button frame is hidden and Update waits for VICTORY, where it re-enables input
            // before advancing.
            TCoreTools.BlendingToZero(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);
            m_NextCollide.SetActive(false);

            m_ButtonFrame.gameObject.SetActive(false);
            m_Mask.alpha = 0;
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_32)
        {
            m_NextCollide.SetActive(true);
            m_ControlCollide.SetActive(false);
            // BlendingFinish re-enables input once the overlay has faded back in.
            TCoreTools.BlendingToOne(m_Slayer, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, BlendingFinish, null, false, false);
            TCoreTools.BlendingTo(m_Mask, "alpha", 0.25f, 0.25f, EaseType.Linear, 0f, 1, true, null, null, false, false);

            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_26");

            EnableCreateList1("營運", "文彬\n阿豐");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_33)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_27");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_34)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_28");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_35)
        {
            m_TutorialText.text = TLocalizationSystem.Instance.GetText("TUTORIAL_1_29");
        }
        else if (e_Step == STEP_TYPE.TUTORIAL_36)
        {
            // Last step: reports the tutorial finished and moves the player's progress on, as every
            // other tutorial's end does.
            TConnectServer.Instance.SendAction(new TCSend_TutorialStepFinish());
            TPlayer.Instance.TutorialNextStep();

            // The main menu is requested, with a 2 second argument, only when no fade is running.
            if (TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE)
            {
                TModuleSystem.Instance.ReadyChangeModule((int)TGlobalEnum.MODULE_TYPE.MAINMENU, 2f);
            }

            m_Slayer.alpha = 0;
            m_Mask.alpha = 0;
            m_NextCollide.SetActive(false);

            // Destroy takes effect later, so the callback check below still runs; OnDestroy then
            // clears s_Instance.
            Destroy(this.gameObject);
        }

        // The callback Next was given runs once this step is set up.
        if (m_CallBack != null)
        {
            m_CallBack();
            // Cleared after running so a callback fires for one step only.
            m_CallBack = null;
        }
    }


    /// <summary>
    /// A rejected call, whether locked or with input disabled, also drops iCallBack. For example,
    /// from TUTORIAL_5 the value 5 becomes 6 and Play(TUTORIAL_6) runs.
    /// </summary>
    public void Next(Action iCallBack)
    {
        if (m_IsLock == false && TMaskUI.s_IsCanInput == true)
        {
            m_IsLock = true;
            if (iCallBack != null)
            {
                m_CallBack += iCallBack;
            }
            int Type = (int)e_Step;
            Type++;
            Play((STEP_TYPE)Type);
        }
    }
    #endregion


    #region Protected variable

    /// <summary>
    /// Multicast event, so callbacks added by several accepted Next calls before a Play all run
    /// together.
    /// </summary>
    protected event System.Action m_CallBack;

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


    /// <summary>
    /// Starts the label at alpha 0 and fades it in over 0.5 s. The chain continues in
    /// EnableCreateList1Finish, which fades it out and hands off to DisableCreateList1Finish to
    /// deactivate it.
    /// </summary>
    protected void EnableCreateList1(string iTitle, string iNames)
    {
        m_CreditList1.gameObject.SetActive(true);
        m_CreditList1.alpha = 0;
        TCoreTools.BlendingToOne(m_CreditList1, "alpha", 0.5f, EaseType.Linear, 0, 1, true, EnableCreateList1Finish, null, false, false);
        // The text is set after the fade starts, while alpha is still 0, so the change is not
        // seen.
        m_CreditList1.text = iTitle + "\n\n" + iNames;
    }


    protected void EnableCreateList1Finish()
    {
        TCoreTools.BlendingToZero(m_CreditList1, "alpha", 0.5f, EaseType.Linear, 3, 1, true, DisableCreateList1Finish, null, false, false);
    }


    protected void DisableCreateList1Finish()
    {
        m_CreditList1.gameObject.SetActive(false);
    }


    /// <summary>
    /// Same fade-in, fade-out and deactivate chain as EnableCreateList1, on the second credit
    /// label.
    /// </summary>
    protected void EnableCreateList2(string iTitle, string iNames)
    {
        m_CreditList2.gameObject.SetActive(true);
        m_CreditList2.alpha = 0;
        TCoreTools.BlendingToOne(m_CreditList2, "alpha", 0.5f, EaseType.Linear, 0, 1, true, EnableCreateList2Finish, null, false, false);
        m_CreditList2.text = iTitle + "\n\n" + iNames;
    }


    protected void EnableCreateList2Finish()
    {
        TCoreTools.BlendingToZero(m_CreditList2, "alpha", 0.5f, EaseType.Linear, 3, 1, true, DisableCreateList2Finish, null, false, false);
    }


    protected void DisableCreateList2Finish()
    {
        m_CreditList2.gameObject.SetActive(false);
    }
    #endregion

}
