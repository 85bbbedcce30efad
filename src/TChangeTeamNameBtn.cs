/*
 * Button on the team-name dialog: a click plays its optional sound, then submits the label's text
 * to TChangeTeamName or cancels the dialog.
 */
using UnityEngine;

public class TChangeTeamNameBtn : MonoBehaviour {
    // ----- Define -----
    public enum BUTTON_TYPE {
        CONFIRM_BUTTON = 0,
        BACK_BUTTON,

        MAX,
    }

    // ----- Variables -----
    public BUTTON_TYPE  e_BtnType;
    public UILabel      m_Label;
    public string       m_SoundName;

    // ----- Interface -----
    void OnClick() {
        // MAX acts as a disabled button: no sound and no action.
        if (e_BtnType == BUTTON_TYPE.MAX) { return; }
        if (!string.IsNullOrEmpty(m_SoundName)) { TAudioManager.Instance.PlaySound(m_SoundName); }

        switch (e_BtnType) {
            case BUTTON_TYPE.CONFIRM_BUTTON:
                TChangeTeamName.Instance.ChangeTeamNameOver(m_Label.text);
                break;

            case BUTTON_TYPE.BACK_BUTTON:
                TChangeTeamName.Instance.ChangeTeamNaemCancel();
                break;

            default:
                break;
        }
    }
}
