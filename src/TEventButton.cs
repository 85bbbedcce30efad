/*
 * Routes a click on an event-menu button to the TEventUI screen or mask that matches its
 * configured type, after playing its optional sound.
 */
using UnityEngine;

public class TEventButton : MonoBehaviour
{
    #region ENUM
    public enum BUTTON_TYPE
    {
        PROMO,      // 促銷 
        ACTIVITY,   // 活動關卡
        ROLE,       // 選角關卡
        LEADERBOARD,// 排行榜
        EXCHANGE,   // 兌換
        BACK,       // 離開
        SORT,       // 排序
        MAX,        // MAX
    }
    #endregion ENUM

    #region FIELD
    /// <summary>
    /// Set per button; it alone decides which branch OnClick runs.
    /// </summary>
    public BUTTON_TYPE e_ButtonType;
    public string m_SoundName;
    #endregion FIELD

    #region FUNCTION
    void OnClick()
    {
        // Without the event UI the click is dropped before any sound plays.
        if (TEventUI.Instance == null)
            return;

        if (m_SoundName != null && !string.IsNullOrEmpty(m_SoundName))
        {
            TAudioManager.Instance.PlaySound(m_SoundName);
        }

        if (e_ButtonType == BUTTON_TYPE.BACK)
        {
            TEventUI.Instance.Back();
        }
        else if (e_ButtonType == BUTTON_TYPE.ACTIVITY)
        {
            // Activity, role and exchange actions go ahead only when
            // TPlayer.Instance.checkAndDirtToBackge returns true; back, leaderboard and sort skip
            // that check, and PROMO and MAX do nothing beyond the sound.
            if (!TPlayer.Instance.checkAndDirtToBackge())
                return;
			TEventUI.Instance.ToActivityClassify();
        }
        else if (e_ButtonType == BUTTON_TYPE.ROLE)
        {
            if (!TPlayer.Instance.checkAndDirtToBackge())
                return;
            TEventUI.Instance.ToRoleStoryStage();
        }
        else if (e_ButtonType == BUTTON_TYPE.LEADERBOARD)
        {
            TEventUI.Instance.ToPoint();
        }
        else if (e_ButtonType == BUTTON_TYPE.EXCHANGE)
        {
            if (!TPlayer.Instance.checkAndDirtToBackge())
                return;
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.REDEEM_CODE);
        }
        else if (e_ButtonType == BUTTON_TYPE.SORT)
        {
            TEventUI.Instance.ToSort();
        }
    }
    #endregion FUNCTION
}
