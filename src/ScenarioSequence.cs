/*
 * Serializable data for one scenario scene: a scene ID, black cover flags, an opening BGM name,
 * the characters, the dialog lines and commands to run at the start. Each TDialog holds one line's
 * speaker ID, text, role motion settings and the TCommand entries that TScenarioDialog runs while
 * that line is typed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TScenarioSequence
{
    public string m_SceneID;
    public bool IsBlackCover;
    public bool IsCancelBlackCover;
    public string m_OpeningBGM;
    public List<TScenarioCharacter> m_Character = new List<TScenarioCharacter>();
    public List<TDialog> m_Dialog = new List<TDialog>();
    public List<TCommand> m_InitialCommand = new List<TCommand>();

    ~TScenarioSequence()
    {
        if (m_Character != null)
        {
            m_Character.Clear();
            m_Character = null;
        }

        if (m_Dialog != null)
        {
            m_Dialog.Clear();
            m_Dialog = null;
        }

        if (m_InitialCommand != null)
        {
            m_InitialCommand.Clear();
            m_InitialCommand = null;
        }
    }
}

[Serializable]
public class TScenarioCharacter
{
    public string                               m_ID;
}

[Serializable]
public class TDialog
{
    public string                               m_ID;
    public string                               m_Content;
    public TScenarioRoleControl.MOTION_TYPE     e_MotionType;
    public TScenarioRoleControl.SPEED_TYPE      e_SpeedType;
    public TScenarioRoleControl.POSITION_TYPE   e_PositionType;
    public List<TCommand>                       m_CommandList = new List<TCommand>();

    ~TDialog()
    {
        if (m_CommandList != null)
        {
            m_CommandList.Clear();
            m_CommandList = null;
        }
    }
}

[Serializable]
public class TCommand
{
    /// <summary>
    /// Text index at which TScenarioDialog runs the command; -1 means the step that starts on the
    /// last character.
    /// </summary>
    public int                                  m_Index;
    /// <summary>
    /// Fields separated by '_', the first naming the action, for example "BGM_x".
    /// </summary>
    public string                               m_Command;
}
