/*
 * Forwards a click on the offer-role selection screen to the TOfferRoleSelectUI singleton. It
 * first plays an optional sound, then calls ToBack or ToSort according to the button type set in
 * the inspector.
 */
using UnityEngine;

public class TOfferRoleSelectButton : MonoBehaviour
{
    #region Enum Defind
    public enum BUTTON_TYPE
    {
        BACK = 0,
        SORT,
        MAX
    }
    #endregion

    #region Public Function
    public void OnClick()
    {
        // The sound is skipped when m_SoundName is null or empty. MAX plays the sound but triggers
        // no action.
        if (m_SoundName != null && string.IsNullOrEmpty(m_SoundName) == false)
        {
            TAudioManager.Instance.PlaySound(m_SoundName, 1);
        }

        if (e_ButtonType == BUTTON_TYPE.BACK)
        {
            TOfferRoleSelectUI.Instance.ToBack();
        }
        else if (e_ButtonType == BUTTON_TYPE.SORT)
        {
            TOfferRoleSelectUI.Instance.ToSort();
        }
    }
    #endregion

    #region Normalization Function
    #endregion

    #region Public Variable

    public BUTTON_TYPE e_ButtonType = BUTTON_TYPE.BACK;
    public string m_SoundName;
    #endregion
}
