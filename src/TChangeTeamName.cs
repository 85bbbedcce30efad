/*
 * Handles the team-name dialog. It opens the dialog through the mask UI and checks the entered
 * name. When the name is accepted, it stores the name locally, sends it to the server and closes
 * the dialog. The class is a lazily created plain singleton that holds no scene state.
 */
using UnityEngine;

using Fenvelin.Network.T2048;

public class TChangeTeamName {
    protected static TChangeTeamName s_Instance = null;

    // ----- Interface -----
    public static TChangeTeamName Instance {
        get {
            if (s_Instance == null) {
                s_Instance = new TChangeTeamName();
                if (s_Instance == null) {
                    return null;
                }
            }

            return s_Instance;
        }
    }

    // ----- Interface -----
    public void ChangeTeamNameFadeIn() {
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.CHANGE_TEAMNAME_UI);
    }

    /// <summary>
    /// Expects a non-null string. A name that is empty or longer than 8 characters by string.Length
    /// (for example, 9 letters) shows a warning and returns with the dialog still open.
    /// </summary>
    public void ChangeTeamNameOver(string iString) {
        if (iString.Length == 0) {
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("INPUT_TEAM_NAME"),
                                             TLocalizationSystem.Instance.GetText("INPUT_TEAM_NAME_MSG"),
                                             TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                                             TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }
        else if (iString.Length > 8) {
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("INPUT_TEAM_NAME_LONG"),
                                             TLocalizationSystem.Instance.GetText("INPUT_TEAM_NAME_MSG"),
                                             TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                                             TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }

		// The local name is set before the request is sent, without waiting for a reply.
		TPlayer.Instance.PlayerData.m_PlayerName = iString;
        TConnectServer.Instance.SendAction(new TCSend_ChangeTeamName(iString));

        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.CHANGE_TEAMNAME_UI);
    }

    public void ChangeTeamNaemCancel() {
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.CHANGE_TEAMNAME_UI);
    }
}
