/*
 * Fills one achievement row with its reward count and icon, localized title, completion state and,
 * for some types, a progress percentage. Initial searches the player's normal list (iShow 1) or
 * hidden list (iShow 2) for the achievement ID. It marks the row finished when a matching entry
 * has m_JustGet set. Only normal achievements get a percentage. CreateRewardIcon maps the reward
 * type and parameter to a sprite name, and AchPercent compares a player counter with the target.
 */
using UnityEngine;

public class TAchievementInfo : MonoBehaviour 
{
    /// <summary>
    /// Padding added to the title label width to size the background behind it. For example, a
    /// label width of 200 gives a background width of 215.
    /// </summary>
    protected const int INTERVAL = 15;

	////  Reference parameters
    public UISprite m_AchievementSprite;
    public UILabel m_AchievementTitle;
    public UILabel m_RewardNumber;
    public UISprite m_RewardPic;
    public UISprite m_CompletePic;
    public UISprite m_TitleBG;
	public int m_AchNum;
    public UILabel m_Percent;
    public TAchievementRoot m_Group;

    protected TVillageTopBaner m_VillageTopBaner;

    //// Private parameters

    protected TAchievementDataCenter.TAchievementData m_AchData;

    public bool m_IsFinish = false;

    public TAchievementInfo()
    {
        
    }

    void Start() 
    {
        // Finds the banner by its scene object name.
        m_VillageTopBaner = GameObject.Find("TopBaner").GetComponent<TVillageTopBaner>();
	}

    public void Initial(TAchievementDataCenter.TAchievementData iAchData, bool iIsConnect, int iShow)
    {
        // Resets to the unfinished look with the percent hidden, so nothing from a previous call
        // remains.
        m_IsFinish = false;
        m_Percent.cachedGameObject.SetActive(false);
        m_AchData = iAchData;
        m_AchNum = m_AchData.Number;
        m_RewardNumber.text = "x " + m_AchData.RewParameterA2.ToString();
        m_RewardPic.spriteName = CreateRewardIcon(m_AchData);
        m_CompletePic.spriteName = "Achievement_Unfinished";
        m_AchievementSprite.spriteName = "Common_CircleFrame2";
        // iShow selects the list: 1 means normal and 2 means hidden. Any other value leaves the
        // row unfinished with no percent. The search stops at the first matching entry whose flag
        // is set, and a match without the flag keeps searching.
        if (iShow == 1)
        {
            for (int i = 0; i < TPlayer.Instance.PlayerData.m_AchievementList.Count; i++)
            {
                if (TPlayer.Instance.PlayerData.m_AchievementList[i].m_AchievementID.Equals(iAchData.AchID))
                {
                    if (TPlayer.Instance.PlayerData.m_AchievementList[i].m_JustGet == true)
                    {
                        m_CompletePic.spriteName = "Achievement_finished";
                        m_AchievementSprite.spriteName = "Common_CircleFrame1";
                        m_IsFinish = true;
                        break;
                    }
                }
            }
            // Runs whether or not the row is finished. A percent appears only while the counter is
            // below the target.
            AchPercent((TGlobalEnum.ACHIEVEMENT_TYPE)m_AchData.AchType, m_AchData.AchNumber);
        }
        else if (iShow == 2)
        {
            for (int i = 0; i < TPlayer.Instance.PlayerData.m_HideAchievementList.Count; i++)
            {
                if (TPlayer.Instance.PlayerData.m_HideAchievementList[i].m_AchievementID.Equals(iAchData.AchID))
                {
                    if (TPlayer.Instance.PlayerData.m_HideAchievementList[i].m_JustGet == true)
                    {
                        m_CompletePic.spriteName = "Achievement_finished";
                        m_AchievementSprite.spriteName = "Common_CircleFrame1";
                        m_IsFinish = true;
                        break;
                    }
                }
            }
        }

        // Resizes the sprites to their native size after their names may have changed.
        m_CompletePic.MakePixelPerfect();
        m_AchievementSprite.MakePixelPerfect();

        m_AchievementTitle.text = TLocalizationSystem.Instance.GetText(iAchData.AchID);
        // Sized after the localized title is set, because the label width depends on the text.
        m_TitleBG.width = m_AchievementTitle.width + INTERVAL;

    }

    /// <summary>
    /// Reward type 1 maps parameter 2 to coin, 1 to diamond and 3 to partner coin. Type 2 maps
    /// parameters 1 and 2 to cards. Type 3 maps parameters 1, 2 and 3 to icons. Any other
    /// combination falls through to an empty name.
    /// </summary>
    protected string CreateRewardIcon(TAchievementDataCenter.TAchievementData iAchievementData)
    {
        if (iAchievementData.RewardTypeA == 1)
        {
            if (iAchievementData.RewParameterA1 == 2)
            {
                //Gold
                return "Common_Coin";
            }
            else if (iAchievementData.RewParameterA1 == 1)
            {
                //Diamond
                return "Common_Diamand";
            }
            else if (iAchievementData.RewParameterA1 == 3)
            {
                //Friend point
                return "Common_PartnerCoin";
            }
        }
        else if (iAchievementData.RewardTypeA == 2)
        {
            if (iAchievementData.RewParameterA1 == 1)
            {
                //A card
                return "Common_GoldCard";
            }
            else if(iAchievementData.RewParameterA1 ==2)
            {
                //B Card
                return "Common_NormalCard";
            }
        }
        else if (iAchievementData.RewardTypeA == 3)
        {
            if (iAchievementData.RewParameterA1 == 1)
            {
                //play day 
                return "Icon_Compansion";
            }
            else if (iAchievementData.RewParameterA1 == 2)
            {
                //expand board
                return "Icon_AddFriends";
            }
            else if (iAchievementData.RewParameterA1 == 3)
            {
                //recharge stamina
                return "Icon_StaminaRecover";
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Shows floor(counter / target × 100)% only while the counter is below the target. For
    /// example, rank 1 of 4 gives 25%, and 1 of 3 gives 0.333… and so 33%. At or above the target
    /// the label stays hidden. SPECIAL and unlisted types never show a percent.
    /// </summary>
    protected void AchPercent(TGlobalEnum.ACHIEVEMENT_TYPE ie_Type, int iValue)
    {
        switch (ie_Type)
        {
            case TGlobalEnum.ACHIEVEMENT_TYPE.LEVEL:
                if (TPlayer.Instance.PlayerData.m_Rank < iValue)
                {
                    m_Percent.cachedGameObject.SetActive(true);
                    float nFLevel = (float)TPlayer.Instance.PlayerData.m_Rank / (float)iValue;
                    m_Percent.text = Mathf.FloorToInt(nFLevel * 100f).ToString() + "%";
                }
                break;
            case TGlobalEnum.ACHIEVEMENT_TYPE.LOGIN:
                if (TPlayer.Instance.PlayerData.m_LoginCount < iValue)
                {
                    m_Percent.cachedGameObject.SetActive(true);
                    float nFLevel = (float)TPlayer.Instance.PlayerData.m_LoginCount / (float)iValue;
                    m_Percent.text = Mathf.FloorToInt(nFLevel * 100f).ToString() + "%";
                }
                break;
            case TGlobalEnum.ACHIEVEMENT_TYPE.SPECIAL:
                break;
            case TGlobalEnum.ACHIEVEMENT_TYPE.STAGE:
                if (TPlayer.Instance.PlayerData.m_PassCount < iValue)
                {
                    m_Percent.cachedGameObject.SetActive(true);
                    float nFLevel = (float)TPlayer.Instance.PlayerData.m_PassCount / (float)iValue;
                    m_Percent.text = Mathf.FloorToInt(nFLevel * 100f).ToString() + "%";
                }
                break;
            default:
                break;
        }
    }
}
