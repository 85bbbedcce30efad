/*
 * Routes a click on a compete-screen button to the matching action on the TCompeteUI singleton,
 * chosen by the button's inspector-set type. The click does nothing at all while no TCompeteUI
 * instance exists. Otherwise it plays the configured sound, if any. For the four compete-mode
 * buttons it also asks TPlayer.Instance.checkAndDirtToBackge first, and drops the click when that
 * returns false.
 */
using UnityEngine;

public class TCompeteButton : MonoBehaviour
{
    public enum BUTTON_TYPE
    {
        BACK,
        SORT,
        COMPETE_HOLD,
        COMPETE_WISDOM,
        COMPETE_STORM,
        COMPETE_SURMOUNT,
        MEDAL_EXCHANGE,
        RANK,
        ADD_BUFF,
        RAIDERS,
        CURRENT_RANK,
        START_GAME,
        MAX,
    }

    /// <summary>
    /// Set per button in the inspector. SORT and MAX lead to no action, so for them only the sound
    /// plays.
    /// </summary>
    public BUTTON_TYPE e_ButtonType;

    /// <summary>
    /// A null or empty name skips playback.
    /// </summary>
    public string m_SoundName;

    void OnClick()
    {
        // Returning before the sound means nothing happens, not even audio, when the compete
        // screen is absent.
        if (TCompeteUI.Instance == null)
        {
            return;
        }

        if (m_SoundName != null && !string.IsNullOrEmpty(m_SoundName))
        {
            TAudioManager.Instance.PlaySound(m_SoundName);
        }

        if (e_ButtonType == BUTTON_TYPE.BACK)
        {
            TCompeteUI.Instance.Back();
        }
        else if (e_ButtonType == BUTTON_TYPE.SORT)
        {
        }
        else if (e_ButtonType == BUTTON_TYPE.COMPETE_HOLD)
        {
            // The mode is selected only when this check returns true. A false result leaves the
            // screen unchanged.
            if(!TPlayer.Instance.checkAndDirtToBackge())
                return;
            TCompeteUI.Instance.SelectCompeteType(TGlobalEnum.COMPETE_MODE_TYPE.HOLD);
        }
        else if (e_ButtonType == BUTTON_TYPE.COMPETE_WISDOM)
        {
            if(!TPlayer.Instance.checkAndDirtToBackge())
                return;
            TCompeteUI.Instance.SelectCompeteType(TGlobalEnum.COMPETE_MODE_TYPE.WISDOM);
        }
        else if (e_ButtonType == BUTTON_TYPE.COMPETE_STORM)
        {
            if(!TPlayer.Instance.checkAndDirtToBackge())
                return;
            TCompeteUI.Instance.SelectCompeteType(TGlobalEnum.COMPETE_MODE_TYPE.STORM);
        }
        else if (e_ButtonType == BUTTON_TYPE.COMPETE_SURMOUNT)
        {
            if (!TPlayer.Instance.checkAndDirtToBackge())
                return;
            TCompeteUI.Instance.SelectCompeteType(TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT);
        }
        else if (e_ButtonType == BUTTON_TYPE.MEDAL_EXCHANGE)
        {
            TCompeteUI.Instance.SelectMedalExchange();
        }
        else if (e_ButtonType == BUTTON_TYPE.RANK)
        {
            TCompeteUI.Instance.SelectRank();
        }
        else if (e_ButtonType == BUTTON_TYPE.ADD_BUFF)
        {
            TCompeteUI.Instance.SelectAddBuff();
        }
        else if (e_ButtonType == BUTTON_TYPE.RAIDERS)
        {
			TCompeteUI.Instance.SelectRaiders();
        }
        else if (e_ButtonType == BUTTON_TYPE.CURRENT_RANK)
        {
            TCompeteUI.Instance.SelectCurrentRank();
        }
        else if (e_ButtonType == BUTTON_TYPE.START_GAME)
        {
            // START_GAME opens friend selection rather than starting a game directly.
            TCompeteUI.Instance.SelectFriend();
        }
    }

}
