/*
 * Routes a team-screen button click to the TTeamUI action chosen by e_ButtonTYpe, after playing
 * the button's sound if one is set. Clicks do nothing when no TTeamUI instance exists.
 */
using UnityEngine;

public class TTeamButton : MonoBehaviour
{
    public enum BUTTON_TYPE
    {
        BACK,
        RESET,
        LEFT,
        RIGHT,
        CHECK,
        CANCEL,
        SELECT,
        SORT,

        MAX
    }

    public BUTTON_TYPE e_ButtonTYpe;
    public string m_SoundName;
    
    private void OnClick()
    {
        if (TTeamUI.Instance == null)
        {
            return;
        }

        if(m_SoundName != null && !string.IsNullOrEmpty(m_SoundName))
        {
            TAudioManager.Instance.PlaySound(m_SoundName);
        }

        switch (e_ButtonTYpe)
        {
            case BUTTON_TYPE.BACK:
                // In sort status, Back calls TSequenceAndFilter.SequenceAndFilter(true) instead of
                // TTeamUI.Back.
                if (TTeamUI.Instance.e_StatusType == TTeamUI.STATUS_TYPE.SORT)
                {
                    TSequenceAndFilter.SequenceAndFilter(true);
                }
                else
                {
					 TTeamUI.Instance.Back();
                }
                break;

            case BUTTON_TYPE.RESET:
                TTeamUI.Instance.Reset();
                break;

            case BUTTON_TYPE.LEFT:
                TTeamUI.Instance.ToPre();
                break;

            case BUTTON_TYPE.RIGHT:
                TTeamUI.Instance.ToNext();

                break;

            case BUTTON_TYPE.CHECK:
                {
                    // During tutorial 2, the confirm goes through TTutorial2.Next with
                    // CheckSelectMember as its callback. If no tutorial instance exists, the click
                    // does nothing.
                    if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2)
                    {
                        if (TTutorial2.Instance != null)
                        {
                            TTutorial2.Instance.Next(TTeamUI.Instance.CheckSelectMember);
                        }
                    }
                    else
                    {
                        TTeamUI.Instance.CheckSelectMember();
                    }
                    break;
                }
                
            case BUTTON_TYPE.CANCEL:
                // Cancel has no action here.
                break;

            case BUTTON_TYPE.SELECT:
                TTeamUI.Instance.ToSelect();
                break;

            case BUTTON_TYPE.SORT:
                // Sort is entered only from a non-sort status, so repeated clicks don't call
                // ToSort again.
                if (TTeamUI.Instance.e_StatusType != TTeamUI.STATUS_TYPE.SORT)
                {
                    TTeamUI.Instance.ToSort();
                    
                }
                break;

            default:
                break;
        }
    }
}
