/*
 * Types one dialog line into a label, one step per timer tick, and fires scenario commands tied to
 * text positions. SetDialog loads the name, text and command list and enables the component;
 * Update then calls UpdateDialog each time m_Timer reaches m_SpeedTime. Each step first runs the
 * commands for its starting index, then appends one character or a whole tag. Past the end,
 * FinishSentence disables the component and shows m_NextHint, and clicks arriving through
 * TCollidee go to DialogClick. The static s_Instance lets the static command parser reach the
 * label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TScenarioDialog : MonoBehaviour
{
    public enum DIALOG_SPEED
    {
        SLOW,
        NORMAL,
        FAST,
        MAX,
    }

    public class TColorKey
    {
        public int                                  m_StartIndex;
        public int                                  m_EndIndex;
        public string                               m_ColorKey;
    }

    /// <summary>
    /// A color tag is a bracket, six characters and a closing bracket; the closing tag "[-]" takes
    /// three characters, and a line break is a backslash followed by n.
    /// </summary>
    protected const int COLORCODE_LENGTH = 8;
    protected const int COLORCODE_END = 3;
    protected const int NEXTLINE_LENGTH = 2;

    /// <summary>
    /// Kept pointing at the newest instance; the static ParseCode reaches the label through it for
    /// FS.
    /// </summary>
    protected static TScenarioDialog            s_Instance;

    public DIALOG_SPEED                         e_Speed = DIALOG_SPEED.NORMAL;
    public UILabel                              m_RoleName;
    public UILabel                              m_DialogLabel;
    public GameObject                           m_NextHint;
    public GameObject                           m_SkipBtn;

    protected string                            m_DialogText;
    /// <summary>
    /// Index of the next character of m_DialogText to show; reaching Length means the line is done.
    /// </summary>
    protected int                               m_TextIndex;
    protected float                             m_SpeedTime;
    protected float                             m_Timer;

    protected List<TColorKey>                   m_ColorKeyList = new List<TColorKey>();
    protected List<TCommand>                    m_CommandList;

    /// <summary>
    /// True before the first SetDialog and after each line ends, so a click only advances once
    /// typing is done.
    /// </summary>
    protected bool                              m_IsFinished;

    private void Awake()
    {
        Clear();
        // Keeps Update from stepping before SetDialog supplies text.
        enabled = false;
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            // Destroys only the older component, not its game object.
            Destroy(s_Instance);
            s_Instance = this;
        }

        TCollidee.onCollideeClicked += this.OnCollideeClicked;
        m_IsFinished = true;
    }

    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
        // Without this the static action would keep calling into a destroyed component.
        TCollidee.onCollideeClicked -= this.OnCollideeClicked;
    }

    private void Update()
    {
        m_Timer += Time.deltaTime;
        // At NORMAL, 0.05 s, about twenty steps run per second, at most one per frame; a tag is
        // one step, so it enters the label whole.
        if (m_Timer >= m_SpeedTime)
        {
            UpdateDialog();
            m_Timer = 0f;
        }
    }

    public void SetDialog(string iName, string iText, List<TCommand> iCommandList)
    {
        m_CommandList = iCommandList;

        m_RoleName.text = iName;
        m_DialogLabel.text = string.Empty;
        m_DialogText = iText;
        m_TextIndex = 0;
        m_Timer = 0f;

        SetSpeed(e_Speed);

        // Set before the first UpdateDialog because a one-character text finishes inside that
        // call, and FinishSentence must be able to switch them back.
        enabled = true;
        m_IsFinished = false;
        // Resets any size an FS command set during an earlier line.
        m_DialogLabel.fontSize = 40;
        // Shows the first step at once instead of after the first timer wait.
        UpdateDialog();

        m_NextHint.SetActive(false);
        m_SkipBtn.SetActive(true);
    }

    public void SetSpeed(DIALOG_SPEED iSpeed)
    {
        e_Speed = iSpeed;
        // MAX matches no case and leaves m_SpeedTime unchanged.
        switch (e_Speed)
        {
            case DIALOG_SPEED.SLOW:
                m_SpeedTime = 0.1f;
                break;

            case DIALOG_SPEED.NORMAL:
                m_SpeedTime = 0.05f;
                break;

            case DIALOG_SPEED.FAST:
                m_SpeedTime = 0.025f;
                break;
        }
    }

    protected void UpdateDialog()
    {
        // An empty text finishes here at once.
        if (m_TextIndex >= m_DialogText.Length)
        {
            FinishSentence();
            return;
        }

        // Runs before the index moves, so a command whose index falls inside a tag never runs, for
        // example index 3 inside a tag that starts at 0.
        ParseCode();
        int iStepIndex = m_TextIndex;

        int iNextIndex = m_TextIndex + 1;
        // Clamping keeps the lookahead in range: a backslash as the last character compares with
        // itself, is no line break and is appended as plain text.
        if (iNextIndex >= m_DialogText.Length)
            iNextIndex = m_DialogText.Length - 1;

        if (m_DialogText[m_TextIndex] == '\\' && m_DialogText[iNextIndex] == 'n')
        {
            m_DialogLabel.text += m_DialogText[m_TextIndex];
            m_DialogLabel.text += m_DialogText[iNextIndex];

            // Advances past the two characters of "\n".
            m_TextIndex += NEXTLINE_LENGTH;
        }
        else if (m_DialogText[m_TextIndex] == '[' &&
                m_TextIndex + COLORCODE_END - 1 <= (m_DialogText.Length - 1) &&
                (m_DialogText[iNextIndex] == '-' && m_DialogText[iNextIndex + 1] == ']'))
        {
            // The bounds test above runs before the indexing, thanks to the short-circuit &&; in
            // "ab[-]" at index 2, 2 + 2 <= 4 holds and all three characters are copied together.
            for (int i = 0; i < COLORCODE_END; ++i)
            {
                if (m_TextIndex + i > (m_DialogText.Length - 1))
                    break;
                m_DialogLabel.text += m_DialogText[m_TextIndex + i];
            }
            m_TextIndex += COLORCODE_END;
        }
        else if (m_DialogText[m_TextIndex] == '[' &&
                m_TextIndex + COLORCODE_LENGTH - 1 <= (m_DialogText.Length - 1) &&
                m_DialogText[m_TextIndex + COLORCODE_LENGTH - 1] == ']'
                 )
        {
            // Copies the 8 character tag and advances by 8. The loop stops
            // at the end of the string.
            for (int i = 0; i < COLORCODE_LENGTH; ++i)
            {
                if (m_TextIndex + i > (m_DialogText.Length - 1))
                    break;
                m_DialogLabel.text += m_DialogText[m_TextIndex + i];
            }
            m_TextIndex += COLORCODE_LENGTH;
        }
        else
        {
            // A '[' that matches neither tag form also lands here as plain text.
            m_DialogLabel.text += m_DialogText[m_TextIndex];
            ++m_TextIndex;
        }

        if (m_TextIndex >= m_DialogText.Length)
        {
            // A last step spanning several characters never sat on the last index in ParseCode.
            if (iStepIndex != m_DialogText.Length - 1)
                ParseEndCode();
            FinishSentence();
        }
    }

    /// <summary>
    /// A click while typing switches to FAST, and because e_Speed keeps that value, later SetDialog
    /// calls type at FAST too. A click after the end asks TScenarioUI for the next line; before any
    /// SetDialog the text is null and the click is ignored.
    /// </summary>
    public void DialogClick()
    {
        if (m_DialogText == null)
            return;

        if (m_IsFinished)
        {
            if (m_TextIndex >= m_DialogText.Length)
            {
                TScenarioUI.Instance.NextDialog();
            }
        }
        else
        {
            SetSpeed(DIALOG_SPEED.FAST);
        }
    }

    /// <summary>
    /// Commands run in list order. For a one-character text, a -1 command runs here once, and
    /// UpdateDialog then skips ParseEndCode because iStepIndex is the last index.
    /// </summary>
    public void ParseCode()
    {
        if (m_CommandList == null)
            return;

        foreach (TCommand iCommand in m_CommandList)
        {
            if (iCommand.m_Index == -1)
            {
                if (m_TextIndex != (m_DialogText.Length - 1))
                    continue;
            }
            else if (m_TextIndex != iCommand.m_Index)
                continue;

            ParseCode(iCommand.m_Command);
        }
    }

    public void Clear()
    {
        m_RoleName.text = string.Empty;
        m_DialogLabel.text = string.Empty;
    }

    public void OnCollideeClicked()
    {
        DialogClick();
    }

    /// <summary>
    /// The first '_' field picks the action and the rest are its arguments, so "BGM_x" passes x to
    /// PlayBGM; an unknown first field does nothing, and too few fields throw
    /// IndexOutOfRangeException.
    /// </summary>
    public static void ParseCode(string iCode)
    {
        string[] iCommand = iCode.Split( '_');

        if (iCommand[0].Equals("EO"))
        {
            TScenarioRoleControl.EMOTION_TYPE iType = TCoreTools.StringToEnum<TScenarioRoleControl.EMOTION_TYPE>(iCommand[2]);
            TScenarioUI.Instance.ShowEmotion(iCommand[1], iType);
        }
        else if (iCommand[0].Equals("EF"))
        {
            string iRoleID = iCommand[1];
            TScenarioUI.Instance.StopEmotion(iRoleID);
        }
        else if (iCommand[0].Equals("SS"))
        {
            TScenarioUI.Instance.SceneShake(TCoreTools.StringToEnum<TShake.SHAKE_TYPE>(iCommand[1]),
                                            TCoreTools.StringToEnum<TShake.SHAKETIME_TYPE>(iCommand[2]),
                                            TCoreTools.StringToEnum<TShake.SHAKERANGE_TYPE>(iCommand[3]));
        }
        else if (iCommand[0].Equals("RS"))
        {
            TScenarioUI.Instance.RoleShake(iCommand[1],
                                           TCoreTools.StringToEnum<TShake.SHAKE_TYPE>(iCommand[2]),
                                           TCoreTools.StringToEnum<TShake.SHAKETIME_TYPE>(iCommand[3]),
                                           TCoreTools.StringToEnum<TShake.SHAKERANGE_TYPE>(iCommand[4]));
        }
        else if (iCommand[0].Equals("Sound"))
        {
            TAudioManager.Instance.PlaySound(iCommand[1], 1);
            TDebug.Log("scenario play sound " + iCommand[1]);
        }
        else if (iCommand[0].Equals("BGM"))
        {
            TAudioManager.Instance.PlayBGM(iCommand[1]);
        }
        else if (iCommand[0].Equals("BO"))
        {
            // The number is cast straight to FADETYPE: 0 is IMMEDIATELY, 1 FADE_IN, 2 RIGHT_IN and
            // 3 LEFT_IN.
            TBlackCover.FADETYPE iType = (TBlackCover.FADETYPE)Convert.ToInt32(iCommand[1]);
            TScenarioUI.Instance.BlackOn(iType, (float)Convert.ToDouble(iCommand[2]));
        }
        else if (iCommand[0].Equals("BF"))
        {
            TBlackCover.FADETYPE iType;
            // Non-zero values shift by 3 onto the fade-out members: 1 gives FADE_OUT, 2 RIGHT_OUT
            // and 3 LEFT_OUT.
            if (iCommand[1].Equals("0"))
                iType = TBlackCover.FADETYPE.IMMEDIATELY;
            else
                iType = (TBlackCover.FADETYPE)(Convert.ToInt32(iCommand[1]) + 3);
            
            TScenarioUI.Instance.BlackOff(iType, (float)Convert.ToDouble(iCommand[2]));
        }
        else if (iCommand[0].Equals("FS"))
        {
            // Needs a live instance through s_Instance; the size lasts until the next SetDialog
            // resets it to 40.
            s_Instance.m_DialogLabel.fontSize = Convert.ToInt32(iCommand[1]);
        }
        else if (iCommand[0].Equals("RI"))
        {
            TScenarioUI.Instance.RoleFadeIn(iCommand[1], TCoreTools.StringToEnum<TScenarioRoleControl.MOTION_TYPE>(iCommand[2]),
                                                         TCoreTools.StringToEnum<TScenarioRoleControl.SPEED_TYPE>(iCommand[3]), 
                                                         TCoreTools.StringToEnum<TScenarioRoleControl.POSITION_TYPE>(iCommand[4]));
        }
        else if (iCommand[0].Equals("RO"))
        {
            // The fade-out takes no position field and passes POSITION_TYPE.MAX.
            TScenarioUI.Instance.RoleFadeOut(iCommand[1], TCoreTools.StringToEnum<TScenarioRoleControl.MOTION_TYPE>(iCommand[2]),
                                                          TCoreTools.StringToEnum<TScenarioRoleControl.SPEED_TYPE>(iCommand[3]),
                                                          TScenarioRoleControl.POSITION_TYPE.MAX);
        }
        else if (iCommand[0].Equals("FX"))
        {
            TScenarioUI.Instance.PlayFX(iCommand[1], int.Parse(iCommand[2]), int.Parse(iCommand[3]));
        }
    }

    /// <summary>
    /// Runs only the -1 commands, in list order. An empty text never gets here, since UpdateDialog
    /// returns before any step, so its -1 commands do not run.
    /// </summary>
    private void ParseEndCode()
    {
        if (m_CommandList == null)
            return;

        foreach (TCommand iCommand in m_CommandList)
        {
            if (iCommand.m_Index == -1)
                ParseCode(iCommand.m_Command);
        }
    }

    /// <summary>
    /// Leaves m_TextIndex at or past the end, which DialogClick checks before it advances.
    /// </summary>
    protected void FinishSentence()
    {
        enabled = false;
        m_IsFinished = true;
        m_NextHint.SetActive(true);
    }
}
