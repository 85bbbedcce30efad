// Plays one scenario prefab: builds its characters, then shows its lines one by one through the dialog box (the speaker enters and takes focus first), runs the commands TScenarioDialog passes on through TScenarioUI, and leaves the scenario module when the last line is done.
using System.Collections.Generic;
using UnityEngine;

public class TScenarioManager : MonoBehaviour
{
    public TScenarioSequence m_Sequence = new TScenarioSequence();
    public GameObject m_RolePrefab;
    public Transform m_RoleRoot;
    public TScenarioDialog m_Dialog;
    public TBlackCover m_BlackCover;
    public TShake m_SceneShake;

    protected Dictionary<string, TScenarioRoleControl> m_Roles = new Dictionary<string, TScenarioRoleControl>();
    protected int m_DialogIndex = -1;
    protected bool m_IsPreparing = false;
    protected bool m_IsEnd = false;

    /// <summary>
    /// Adds the scenario's own text table, builds every character and covers the scene if the
    /// sequence asks for it. Update tells the title screen once every character has loaded.
    /// </summary>
    public void Prepare()
    {
        if (!string.IsNullOrEmpty(TScenarioUI.s_ScenarioID) && GetComponent<TLocalizationData>() != null)
        {
            // TScenarioUI removes the table under the scenario ID when it is destroyed.
            gameObject.name = TScenarioUI.s_ScenarioID;
            TLocalizationSystem.Instance.AddData(gameObject);
        }

        Transform _Root = m_RoleRoot != null ? m_RoleRoot : transform;
        for (int i = 0; i < m_Sequence.m_Character.Count; ++i)
        {
            string _ID = m_Sequence.m_Character[i].m_ID;
            if (string.IsNullOrEmpty(_ID) || m_Roles.ContainsKey(_ID))
                continue;

            GameObject _Obj = Instantiate(m_RolePrefab) as GameObject;
            TCoreTools.AddChild(_Root, _Obj.transform);
            _Obj.SetActive(true);
            TScenarioRoleControl _Role = _Obj.GetComponent<TScenarioRoleControl>();
            _Role.BuildRole(_ID);
            m_Roles.Add(_ID, _Role);
        }

        if (m_Sequence.IsBlackCover)
        {
            m_BlackCover.FadeIn(TBlackCover.FADETYPE.IMMEDIATELY, 0.0f);
        }

        m_DialogIndex = -1;
        m_IsEnd = false;
        m_IsPreparing = true;
    }

    private void Update()
    {
        if (!m_IsPreparing)
            return;

        foreach (TScenarioRoleControl _Role in m_Roles.Values)
        {
            if (!_Role.IsReady)
                return;
        }

        m_IsPreparing = false;
        if (TScenarioUI.Instance != null)
        {
            TScenarioUI.Instance.FadeOut();
        }
    }

    /// <summary>
    /// Starts the scenario once; a later call while it runs does nothing.
    /// </summary>
    public void Play()
    {
        if (m_DialogIndex >= 0 || m_IsEnd)
            return;

        if (!string.IsNullOrEmpty(m_Sequence.m_OpeningBGM))
        {
            TAudioManager.Instance.PlayBGM(m_Sequence.m_OpeningBGM);
        }

        for (int i = 0; i < m_Sequence.m_InitialCommand.Count; ++i)
        {
            TScenarioDialog.ParseCode(m_Sequence.m_InitialCommand[i].m_Command);
        }

        if (m_Sequence.IsCancelBlackCover)
        {
            m_BlackCover.FadeOut(TBlackCover.FADETYPE.FADE_OUT, 1.0f);
        }

        NextDialog();
    }

    public void NextDialog()
    {
        if (m_IsEnd)
            return;

        ++m_DialogIndex;
        if (m_DialogIndex >= m_Sequence.m_Dialog.Count)
        {
            End();
            return;
        }

        TDialog _Dialog = m_Sequence.m_Dialog[m_DialogIndex];
        TScenarioRoleControl _Speaker = GetRole(_Dialog.m_ID);

        foreach (TScenarioRoleControl _Role in m_Roles.Values)
        {
            if (_Role != _Speaker)
                _Role.OffFocus();
        }

        if (_Speaker == null)
        {
            ShowDialog();
            return;
        }

        // An already present speaker runs the callback at once; a new one enters first.
        _Speaker.FadeIn(_Dialog.e_MotionType, _Dialog.e_SpeedType, _Dialog.e_PositionType, new Color(1.0f, 1.0f, 1.0f, 0.0f), Color.white, ShowDialog);
        _Speaker.OnFocus();
    }

    protected void ShowDialog()
    {
        if (m_IsEnd || m_DialogIndex < 0 || m_DialogIndex >= m_Sequence.m_Dialog.Count)
            return;

        TDialog _Dialog = m_Sequence.m_Dialog[m_DialogIndex];
        TScenarioRoleControl _Speaker = GetRole(_Dialog.m_ID);
        string _Name = _Speaker != null ? _Speaker.RoleName : string.Empty;

        // Lines are keys of the scenario's text table; a line with no entry is shown as written.
        string _Text = TLocalizationSystem.Instance.GetText(_Dialog.m_Content);
        if (string.IsNullOrEmpty(_Text))
            _Text = _Dialog.m_Content;

        m_Dialog.SetDialog(_Name, _Text, _Dialog.m_CommandList);
    }

    /// <summary>
    /// The dialog's skip button: the scenario ends as its last line does.
    /// </summary>
    public void Skip()
    {
        End();
    }

    /// <summary>
    /// A scenario before a battle goes on to the battle, one watched from the list goes back to
    /// the menu; the one after a battle goes to role creation during that tutorial, else to the
    /// menu with the battle's achievement check.
    /// </summary>
    protected void End()
    {
        m_IsEnd = true;
        if (TFadeSystem.Instance.FadeType != TFadeSystem.FADE_TYPE.NONE)
            return;

        TModuleBase _Module = TModuleSystem.Instance.CurrentModule();
        if (_Module != null && _Module.ModuleID == (int)TGlobalEnum.MODULE_TYPE.SCENARIO_POST)
        {
            if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.CREATE_ROLE)
                TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.CREATE_ROLE, 2.0f);
            else
                TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.MAINMENU, 2.0f, TPlayer.Instance.AchievementManager.CheckBattleResult);
        }
        else if (TScenarioListGroup.s_IsWatch)
        {
            TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.MAINMENU, 2.0f);
        }
        else
        {
            TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.BATTLE, 2.0f);
        }
    }

    protected TScenarioRoleControl GetRole(string iID)
    {
        TScenarioRoleControl _Role = null;
        if (!string.IsNullOrEmpty(iID))
            m_Roles.TryGetValue(iID, out _Role);
        return _Role;
    }

    public void ShowEmotion(string iID, TScenarioRoleControl.EMOTION_TYPE iEmotion)
    {
        TScenarioRoleControl _Role = GetRole(iID);
        if (_Role != null)
            _Role.EmotionOn(iEmotion);
    }

    public void StopEmotion(string iID)
    {
        TScenarioRoleControl _Role = GetRole(iID);
        if (_Role != null)
            _Role.EmotionOff();
    }

    public void SceneShake(TShake.SHAKE_TYPE iShakeType, TShake.SHAKETIME_TYPE iTimeType, TShake.SHAKERANGE_TYPE iRangeType)
    {
        if (m_SceneShake != null)
            m_SceneShake.Shake(iShakeType, iTimeType, iRangeType);
    }

    public void RoleShake(string iID, TShake.SHAKE_TYPE iShakeType, TShake.SHAKETIME_TYPE iTimeType, TShake.SHAKERANGE_TYPE iRangeType)
    {
        TScenarioRoleControl _Role = GetRole(iID);
        if (_Role != null)
            _Role.Shake(iShakeType, iTimeType, iRangeType);
    }

    public void RoleFadeIn(string iID, TScenarioRoleControl.MOTION_TYPE iMotion, TScenarioRoleControl.SPEED_TYPE iSpeed, TScenarioRoleControl.POSITION_TYPE iPosition)
    {
        TScenarioRoleControl _Role = GetRole(iID);
        if (_Role != null)
            _Role.FadeIn(iMotion, iSpeed, iPosition, new Color(1.0f, 1.0f, 1.0f, 0.0f), Color.white, null);
    }

    public void RoleFadeOut(string iID, TScenarioRoleControl.MOTION_TYPE iMotion, TScenarioRoleControl.SPEED_TYPE iSpeed, TScenarioRoleControl.POSITION_TYPE iPosition)
    {
        TScenarioRoleControl _Role = GetRole(iID);
        if (_Role != null)
            _Role.FadeOut(iMotion, iSpeed, iPosition, null);
    }

    public void BlackOn(TBlackCover.FADETYPE iType, float iTime)
    {
        m_BlackCover.FadeIn(iType, iTime);
    }

    public void BlackOff(TBlackCover.FADETYPE iType, float iTime)
    {
        m_BlackCover.FadeOut(iType, iTime);
    }

    /// <summary>
    /// An effect named by a character plays at that character; any other ID plays at the screen
    /// centre under that ID.
    /// </summary>
    public void PlayFX(string iID, int iIndex, int iMode)
    {
        TScenarioRoleControl _Role = GetRole(iID);
        if (_Role != null)
            _Role.PlayFX(iIndex, iMode);
        else
            TScenarioEffect.Instance.PlayFX(iIndex, new Vector2(0.5f, 0.5f), iID, iMode);
    }
}
