/*
 * Handles taps on the gacha page's buttons. Tab buttons switch TGachaUI between friend and
 * high-rare gacha. Draw buttons check the balance in m_GachaCount and open either a confirmation
 * or a buy-gems warning through TMaskUI, and the back button leaves the page. The static
 * s_IsCanInput lock is cleared when a draw confirmation opens, and TGachaEffect.OnFinishClick sets
 * it back to true once the result screen closes. Gacha and FirstGacha deduct the cost locally,
 * empty the result list, show the sync mask and send the draw request.
 */
using UnityEngine;
using Fenvelin.Network.T2048;

/// <summary>
/// 轉蛋按鈕的腳本 (按了之後會轉蛋)
/// </summary>
public class TGachaButton : MonoBehaviour 
{
    public enum BUTTON_TYPE
    {
        FRIEND_GACHA,
        HIGHRARE_GACHA,
        SPECIAL_GACHA,
        SINGLE_GACHA,
        MULTI_GACHA,
        BACK,
        MAX,
    }

    /// <summary>
    /// Static, so one lock covers every TGachaButton instance; while it is false, OnClick ignores
    /// all button types once the tutorial is finished.
    /// </summary>
    public static bool s_IsCanInput = true;

    public BUTTON_TYPE e_ButtonType;

    public TGachaPage m_GachaPage;

    public string m_SoundName;

    [HideInInspector]
    public int m_GachaCount;

    public void OnClick()
    {
        // Until the tutorial is finished no button acts normally: only tutorial step TUTORIAL_13
        // reacts, re-enabling mask input and handing FirstGacha to the tutorial's Next, and every
        // case returns here.
        if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
        {
            // special tutorial
            if (TTutorial4.Instance != null)
            {
                if (TTutorial4.Instance.e_Step == TTutorial4.STEP_TYPE.TUTORIAL_13)
                {
                    // allow to touch again
                    TMaskUI.s_IsCanInput = true;
                    TTutorial4.Instance.Next(FirstGacha);
                }
            }
            return;
        }

        if (s_IsCanInput == false)
            return;

        // A null or empty sound name plays nothing.
        if (m_SoundName != null && m_SoundName.Length > 0)
        {
            TAudioManager.Instance.PlaySound(m_SoundName, 1);
        }

        if (e_ButtonType == BUTTON_TYPE.FRIEND_GACHA)
        {
            TGachaUI.Instance.EnableFriendCacha();
            TGachaUI.Instance.DisableHighRareCacha();
        }
        else if (e_ButtonType == BUTTON_TYPE.HIGHRARE_GACHA)
        {
            TGachaUI.Instance.EnableHighRareCacha();
            TGachaUI.Instance.DisableFriendCacha();
        }
        else if (e_ButtonType == BUTTON_TYPE.SPECIAL_GACHA)
        {
        }
        else if (e_ButtonType == BUTTON_TYPE.SINGLE_GACHA)
        {
            // The gacha module check runs before any balance check, so a failed check opens no
            // dialog at all.
            if (false == TPlayer.Instance.IsMainMenuModuleCheck(TVillageFunction.FUNCTION_TYPE.GACHA))
                return;

            // A single draw only needs a positive balance; with 0 or less the buy-gem warning
            // opens instead, and input stays unlocked because s_IsCanInput is cleared only on the
            // confirm path.
            if (m_GachaCount > 0)
            {
                s_IsCanInput = false;

                TGachaUI.Instance.m_GachaCount = m_GachaCount;

                string strText = string.Empty;

                // The prompt depends on the gacha type TGachaUI currently shows; for any other
                // type it stays empty and the dialog opens with no message.
                if (TGachaUI.Instance.e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.FRIEND_GACHA)
                {
                    strText = "確定使用友情點數200點進行友情轉蛋？";
                }
                else if (TGachaUI.Instance.e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.HIGH_RARE_GACHA)
                {
                    strText = "確定使用曜石10顆進行高級轉蛋？";
                }

                TMaskUI.Instance.EnableWarningUI("轉蛋確認", strText, TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.GACHA_CHECK,
                    TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE);
            }
            else
            {
                TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("NEED_DIAMOND"), TLocalizationSystem.Instance.GetText("NEED_DIAMOND_MSG"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.BUY_GEM,
                    TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"), TWarningUIButton.BUTTON_TYPE.CANCEL);
            }
        }
        else if (e_ButtonType == BUTTON_TYPE.MULTI_GACHA)
        {
            if (false == TPlayer.Instance.IsMainMenuModuleCheck(TVillageFunction.FUNCTION_TYPE.GACHA))
                return;

            // Unlike the single draw's check for any positive amount, a multi draw needs at least
            // GEM_GACHA_POINT.
            if (m_GachaCount >= TFenvelinCloudData.GEM_GACHA_POINT)
            {
                s_IsCanInput = false;

                TGachaUI.Instance.m_GachaCount = m_GachaCount;

                string strText = string.Empty;

                if (TGachaUI.Instance.e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.FRIEND_GACHA)
                {
                    strText = "確定使用友情點數2000點進行友情轉蛋？";
                }
                else if (TGachaUI.Instance.e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.HIGH_RARE_GACHA)
                {
                    strText = "確定使用曜石100顆進行高級轉蛋？";
                }

                TMaskUI.Instance.EnableWarningUI("轉蛋確認", strText, TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.GACHA_CHECK,
                    TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE);
            }
            else
            {
                TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("NEED_DIAMOND"), TLocalizationSystem.Instance.GetText("NEED_DIAMOND_MSG"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.BUY_GEM,
                    TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"), TWarningUIButton.BUTTON_TYPE.CANCEL);
            }
        }
        else if (e_ButtonType == BUTTON_TYPE.BACK)
        {
            TMainMenuUI.Instance.DirectToAdvOrVillage();
        }
    }

    /// <summary>
    /// Deducts the cost before the server answers, as the TFormula unit cost times iCount; e.g.
    /// iCount 10 removes ten times FriendGachaPoint() from friend points. Types other than friend
    /// and high-rare deduct nothing.
    /// </summary>
    protected void Gacha(TGlobalEnum.GACHA_TYPE iType,int iCount)
    {
        TMainMenuUI.Instance.EnableMask(null);

        // send network to get random role
        if (iType == TGlobalEnum.GACHA_TYPE.FRIEND_GACHA)
        {
            TPlayer.Instance.PlayerData.m_FriendPoint -= TFormula.FriendGachaPoint()*iCount;
        }
        else if (iType == TGlobalEnum.GACHA_TYPE.HIGH_RARE_GACHA)
        {
            TPlayer.Instance.PlayerData.m_Gems -= TFormula.GemGachaPoint()*iCount;
        }
        // Page values are refreshed after the deduction so they show the new balance, and the
        // result list is emptied so no entries from an earlier draw remain when the page is
        // redrawn.
        TGachaUI.Instance.ChangePageValue();

        // clean list
        TPlayer.Instance.PlayerData.m_GachaList.Clear();

        // reflash page
        m_GachaPage.DoChange();

        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI, null);

        // The receive flag is reset before SendAction; resetting it afterwards would leave a
        // moment where the request is out but the flag still holds the previous draw's value.
        TSSend_Gacha.s_IsRecevieData = false;

       

        TCSend_Gacha tCSend_Gacha = new TCSend_Gacha(iType, iCount);
        TConnectServer.Instance.SendAction(tCSend_Gacha);
    }

    /// <summary>
    /// Tutorial's first draw, run only at step TUTORIAL_14: it deducts a fixed 10 gems and follows
    /// the same clear, redraw, mask and send steps as Gacha, but refreshes the page values only
    /// after the send.
    /// </summary>
    public void FirstGacha()
    {
        if (TTutorial4.Instance != null)
        {
            if (TTutorial4.Instance.e_Step == TTutorial4.STEP_TYPE.TUTORIAL_14)
            {
                TPlayer.Instance.PlayerData.m_Gems -= 10;

                // clean list
                TPlayer.Instance.PlayerData.m_GachaList.Clear();

                // reflash page
                m_GachaPage.DoChange();

               
                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI, null);


                TSSend_FirstGacha.s_IsRecevieData = false;

                TCSend_FirstGacha tCSend_FirstGacha = new TCSend_FirstGacha(true );
                TConnectServer.Instance.SendAction(tCSend_FirstGacha);


                TGachaUI.Instance.ChangePageValue();
            }
        }
    }

}
