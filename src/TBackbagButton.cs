/*
 * Handles a click on a backpack-screen button and runs the action picked by e_ButtonType, after
 * playing m_SoundName when it is set. Most actions switch TBackbagUI's status, open or close the
 * sell confirmation mask, or call TBackbagUI's power-up and evolution handlers. While the player's
 * tutorial type is TUTORIAL_2, the power-up check, power-up select and evolution check buttons
 * pass their action to TTutorial2.Next as a callback and return at once. In that case, if
 * TTutorial2.Instance is null, nothing runs apart from the log line. BACK steps the status back
 * one level, and from NORMAL it leaves the backpack.
 */
using System;
using UnityEngine;

public class TBackbagButton : MonoBehaviour
{
    private void OnClick()
    {
        if (this.m_SoundName != null && !string.IsNullOrEmpty(this.m_SoundName))
        {
            TAudioManager.Instance.PlaySound(this.m_SoundName);
        }
        switch (this.e_ButtonType)
        {
            case TBackbagButton.BUTTON_TYPE.BACK:
                // During TUTORIAL_2 at step TUTORIAL_24, input is turned back on and the tutorial
                // advances. The break only leaves this inner switch, so the status handling below
                // still runs after it.
                switch (TPlayer.Instance.PlayerData.m_ToturialType)
                {
                    case TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2:
                        if (TTutorial2.Instance != null && TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_24)
                        {
                            TMaskUI.s_IsCanInput = true;
                            TTutorial2.Instance.Next(null);
                        }
                        break;
                }
                // SELL, POWERUP and EVOLUTION return to NORMAL, while SELECT returns to POWERUP,
                // the status that the POWER_UP_SELECT button moves away from. SORT does not change
                // status here and instead calls SequenceAndFilter.
                if (TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.NORMAL)
                {
                    TMainMenuUI.Instance.DirectToAdvOrVillage();
                }
                else if (TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.SELL)
                {
                    TBackbagUI.Instance.ChangSataus(TBackbagUI.STATUS_TYPE.NORMAL);
                }
                else if (TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.POWERUP)
                {
                    TBackbagUI.Instance.ChangSataus(TBackbagUI.STATUS_TYPE.NORMAL);
                }
                else if (TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.SELECT)
                {
                    TBackbagUI.Instance.ChangSataus(TBackbagUI.STATUS_TYPE.POWERUP);
                }
                else if (TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.EVOLUTION)
                {
                    TBackbagUI.Instance.ChangSataus(TBackbagUI.STATUS_TYPE.NORMAL);
                }
                else if (TBackbagUI.Instance.StatusType == TBackbagUI.STATUS_TYPE.SORT)
                {
                    TSequenceAndFilter.SequenceAndFilter(true);
                }
                break;
            case TBackbagButton.BUTTON_TYPE.SORT:
                TBackbagUI.Instance.ChangSataus(TBackbagUI.STATUS_TYPE.SORT);
                break;
            case TBackbagButton.BUTTON_TYPE.SELL:
                TBackbagUI.Instance.ChangSataus(TBackbagUI.STATUS_TYPE.SELL);
                break;
            case TBackbagButton.BUTTON_TYPE.SELLOUT:
                // With an empty selection the click does nothing beyond the sound, so the sell
                // confirmation can only open with at least one member picked.
                if (TBackbagUI.Instance.SelectMemberList.Count > 0)
                {
                    TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SELL_CHECK, null);
                }
                break;
            case TBackbagButton.BUTTON_TYPE.POWER_UP_CHECK:
                // In TUTORIAL_2 the power-up check runs as the tutorial's Next callback, and the
                // return skips the direct call below so CheckPowerUp is not run twice.
                switch (TPlayer.Instance.PlayerData.m_ToturialType)
                {
                    case TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2:
                    {
                        if (TTutorial2.Instance != null)
                        {
                            TTutorial2.Instance.Next(new Action(TBackbagUI.Instance.CheckPowerUp));
                        }
                        TDebug.Log(TPlayer.Instance.PlayerData.m_ToturialType.ToString());
                        return;
                    }
                }
                TBackbagUI.Instance.CheckPowerUp();
                break;
            case TBackbagButton.BUTTON_TYPE.POWER_UP_SELECT:
                switch (TPlayer.Instance.PlayerData.m_ToturialType)
                {
                    case TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2:
                    {
                        if (TTutorial2.Instance != null)
                        {
                            // ChangeToSelect wraps the status change because Next takes a
                            // parameterless Action, while ChangSataus needs an argument.
                            TTutorial2.Instance.Next(new Action(this.ChangeToSelect));
                        }
                        TDebug.Log(TPlayer.Instance.PlayerData.m_ToturialType.ToString());
                        return;
                    }
                }
                TBackbagUI.Instance.ChangSataus(TBackbagUI.STATUS_TYPE.SELECT);
                break;
            case TBackbagButton.BUTTON_TYPE.EVO_CHECK:
                switch (TPlayer.Instance.PlayerData.m_ToturialType)
                {
                    case TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2:
                    {
                        if (TTutorial2.Instance != null)
                        {
                            // Same pattern as the power-up check: EvoButtonClick runs only through
                            // the tutorial callback here and never directly.
                            TTutorial2.Instance.Next(new Action(TBackbagUI.Instance.EvoButtonClick));
                        }
                        TDebug.Log(TPlayer.Instance.PlayerData.m_ToturialType.ToString());
                        return;
                    }
                }
                TBackbagUI.Instance.EvoButtonClick();
                break;
            case TBackbagButton.BUTTON_TYPE.POWER_UP_TO_EVO:
                TBackbagUI.Instance.ChangSataus(TBackbagUI.STATUS_TYPE.EVOLUTION);
                break;
            // The sell confirmation (UI/SellCheckUI): check sells the picked members, and either button closes it.
            case TBackbagButton.BUTTON_TYPE.SELL_CHECK:
                TBackbagUI.Instance.SellOut();
                goto case TBackbagButton.BUTTON_TYPE.SELL_CANCEL;
            case TBackbagButton.BUTTON_TYPE.SELL_CANCEL:
                TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.SELL_CHECK);
                break;
        }
    }

    /// <summary>
    /// Parameterless wrapper around ChangSataus(SELECT) so it can be passed as an Action to
    /// TTutorial2.Next.
    /// </summary>
    protected void ChangeToSelect()
    {
        TBackbagUI.Instance.ChangSataus(TBackbagUI.STATUS_TYPE.SELECT);
    }

    /// <summary>
    /// Decides which case of OnClick runs. As a public field it is set per button instance.
    /// </summary>
    public TBackbagButton.BUTTON_TYPE e_ButtonType;
    /// <summary>
    /// A null or empty value means no sound is played.
    /// </summary>
    public string m_SoundName;

    /// <summary>
    /// SKIP and MAX have no case in OnClick, so a button of either type only plays its sound.
    /// </summary>
    public enum BUTTON_TYPE
    {
        BACK,
        SORT,
        SELL,
        SELLOUT,
        POWER_UP_CHECK,
        POWER_UP_SELECT,
        EVO_CHECK,
        POWER_UP_TO_EVO,
        SKIP,
        SELL_CHECK,
        SELL_CANCEL,
        MAX
    }
}
