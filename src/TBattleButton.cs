/*
 * Handles clicks on the battle screen's general buttons. It plays the configured sound, if any,
 * then acts on m_Button: retry and victory change module only when no fade is in progress, and
 * option opens the settings mask only after the tutorial is finished. The skill action and skill
 * cancel cases do nothing here.
 */
using UnityEngine;


public class TBattleButton : MonoBehaviour {

    /// <summary>按鈕可執行的方式</summary>
    public enum BUTTON_TYPE {
        /// <summary>重新戰鬥</summary>
        RETRY = 0,

        /// <summary>打開戰鬥設定</summary>
        OPTION = 1,

        /// <summary>戰鬥結算</summary>
        VICTORY = 2,

        /// <summary>技能動作可用</summary>
        SKILL_ACTION = 3,

        /// <summary>技能動作取消</summary>
        SKILL_CANCEL = 4,

        /// <summary>結束</summary>
        MAX = 5,
    }
    public BUTTON_TYPE m_Button;
    public string m_SoundName;

    void OnClick() {

        if (m_SoundName != null && !string.IsNullOrEmpty(m_SoundName)) {
            TAudioManager.Instance.PlaySound(m_SoundName);
        }

        switch (m_Button) {

            case BUTTON_TYPE.RETRY:
                // Clicks during a fade are ignored, so a module change is not started twice.
                if (TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE) {
                    TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.BATTLE, 2);
                }
                break;
            case BUTTON_TYPE.VICTORY:
                if (TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE) {
                    TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.RESULT, 2);
                }
                break;
            case BUTTON_TYPE.OPTION:
                // Returns before opening settings while the tutorial is unfinished.
                if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH) return;
                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.BATTLE_SETTING);
                break;
            // These two cases have no action in this handler.
            case BUTTON_TYPE.SKILL_ACTION:

                break;
            case BUTTON_TYPE.SKILL_CANCEL:

                break;
        }
    }
}
