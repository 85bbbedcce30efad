/*
 * Shows a mail reward confirmation popup with one slot per reward. FadeIn hides every slot, locks
 * input on both TMailButton and TMaskUI, sets the title and content from the mail type, and stores
 * that type. It then initializes one slot per reward, lays the slots out horizontally and fades
 * in; FadeInFinish unlocks input. FadeOut locks input again and fades out. FadeOutFinish unlocks,
 * hides the popup, removes the MAIL_CHECK mask and fires the callback once.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TMailCheckUI : MonoBehaviour
{
    protected const float REWARD_POS_X = 120.0f;
    /// <summary>
    /// The slot width passed to TTools.SortIconPos, together with INTERVAL as the spacing.
    /// </summary>
    protected const int WEDTH = 110;
    protected const float INTERVAL = 5.0f;
    /// <summary>
    /// Indexed by reward position, so it needs at least as many entries as any mail has rewards.
    /// </summary>
    public TMailRewardInfo[] m_RewardAry;

    public UILabel m_Title;
    public UILabel m_Content;
    public UIPanel m_Panel;
    public UISprite m_Board;
    public UISprite m_IntervalPic;

    protected string m_ContentKey;
    /// <summary>
    /// Passed to each slot's Initial. An unknown mail type keeps the previous mail's value.
    /// </summary>
    protected TGlobalEnum.MAIL_TYPE e_Type;

    protected event Action m_FadeOutCallBack;

    public void FadeIn(TPlayerData.TMailInfo iMailInfo)
    {
        // Hides every slot, so leftovers from a mail with more rewards stay hidden; only the first
        // Count slots are then set up.
        CloseItem();

        TMailButton.s_IsCanInput = false;
        TMaskUI.s_IsCanInput = false;

        // reactive
        m_IntervalPic.gameObject.SetActive(true);

        // This is the default title; the SYSTEM_MSG and SYSTEM_REWARD cases replace it.
        m_Title.text = TLocalizationSystem.Instance.GetText("REWARD_GET_ASK");
        switch (iMailInfo.m_MailType)
        {
            case (int)TGlobalEnum.MAIL_TYPE.SYSTEM_MSG:
                m_IntervalPic.cachedGameObject.SetActive(false);
                m_Content.text = iMailInfo.m_MailDesc;
                m_Title.text = iMailInfo.m_MailTitle;
                e_Type = TGlobalEnum.MAIL_TYPE.SYSTEM_MSG;
                break;
            case (int)TGlobalEnum.MAIL_TYPE.SYSTEM_REWARD:
                m_Content.text = iMailInfo.m_MailTitle;
                m_Title.text = TLocalizationSystem.Instance.GetText("SYSTEM_REWARD") + TLocalizationSystem.Instance.GetText("REWARD_GET_ASK");
                e_Type = TGlobalEnum.MAIL_TYPE.SYSTEM_REWARD;
                break;
            case (int)TGlobalEnum.MAIL_TYPE.ACHIEVEMENT:
                // The tutorial reward uses its title directly; other IDs are looked up as
                // localization keys after the achievement prefix.
                if (iMailInfo.m_ID.Equals("TutorialReward"))
                {
                    m_Content.text = iMailInfo.m_MailTitle;
                }
                else
                {
                    m_Content.text = TLocalizationSystem.Instance.GetText("ACHIEVEMENT_REWARD") + TLocalizationSystem.Instance.GetText(iMailInfo.m_ID);
                }
                e_Type = TGlobalEnum.MAIL_TYPE.ACHIEVEMENT;
                break;
            case (int)TGlobalEnum.MAIL_TYPE.SPECIAL_EVENT:
                m_Content.text = iMailInfo.m_MailTitle;
                e_Type = TGlobalEnum.MAIL_TYPE.SPECIAL_EVENT;
                break;
            case (int)TGlobalEnum.MAIL_TYPE.LEADERBOARD:
                // For leaderboard mails, the description is itself a localization key.
                m_Content.text = TLocalizationSystem.Instance.GetText(iMailInfo.m_MailDesc);
                e_Type = TGlobalEnum.MAIL_TYPE.LEADERBOARD;
                break;
            case (int)TGlobalEnum.MAIL_TYPE.REDEEM_CODE:
                m_Content.text = iMailInfo.m_MailDesc;
                e_Type = TGlobalEnum.MAIL_TYPE.REDEEM_CODE;
                break;
            case (int)TGlobalEnum.MAIL_TYPE.ADS:
                e_Type = TGlobalEnum.MAIL_TYPE.ADS;
                m_Content.text = "獲取廣告獎勵";
                break;
            case (int)TGlobalEnum.MAIL_TYPE.ASSIST:
                e_Type = TGlobalEnum.MAIL_TYPE.ASSIST;
                m_Content.text = "獲取應援獎勵";
                break;
            // An unknown type changes neither the content text nor e_Type.
            default:
                break;
        }

        for (int i = 0; i < iMailInfo.m_RewardList.Count; i++)
        {
            m_RewardAry[i].Initial(iMailInfo.m_RewardList[i], e_Type);
        }

        // Gets one X position per reward from the width and spacing. Only X is replaced below:
        // each slot keeps its Y, and Z is set to 0.
        var iPosAry = TTools.SortIconPos(WEDTH, iMailInfo.m_RewardList.Count, INTERVAL);

        for(int i=0; i<iPosAry.Length; i++)
        {
            m_RewardAry[i].transform.localPosition = new Vector3(iPosAry[i], m_RewardAry[i].transform.localPosition.y, 0);            
        }

        gameObject.SetActive(true);
        // Starting from 0 keeps the fade consistent after an interrupted close.
        m_Panel.alpha = 0;

        // Input stays locked for the whole fade-in until FadeInFinish runs.
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, FadeInFinish, null, false, false);        
    }

    protected void FadeInFinish()
    {        
        TMailButton.s_IsCanInput = true;
        TMaskUI.s_IsCanInput = true;
    }

    protected void CloseItem()
    {
        for (int i = 0; i < m_RewardAry.Length; i++)
        {
            m_RewardAry[i].gameObject.SetActive(false);
        }
    }

    public void FadeOut()
    {
        // Input is locked again so nothing is clicked while the panel fades away.
        TMailButton.s_IsCanInput = false;
        TMaskUI.s_IsCanInput = false;

        // Stops any tween still running on the panel, such as an unfinished fade-in, before the
        // fade-out starts.
        HOTween.Kill(m_Panel);

        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish, null, false, false);
    }

    protected void FadeOutFinish()
    {
        TMailButton.s_IsCanInput = true;
        TMaskUI.s_IsCanInput = true;

        gameObject.SetActive(false);

        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.MAIL_CHECK);


        //執行callback
        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            // Cleared after the call so each handler runs only once.
            m_FadeOutCallBack = null;
        }
    }
}
