/*
 * Shows a one-reward mail result popup. FadeIn blocks mail-button input, picks the title from the
 * mail type, sets the icon, count and caption from the reward list, then fades the panel alpha
 * from 0 to 1. FadeOut stops any running tween on the panel and fades it to 0. FadeOutFinish then
 * restores mail-button input, hides the popup, removes the TEAMNAME_UI mask and runs the fade-out
 * callback once. The static TMailButton.s_IsCanInput flag stays false from FadeIn until
 * FadeOutFinish.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TMailCheckOverUI : MonoBehaviour
{
    public UISprite m_Pic;
    public UILabel m_Title;
    public UILabel m_Content;
    public UILabel m_Number;
    public UIPanel m_Panel;
    public UISprite m_Board;
    public UISprite m_IntervalPic;

    /// <summary>
    /// Handlers run from FadeOutFinish and are cleared there, so each subscription fires at most
    /// once.
    /// </summary>
    protected event Action m_FadeOutCallBack;

    protected string m_TitleKey;
    protected string m_ContentKey;

    public void FadeIn(TPlayerData.TMailInfo iMailInfo)
    {
        // Fade-in passes no completion callback, so only FadeOutFinish turns this back on.
        TMailButton.s_IsCanInput = false;
        
        // Both images are re-shown on every open because type 0 hides them; without this, a plain
        // message would leave later reward mails with no picture.
        m_Pic.cachedGameObject.SetActive(true);
        m_IntervalPic.cachedGameObject.SetActive(true);

        //檢查需要顯示的圖片
        switch (iMailInfo.m_MailType)
        {
            // Type 0 is a plain message, with the raw title and no picture.
            case 0:
                m_Title.text = iMailInfo.m_MailTitle;
                m_Pic.cachedGameObject.SetActive(false);
                m_IntervalPic.cachedGameObject.SetActive(false);
                break;
            case 1:
                m_Title.text = "[系統獎勵] " + iMailInfo.m_MailTitle;
                break;
            case 2:
                // The tutorial reward shows its mail title as it is; other IDs are used as
                // localization keys.
                if (iMailInfo.m_ID.Equals("TutorialReward"))
                {
                    m_Title.text = iMailInfo.m_MailTitle;
                }
                else
                {
                    m_Title.text = "[成就獎勵] " + TLocalizationSystem.Instance.GetText(iMailInfo.m_ID);
                }
                break;
            case 3:
                m_Title.text = iMailInfo.m_MailTitle;
                break;
            // An unknown type keeps whatever title was shown before.
            default:
                break;
        }

        // Every pass writes to the same label and sprite, so the last reward wins. For example,
        // coins followed by a card ends with the card sprite and the card's count.
        for (int i = 0; i < iMailInfo.m_RewardList.Count; i++)
        {
            if (m_Number != null)
            {
                m_Number.text = "X " + iMailInfo.m_RewardList[i].m_RewardP2;
            }

            // Currency rewards: P1 2 and P1 1 pick the sprite and caption; any other P1 leaves the
            // previous ones.
            if (iMailInfo.m_RewardList[i].m_RewardType == 1)
            {
                if (iMailInfo.m_RewardList[i].m_RewardP1 == 2)
                {
                    m_Pic.spriteName = "Common_Coin";
                    m_Content.text = "獲得遊戲幣";
                }
                else if (iMailInfo.m_RewardList[i].m_RewardP1 == 1)
                {
                    m_Pic.spriteName = "Common_Diamand";
                    m_Content.text = "獲得曜石";
                }
            }
            else if (iMailInfo.m_RewardList[i].m_RewardType == 2)
            {
                // The caption is set for every card reward, while the sprite changes only for P1 1
                // or 2.
                if (iMailInfo.m_RewardList[i].m_RewardP1 == 1)
                {
                    m_Pic.spriteName = "Common_GoldCard";
                }
                else if (iMailInfo.m_RewardList[i].m_RewardP1 == 2)
                {
                    m_Pic.spriteName = "Common_NormalCard";
                }
                m_Content.text = "獲得角色卡";
            }
            else if (iMailInfo.m_RewardList[i].m_RewardType == 3)
            {
                //hide pic
                m_Pic.gameObject.SetActive(false);
                // Text Depending on ID
                if (iMailInfo.m_RewardList[i].m_RewardP1 == 1)
                {
                    m_Content.text = TLocalizationSystem.Instance.GetText("BACKBAG_EXPAND");
                    m_Content.text = "擴充夥伴";
                }
                else if (iMailInfo.m_RewardList[i].m_RewardP1 == 2)
                {
                    m_Content.text = TLocalizationSystem.Instance.GetText("FRIEND_LIMIT");
                    m_Content.text = "擴充好友";
                }
                else if (iMailInfo.m_RewardList[i].m_RewardP1 == 3) {
                    // Energy is the only type-3 reward that re-shows the picture hidden above.
                    m_Pic.gameObject.SetActive(true);
                    m_Pic.spriteName = "Common_Energy";
                    m_Content.text = "體力恢復";
                }
            }
        }

        //show mailcheckover
        gameObject.SetActive(true);
        // Alpha is reset so the fade always starts fully transparent, even after an interrupted
        // fade-out.
        m_Panel.alpha = 0;

        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);
    }

    protected void FadeInFinish()
    { 
    
    }

    public void FadeOut()
    {
        // Stops an unfinished fade-in so two tweens don't drive alpha at once.
        HOTween.Kill(m_Panel);

        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish, null, false, false);
    }

    protected void FadeOutFinish()
    {
        TMailButton.s_IsCanInput = true;

        gameObject.SetActive(false);

        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.TEAMNAME_UI);

        //執行callback
        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            // Cleared so a later close won't rerun it.
            m_FadeOutCallBack = null;
        }
    }

    
}
