/*
 * Drives a sliding input board with three modes: setting a transfer password, showing a stored
 * account number and password, and entering an account number and password to transfer. FadeIn
 * records the mode, fills the labels for it and slides the board in from the right. OnCheck hands
 * the label texts to InviteFriendOver, which validates them and then either sends the password
 * request at once or raises a confirmation dialog for the transfer. CheckToServer sends the
 * transfer request itself. While m_IsWaitServer is set, Update polls static receive flags on the
 * response classes and acts on the reply. m_IsLock makes check and cancel presses ignored while a
 * request or a fade is under way.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TAccountTansferInputUI : MonoBehaviour
{
    /// <summary>
    /// The mode set by FadeIn. The field starts at MAX, which no switch handles, so Update's server
    /// handling and OnCheck do nothing until FadeIn has run.
    /// </summary>
    public enum STATUS_TYPE
    {
        PASSWORD,
        SHOW_ACCOUNT,
        TRANSFER,
        MAX
    }

    /// <summary>
    /// Inclusive password length bounds: 6 to 12 characters pass, while 5 or 13 fail.
    /// </summary>
    protected const int PSW_MAX = 12;
    protected const int PSW_MIN = 6;

    /// <summary>
    /// The single live instance. A second copy destroys itself in Awake.
    /// </summary>
    protected static TAccountTansferInputUI s_Instance;

    // Reference parameters
    public UILabel m_TopTitleLabel;
    public UILabel m_BottomTitleLabel;
    public UILabel m_TopInputLabel;
    public UILabel m_BottomInputLabel;
    public UIInput m_TopInput;
    public UIInput m_BottomInput;
    public UILabel m_UseTime;
    public GameObject m_Board;
    public GameObject m_CheckButton;
    public GameObject m_CancelButton;

    // Private parameters

    protected event Action m_FadeOutFinish = null;
    protected STATUS_TYPE e_Type = STATUS_TYPE.MAX;

    /// <summary>
    /// Localized placeholder texts written into the inputs. InviteFriendOver rejects any field
    /// still equal to one of them, so an untouched field cannot be submitted.
    /// </summary>
    protected string m_InputPswText;
    protected string m_InputAccountText;

    /// <summary>
    /// Set once validation passes or a cancel starts, so that OnCheck and OnCancel ignore further
    /// presses. InviteFriendOver clears it at the start of each attempt, and Update clears it when
    /// a transfer reply arrives.
    /// </summary>
    public bool m_IsLock;
    /// <summary>
    /// True from sending a request until Update handles the reply.
    /// </summary>
    protected bool m_IsWaitServer;

    /// <summary>
    /// Account number and password shown by ShowAccount. They are static and are assigned outside
    /// this class.
    /// </summary>
    public static string s_AccountTransferID;
    public static string s_AccountTansferPsw;

    public static TAccountTansferInputUI Instance
    {
        get { return s_Instance; }
    }

    protected void Awake()
    {
        // Only the first instance initialises. Any later one is destroyed, which keeps Instance
        // pointing at one board.
        if (s_Instance == null)
        {
            s_Instance = this;

            //  Make BOARD to Right
            m_Board.SetActive(false);
            // Moves the board off-screen to the right by the wider of the target resolution width
            // and the screen width. For example, max(720, 1080) gives 1080. FadeIn tweens the
            // board back to the origin, and FadeOut pushes it out by the same distance.
            m_Board.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f);

            m_InputPswText = TLocalizationSystem.Instance.GetText("ACCOUNT_PASSWORD_SET");
            m_InputAccountText = TLocalizationSystem.Instance.GetText("ACCOUNT_NUMBER_SET");
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }

    protected void Update()
    {
        // In password mode the labels copy the input values every frame. OnCheck reads the labels,
        // so this copy is the text that gets validated and sent.
        if (e_Type == STATUS_TYPE.PASSWORD)
        {
            m_TopInputLabel.text = m_TopInput.value;
            m_BottomInputLabel.text = m_BottomInput.value;
        }

        // A reply is handled only when the sync UI allows fade-out and the response class has set
        // its static receive flag. The flag is reset here so the same reply is not handled twice.
        if (m_IsWaitServer)
        {
            switch (e_Type)
            {
                case STATUS_TYPE.PASSWORD:
                    {
                        // The password was set. The code removes the sync mask, closes the board
                        // and shows a caution dialog whose confirm button is typed
                        // ACCOUNT_TRANSFER_SET.
                        if (TSynchronizeUI.s_IsCanFadeOut && TSSend_AccountTransferSet.s_IsReceive)
                        {
                            //  SUCCESS !
                            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
                            TMainMenuUI.Instance.EnableMask(null);

                            m_IsWaitServer = false;
                            TSSend_AccountTransferSet.s_IsReceive = false;

                            // Exit
                            FadeOut(null);

                            // Prompt Dialog
                            TMaskUI.Instance.EnableWarningUI(
                                TLocalizationSystem.Instance.GetText("ACCOUNT_CAUTION"),
                                TLocalizationSystem.Instance.GetText("ACCOUNT_CAUTION_MSG"), 
                                TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                                TWarningUIButton.BUTTON_TYPE.ACCOUNT_TRANSFER_SET,
                                string.Empty,
                                TWarningUIButton.BUTTON_TYPE.CANCEL);
                        }
                        break;
                    }
                case STATUS_TYPE.TRANSFER:
                    {
                        if (TSynchronizeUI.s_IsCanFadeOut && TSSend_AccountTransferChange.s_IsReceive)
                        {
                            //  SUCCESS !
                            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);

                            m_IsWaitServer = false;
                            TSSend_AccountTransferChange.s_IsReceive = false;

                            // Unlocks the board. This matters for result codes 2 and 0, where the
                            // board stays open for another attempt.
                            m_IsLock = false;

                            // Result code 1 closes the board and shows the success dialog. Codes 2
                            // and 0 leave the board open and show an information-only dialog with
                            // different messages. Any other code shows nothing.
                            if (TSSend_AccountTransferChange.s_ReceiveType == 1)
                            {
                                // Exit
                                FadeOut(null);

                                // Prompt Dialog
                                TMaskUI.Instance.EnableWarningUI(
                                    TLocalizationSystem.Instance.GetText("ACCOUNT_CAUTION"), 
                                    TLocalizationSystem.Instance.GetText("ACCOUNT_INHERITANCE_OK"), 
                                    TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                                    TWarningUIButton.BUTTON_TYPE.ACCOUNT_TRANSFER_OK,
                                    string.Empty,
                                    TWarningUIButton.BUTTON_TYPE.CANCEL);
                            }
                            else if (TSSend_AccountTransferChange.s_ReceiveType == 2)
                            {
                                TMaskUI.Instance.EnableWarningUI(
                                    TLocalizationSystem.Instance.GetText("ACCOUNT_INHERITANCE"),
                                    TLocalizationSystem.Instance.GetText("ACCOUNT_INHERITANCE_WRONG"),
                                    TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                                    TWarningUIButton.BUTTON_TYPE.NONE,
                                    string.Empty,
                                    TWarningUIButton.BUTTON_TYPE.CANCEL);
                            }
                            else if (TSSend_AccountTransferChange.s_ReceiveType == 0)
                            {
                                TMaskUI.Instance.EnableWarningUI(
                                    TLocalizationSystem.Instance.GetText("ACCOUNT_INHERITANCE"),
                                    TLocalizationSystem.Instance.GetText("ACCOUNT_INHERITANCE_MSG"),
                                    TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                                    TWarningUIButton.BUTTON_TYPE.NONE,
                                    string.Empty,
                                    TWarningUIButton.BUTTON_TYPE.CANCEL);
                            }
                        }
                        break;
                    }
            }
        }
    }

    public void FadeIn(STATUS_TYPE ieType)
    {
        // Blocks input on the mask and title layers during the slide. FadeInFinish restores it
        // when the tween ends.
        TMaskUI.s_IsCanInput = false;
        if (TTitle.s_IsCanInput == true)
        {
            TTitle.s_IsCanInput = false;
        }

        e_Type = ieType;

        // Fills the board for the chosen mode. A mode of MAX fills nothing, but the board still
        // slides in.
        switch (e_Type)
        {
            case STATUS_TYPE.PASSWORD:
                {
                    InputPassword();
                    break;
                }
            case STATUS_TYPE.SHOW_ACCOUNT:
                {
                    ShowAccount();
                    break;
                }
            case STATUS_TYPE.TRANSFER:
                {
                    TransferAccount();
                    break;
                }
        }

        m_Board.SetActive(true);
        // Tweens the board from its off-screen position to the local origin over the shared slide
        // time.
        TCoreTools.LocalPositionTo(m_Board.transform, Vector3.zero, TGlobal.s_UISliderTime, EaseType.Linear, 0.0f, 1, true, FadeInFinish);
    }

    protected void InputPassword()
    {
        m_TopTitleLabel.text = TLocalizationSystem.Instance.GetText("ACCOUNT_SETPASSWORD");
        m_BottomTitleLabel.text = TLocalizationSystem.Instance.GetText("ACCOUNT_REENTRYPASSWORD");
        // Prefills both fields with the password placeholder. Update then copies them into the
        // labels.
        m_TopInput.value = m_InputPswText;
        m_BottomInput.value = m_InputPswText;
        // Hard-coded, non-localized red notice. It is shared with TransferAccount.
        m_UseTime.text = "帳號轉移無法兩個裝置互轉";
        m_UseTime.color = Color.red;
        m_UseTime.cachedGameObject.SetActive(true);
    }

    /// <summary>
    /// Read-only display. Both inputs are disabled and the labels get the stored values directly.
    /// The check button is centred and cancel is hidden, so check, which only fades out in this
    /// mode, is the way to close.
    /// </summary>
    protected void ShowAccount()
    {
        m_TopInput.enabled = false;
        m_BottomInput.enabled = false;
        m_TopTitleLabel.text = TLocalizationSystem.Instance.GetText("ACCOUNT_NUMBER");
        m_BottomTitleLabel.text = TLocalizationSystem.Instance.GetText("ACCOUNT_PASSWORD");
        m_TopInputLabel.text = s_AccountTransferID;
        m_BottomInputLabel.text = s_AccountTansferPsw;
        m_UseTime.text = TLocalizationSystem.Instance.GetText("ACCOUNT_PASSWORD_MSG");
        m_UseTime.cachedGameObject.SetActive(true);

        m_CheckButton.transform.localPosition = new Vector3(0.0f, m_CheckButton.transform.localPosition.y, 0.0f);
        m_CancelButton.SetActive(false);
    }

    protected void TransferAccount()
    {
        m_TopTitleLabel.text = TLocalizationSystem.Instance.GetText("ACCOUNT_NUMBER");
        m_BottomTitleLabel.text = TLocalizationSystem.Instance.GetText("ACCOUNT_PASSWORD");
        m_TopInput.value = m_InputAccountText;
        m_BottomInput.value = m_InputPswText;
        // Account numbers must be exactly this length. InviteFriendOver compares against
        // characterLimit, so changing 10 changes both the input cap and the validation.
        m_TopInput.characterLimit = 10;
        m_UseTime.text = "帳號轉移無法兩個裝置互轉";
        m_UseTime.color = Color.red;
        m_UseTime.cachedGameObject.SetActive(true);
    }

    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
        TTitle.s_IsCanInput = true;
    }

    /// <summary>
    /// Adds the callback (null is ignored) and blocks mask input. It then slides the board right
    /// from wherever it is by the same off-screen distance used in Awake.
    /// </summary>
    public void FadeOut(Action iCallBack)
    {
        if (iCallBack != null)
        {
            m_FadeOutFinish += iCallBack;
        }

        TMaskUI.s_IsCanInput = false;
        TCoreTools.LocalPositionTo(m_Board.transform, m_Board.transform.localPosition + new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0.0f, 0.0f), TGlobal.s_UISliderTime, EaseType.Linear, 0.0f, 1, true, FadeOutFinish);
    }

    /// <summary>
    /// Runs when the slide-out ends. It re-enables input, deactivates this object, fires and clears
    /// the pending callbacks, and then asks the mask UI to delete the account-transfer mask.
    /// </summary>
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        TTitle.s_IsCanInput = true;
        gameObject.SetActive(false);
        if (m_FadeOutFinish != null)
        {
            m_FadeOutFinish();
            m_FadeOutFinish = null;
        }

        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.ACCOUNT_TRANSFER);
    }

    /// <summary>
    /// In SHOW_ACCOUNT mode this only closes the board. The other two modes validate the current
    /// label texts.
    /// </summary>
    public void OnCheck()
    {
        if (m_IsLock == false)
        {
            switch (e_Type)
            {
                case STATUS_TYPE.PASSWORD:
                    {
                        InviteFriendOver(m_TopInputLabel.text, m_BottomInputLabel.text);
                        break;
                    }
                case STATUS_TYPE.SHOW_ACCOUNT:
                    {
                        FadeOut(null);
                        break;
                    }
                case STATUS_TYPE.TRANSFER:
                    {
                        InviteFriendOver(m_TopInputLabel.text, m_BottomInputLabel.text);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Checks run in this order: empty fields, then mode-specific lengths, then placeholder text,
    /// then Chinese characters. Each failure shows a warning and returns with m_IsLock still false.
    /// For example, "abc123"/"abc123" passes the length and match checks, while "abc123"/"abc124"
    /// fails on the match.
    /// </summary>
    public void InviteFriendOver(string iTop, string iBottom)
    {
        m_IsLock = false;
        if (iTop.Length == 0 || iBottom.Length == 0)
        {
            //POP : Prompt a dialog to inform player !

            TMaskUI.Instance.EnableWarningUI(
                TLocalizationSystem.Instance.GetText("ACCONUT_TRANSFER"), 
                TLocalizationSystem.Instance.GetText("ACCOUNT_INHERITANCE_MSG"), 
                TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                TWarningUIButton.BUTTON_TYPE.NONE,
                string.Empty,
                TWarningUIButton.BUTTON_TYPE.CANCEL);

            return;
        }

        switch (e_Type)
        {
            case STATUS_TYPE.PASSWORD:
                {
                    //  Check Repeat : Pass or not pass word
                    if (iTop.Length > PSW_MAX || iTop.Length < PSW_MIN
                        || iBottom.Length > PSW_MAX || iBottom.Length < PSW_MIN
                        || !iBottom.Equals(iTop))
                    {
                        //POP : Prompt a dialog to inform player !

                        TMaskUI.Instance.EnableWarningUI(
                            TLocalizationSystem.Instance.GetText("ACCONUT_TRANSFER"), 
                            TLocalizationSystem.Instance.GetText("ACCOUNT_INHERITANCE_MSG"), 
                            TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                            TWarningUIButton.BUTTON_TYPE.NONE,
                            string.Empty,
                            TWarningUIButton.BUTTON_TYPE.CANCEL);

                        return;
                    }
                    break;
                }
            case STATUS_TYPE.TRANSFER:
                {
                    // A transfer needs an account exactly characterLimit long (10, as set by
                    // TransferAccount) and a password of 6 to 12 characters. There is no second
                    // field to match here.
                    if (iTop.Length != m_TopInput.characterLimit
                        || iBottom.Length > PSW_MAX || iBottom.Length < PSW_MIN)
                    {
                        //POP : Prompt a dialog to inform player !

                        TMaskUI.Instance.EnableWarningUI(
                            TLocalizationSystem.Instance.GetText("ACCONUT_TRANSFER"), 
                            TLocalizationSystem.Instance.GetText("ACCOUNT_INHERITANCE_MSG"), 
                            TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                            TWarningUIButton.BUTTON_TYPE.NONE,
                            string.Empty,
                            TWarningUIButton.BUTTON_TYPE.CANCEL);

                        return;
                    }
                    break;
                }
        }

        // Runs in both modes. A field left at its placeholder fails here even if its length
        // passed.
        if (iTop == m_InputAccountText || iTop == m_InputPswText || iBottom == m_InputPswText)
        {
            //POP : Prompt a dialog to inform player !

            TMaskUI.Instance.EnableWarningUI(
                    TLocalizationSystem.Instance.GetText("ACCONUT_TRANSFER"), 
                    TLocalizationSystem.Instance.GetText("ACCOUNT_INHERITANCE_MSG"), 
                    TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                    TWarningUIButton.BUTTON_TYPE.NONE,
                    string.Empty,
                    TWarningUIButton.BUTTON_TYPE.CANCEL);

            return;
        }

        if (TCoreTools.IsCantainChinese(iTop) || (TCoreTools.IsCantainChinese(iBottom)))
        {
            // Rejects Chinese characters in either field, using a hard-coded message instead of a
            // localized one.
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("ACCONUT_TRANSFER"), "不能有中文", TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }

        // Locks before acting so that further check or cancel presses are ignored while the
        // request or dialog is pending.
        m_IsLock = true;

        switch (e_Type)
        {
            case STATUS_TYPE.PASSWORD:
                {
                    TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI, null);

                    m_IsWaitServer = true;
                    // The receive flag is cleared before sending, so a flag left from an earlier
                    // reply cannot be taken as this one.
                    TSSend_AccountTransferSet.s_IsReceive = false;
                    TConnectServer.Instance.SendAction(new TCSend_AccountTransferSet(iTop));

                    break;
                }
            // Nothing is sent here. This only raises a confirmation dialog with an
            // ACCOUNT_TRANSFER_CHANGE button; the request itself goes out in CheckToServer.
            case STATUS_TYPE.TRANSFER:
                {
                    //Warning UI : double check
                    TMaskUI.Instance.EnableWarningUI(
                        TLocalizationSystem.Instance.GetText("ACCONUT_TRANSFER"),
                        TLocalizationSystem.Instance.GetText("ACCOUNT_INHERITANCE_CHECK"), 
                        TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), 
                        TWarningUIButton.BUTTON_TYPE.ACCOUNT_TRANSFER_CHANGE,
                        TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"),
                        TWarningUIButton.BUTTON_TYPE.CANCEL);

                    break;
                }
        }

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
    }

    public void OnCancel()
    {
        // Locks and slides the board out only once. Later presses while locked only play the
        // sound.
        if (!m_IsLock)
        {
            m_IsLock = true;

            // Restores title input straight away, before the slide-out starts.
            TTitle.s_IsCanInput = true;
            FadeOut(null);
        }

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
    }

    /// <summary>
    /// Reads the label texts again at send time, so they need to match what InviteFriendOver
    /// validated. The sync mask is set to loop, and the receive flag is cleared before sending so
    /// Update waits for this reply.
    /// </summary>
    public void CheckToServer()
    {
        TSynchronizeUI.s_IsLoop = true;
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI, null);

        m_IsWaitServer = true;
        TSSend_AccountTransferChange.s_IsReceive = false;
        TConnectServer.Instance.SendAction(new TCSend_AccountTransferChange(m_TopInputLabel.text, m_BottomInputLabel.text));
    }
}
