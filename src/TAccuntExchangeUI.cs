/*
 * A two-step confirmation dialog for moving an account. FadeIn blocks input through the shared
 * TMaskUI.s_IsCanInput flag, fades the panel in and unblocks input when the fade ends. OnOK and
 * OnNo act only from the SELECT state: each records the choice in m_ButtonType and fades in a
 * confirmation prompt. OnOkAgain then commits the choice, and OnNoAgain returns to SELECT and
 * fades the prompt out. Both commit paths end in TGameManager.CheckVersion; the exchange path
 * first goes through a server call.
 */
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TAccuntExchangeUI : MonoBehaviour
{
    /// <summary>
    /// State of the dialog: SELECT means no prompt is pending, CHECK_CHECK means the exchange is
    /// awaiting confirmation, and NO_CHECK means declining is awaiting confirmation.
    /// </summary>
    public enum BUTTON_TYPE
    {
        SELECT = 0,
        CHECK_CHECK,
        NO_CHECK,
        MAX
    }

    public const string SOURCEGAMECODE = "2048";
    public const string SOURCEPUBLISHCODE = "TWN";
    /// <summary>
    /// Static, so it outlives this dialog. It is sent as the source ID in the exchange request and
    /// is reset by the decline path.
    /// </summary>
    public static string s_SourceID = "9527";

    public UIPanel m_Panel;
    public UILabel m_CheckAgainText;
    public UIWidget m_CheckAgainRoot;
    protected BUTTON_TYPE m_ButtonType;

    public void FadeIn()
    {
        // Every button handler returns early while this flag is false, so clicks made during a
        // fade are ignored.
        TMaskUI.s_IsCanInput = false;

        gameObject.SetActive(true);

        m_Panel.alpha = 0;
        // The confirmation prompt starts hidden so that only the first choice shows.
        m_CheckAgainRoot.alpha = 0f;

        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, FadeInFinish);
    }

    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }

    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;

        // Stops any running panel tween so a fade-in still in progress does not fight the
        // fade-out.
        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
    }

    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;

        gameObject.SetActive(false);

        // Runs only after the panel is hidden; it removes this dialog's mask entry.
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.ACCUNT_EXCHANGE_WARNNING);
    }


    public void OnOK()
    {
        if (TMaskUI.s_IsCanInput == false)
        {
            return;
        }

        // Accepted only from SELECT, so a second click while a prompt is showing does nothing.
        if (m_ButtonType != BUTTON_TYPE.SELECT)
        {
            return;
        }

        m_ButtonType = BUTTON_TYPE.CHECK_CHECK;

        m_CheckAgainText.text = "是否確定執行帳號轉移？";
        m_CheckAgainRoot.alpha = 0f;

        TCoreTools.BlendingToOne(m_CheckAgainRoot, "alpha", 0.5f);
    }

    public void OnNo()
    {
        if (TMaskUI.s_IsCanInput == false)
        {
            return;
        }

        if (m_ButtonType != BUTTON_TYPE.SELECT)
        {
            return;
        }

        m_ButtonType = BUTTON_TYPE.NO_CHECK;

        m_CheckAgainText.text = "是否確定取消帳號轉移，建立一個新帳號？";
        m_CheckAgainRoot.alpha = 0f;

        TCoreTools.BlendingToOne(m_CheckAgainRoot, "alpha", 0.5f);
    }

    public void OnOkAgain()
    {
        if (TMaskUI.s_IsCanInput == false)
        {
            return;
        }

        if (m_ButtonType == BUTTON_TYPE.SELECT)
        {
            return;
        }

        // Confirmed exchange: hide this dialog, show the synchronize screen and send the request.
        // Flow continues in AccuntExchangeCallback.
        if( m_ButtonType == BUTTON_TYPE.CHECK_CHECK )
        {
            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ACCUNT_EXCHANGE_WARNNING);
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
            TSynchronizeUI.s_IsLoop = true;

            TBOManager.Instance.AccuntExchange(AccuntExchangeCallback, TBOManager.Instance.m_GameName, TBOManager.Instance.m_PublishCode, SOURCEGAMECODE, SOURCEPUBLISHCODE, s_SourceID);
        }
        else if( m_ButtonType == BUTTON_TYPE.NO_CHECK )
        {
            // Confirmed decline: restore s_SourceID to its initial value and go straight to the
            // version check with no exchange request.
            s_SourceID = "9527";
            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ACCUNT_EXCHANGE_WARNNING);
            TGameManager.Instance.CheckVersion();
        }
    }

    public void OnNoAgain()
    {
        if (TMaskUI.s_IsCanInput == false)
        {
            return;
        }

        if (m_ButtonType == BUTTON_TYPE.SELECT)
        {
            return;
        }

        // Back to SELECT so OnOK and OnNo accept input again.
        m_ButtonType = BUTTON_TYPE.SELECT;

        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_CheckAgainRoot, "alpha", 0.5f);
    }

    /// <summary>
    /// Both returned IDs are ignored; the callback only resumes startup with the version check.
    /// </summary>
    protected void AccuntExchangeCallback(string iSourceID, string iNewID)
    {
        TGameManager.Instance.CheckVersion();
    }
}
