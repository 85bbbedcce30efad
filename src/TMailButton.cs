/*
 * Handles the mail screen's buttons by their type. BACK leaves the mail screen unless s_IsCanInput
 * is false. CHECK claims the mail row stored in TMailRoot.s_MailItem, and CANCEL closes the
 * mail-check mask. Every click plays the configured sound, but nothing else happens while
 * TMailRoot.Instance is null.
 */
using UnityEngine;

public class TMailButton : MonoBehaviour
{
    public enum BUTTON_TYPE
    {
        BACK = 0 ,
        CHECK ,
        CANCEL ,
        MAX
    }
    #region static public member property
    public static bool s_IsCanInput = true;
    #endregion

    #region private member property
    public BUTTON_TYPE e_ButtonTYpe;
    public string m_SoundName;
    /// <summary>
    /// Set on the first CHECK press and never cleared here, so that button ignores every later
    /// click. This holds even when the claim stops because a reward cannot be used.
    /// </summary>
    protected bool m_IsCheke = false;
    #endregion

    #region private mono method
    private void OnClick()
    {
        // The sound plays before the guards, so it is heard even for ignored clicks.
        if(m_SoundName != null && !string.IsNullOrEmpty(m_SoundName))
        {
            TAudioManager.Instance.PlaySound(m_SoundName);
        }

        if(TMailRoot.Instance == null)
        {
            return;
        }

        if(m_IsCheke == true)
        {
            return;
        }
        switch(e_ButtonTYpe)
        {
            case BUTTON_TYPE.BACK:
                if(s_IsCanInput == false)
                {
                    return;
                }
                TMainMenuUI.Instance.DirectToAdvOrVillage();
                break;
            case BUTTON_TYPE.CHECK:
                m_IsCheke = true;
                TMailItem lCurrentMailItmeScript = TMailRoot.s_MailItem.GetComponent<TMailItem>();
                // Each reward in the selected row must pass IsRewardCanUse before CheckMail runs;
                // the first failure ends the click.
                for(int i = 0 ; i < lCurrentMailItmeScript.m_RewardAry.Length ; i++)
                {
                    if (TPlayer.Instance.IsRewardCanUse(lCurrentMailItmeScript.m_RewardAry[i].e_Type, true) == false)
                    {
                        return;
                    }
                }

                TMailRoot.Instance.CheckMail();
                // During the gacha tutorial, claiming at step 6 advances the tutorial and
                // re-enables mask input.
                if(TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA && TTutorial4.Instance.e_Step == TTutorial4.STEP_TYPE.TUTORIAL_6)
                {
                    TMaskUI.s_IsCanInput = true;
                    TTutorial4.Instance.Next();
                }
                break;
            case BUTTON_TYPE.CANCEL:
                TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.MAIL_CHECK);
                break;
            default:
                break;
        }
    }
    #endregion
}
