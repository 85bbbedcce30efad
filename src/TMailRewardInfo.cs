/*
 * One reward slot in a mail row. It picks the icon, role head, frame and count text for a reward
 * and records the reward kind in e_Type. Initial turns all parts on, then routes to
 * LeaderRewardIcon for leaderboard mail or CreateRewardIcon otherwise; each branch hides the parts
 * its reward kind does not use. Both builders end by sizing the count background to the text.
 * CheckInitial lays out icon-and-count pairs in a row instead, returning where the next pair
 * should go.
 */
using UnityEngine;
public class TMailRewardInfo : MonoBehaviour
{
    #region private member property

    public UILabel m_Count;
    public UISprite m_Icon;
    public UISprite m_Head;
    public UISprite m_Frame;
    public UISprite m_CountBG1;
    /// <summary>
    /// Set by the icon builders from the reward type and P1; values that match no branch leave the
    /// previous kind.
    /// </summary>
    public TGlobalEnum.SYSMAIL_TYPE e_Type;
    // 獎勵icon與數量間的間隔
    protected const float REWARD_ICON_INTERVAL = 50f;

    // 確認時icon與文字的間隔
    protected const float CHECK_ICON_INTERVAL = 55f;


    /// <summary>
    /// Combined icon and count width from the last CheckInitial.
    /// </summary>
    protected float m_Width;

    /// <summary>
    /// Role looked up from the reward's P3 id; null when the id is unknown.
    /// </summary>
    protected TRoleDataCenter.TRoleData m_RoleData;
    /// <summary>
    /// 1 for a mail role reward, 0 for a leaderboard role, and P2 for a leaderboard reward of type
    /// 3.
    /// </summary>
    protected int m_SkillLevel;
    #endregion

    #region public method
    public void Initial(TPlayerData.TRewardInfo iRewardInfo, TGlobalEnum.MAIL_TYPE ieType)
    {
        this.gameObject.SetActive(true);
        // Parts are re-enabled because an earlier reward shown in this slot may have hidden them.
        this.m_Icon.cachedGameObject.SetActive(true);
        this.m_Head.cachedGameObject.SetActive(true);
        this.m_Frame.cachedGameObject.SetActive(true);
        this.RewardIconSpriteName(iRewardInfo, ieType);
    }

    /// <summary>
    /// Places the slot at iPos and returns iPos shifted right by the icon and count width plus
    /// CHECK_ICON_INTERVAL (55), so calls can be chained. Example: count width 40 and icon width 60
    /// give m_Width 100, and the next slot goes at iPos + (155, 0, 0).
    /// </summary>
    public Vector3 CheckInitial(string iIconName, int iCount, Vector3 iPos)
    {
        this.m_Count.text = "x " + iCount.ToString();
        this.m_Icon.spriteName = iIconName;
        m_Icon.MakePixelPerfect();

        this.m_Width = m_Count.width + m_Icon.width;

        this.transform.localPosition = iPos;

        return this.transform.localPosition + new Vector3(m_Width + CHECK_ICON_INTERVAL , 0 , 0);
    }
    #endregion

    #region protected method
    
    protected void RewardIconSpriteName(TPlayerData.TRewardInfo iRewardInfo, TGlobalEnum.MAIL_TYPE ieType)
    {
        // Leaderboard mail numbers its types differently: 1 is currency, 2 a role with a count, 3
        // a role with a skill level, and 4 an extension item. Other mail uses 1 currency, 2 role
        // and 3 extension item.
        if(ieType == TGlobalEnum.MAIL_TYPE.LEADERBOARD)
        {
            this.LeaderRewardIcon(iRewardInfo);
        }
        else
        {
            this.CreateRewardIcon(iRewardInfo);
        }
    }

    protected void CreateRewardIcon(TPlayerData.TRewardInfo iRewardInfo)
    {
        // For currency, P1 2 is coin, 1 is gem and 3 is partner coin, drawn at atlas size. Other
        // P1 values keep the earlier sprite.
        if(iRewardInfo.m_RewardType == 1)
        {
            this.m_Head.cachedGameObject.SetActive(false);
            this.m_Frame.cachedGameObject.SetActive(false);

            if(iRewardInfo.m_RewardP1 == 2)
            {
                this.m_Icon.spriteName = "Common_Coin";
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.COIN;
            }
            else if(iRewardInfo.m_RewardP1 == 1)
            {
                this.m_Icon.spriteName = "Common_Diamand";
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.GEM;
            }
            else if(iRewardInfo.m_RewardP1 == 3)
            {
                this.m_Icon.spriteName = "Common_PartnerCoin";
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.FRIEND;
            }

            m_Icon.MakePixelPerfect();
        }
        else if(iRewardInfo.m_RewardType == 2)
        {
            m_Icon.cachedGameObject.SetActive(false);
            m_RoleData = TRoleDataCenter.Instance.GetData(iRewardInfo.m_RewardP3);
            if (m_RoleData != null)
            {
                TRoleDataCenter.TRoleData loldData = TRoleDataCenter.Instance.GetData(iRewardInfo.m_RewardP3);
                if (loldData != null)
                {
                    UIAtlas lAtlas = TGameInitial.GetHeadAtlas(loldData.Rare);
                    if (lAtlas != null)
                    {
                        m_Head.atlas = lAtlas;
                    }
                }

                m_Head.spriteName = iRewardInfo.m_RewardP3;
                // The frame sprite is chosen from the role's Property1 attribute.
                m_Frame.spriteName = TTools.AttributeToFrameSpriteName(m_RoleData.Property1);
                m_SkillLevel = 1;
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.ROLE;
            }
        }
        else if(iRewardInfo.m_RewardType == 3)
        {
            m_Head.cachedGameObject.SetActive(false);
            m_Frame.cachedGameObject.SetActive(false);
            if (iRewardInfo.m_RewardP1 == 1)
            {
                this.m_Icon.spriteName = "Icon_Compansion";
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.EXTEND_BACKBAG_LIMIT;
            }
            else if (iRewardInfo.m_RewardP1 == 2)
            {
                this.m_Icon.spriteName = "Icon_AddFriends";
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.EXTEND_FRIEND_LIMIT;
            }
            else if (iRewardInfo.m_RewardP1 == 3)
            {
                this.m_Icon.spriteName = "Icon_StaminaRecover";
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.RECOVER_ENERGY;
            }
            m_Icon.MakePixelPerfect();
        }

        // Every type here shows P2 as the count.
        this.m_Count.text = iRewardInfo.m_RewardP2.ToString();

        // Counts of one or two characters get a fixed 40-wide background; longer ones use the
        // label width plus 10. Example: "99" gives 40, and "100" gives the label width + 10.
        if (this.m_Count.text.Length > 2)
        {
            this.m_CountBG1.width = m_Count.width + 10;
        }
        else
        {
            m_CountBG1.width = 40;
        }
    }

    protected void LeaderRewardIcon(TPlayerData.TRewardInfo iRewardInfo)
    {
        if(iRewardInfo.m_RewardType == 1)
        {
            this.m_Head.cachedGameObject.SetActive(false);
            this.m_Frame.cachedGameObject.SetActive(false);
            if(iRewardInfo.m_RewardP1 == 1)
            {
                this.m_Icon.spriteName = "Common_Diamand";
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.GEM;
            }
            else if(iRewardInfo.m_RewardP1 == 2)
            {
                m_Icon.spriteName = "Common_Coin";
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.COIN;
            }
            else if(iRewardInfo.m_RewardP1 == 3)
            {
                this.m_Icon.spriteName = "Common_PartnerCoin";
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.FRIEND;
            }
            this.m_Count.text = iRewardInfo.m_RewardP2.ToString();
            this.m_Icon.MakePixelPerfect();
        }
        else if(iRewardInfo.m_RewardType == 2)
        {
            this.m_Icon.cachedGameObject.SetActive(false);
            m_RoleData = TRoleDataCenter.Instance.GetData(iRewardInfo.m_RewardP3);
            this.m_Count.text = iRewardInfo.m_RewardP2.ToString();
            this.m_SkillLevel = 0;
            // Unlike the mail version, the kind and skill level are set even when the role is
            // unknown.
            this.e_Type = TGlobalEnum.SYSMAIL_TYPE.ROLE;
            if(m_RoleData != null)
            {
                TRoleDataCenter.TRoleData loldData = TRoleDataCenter.Instance.GetData(iRewardInfo.m_RewardP3);
                if (loldData != null)
                {
                    UIAtlas lAtlas = TGameInitial.GetHeadAtlas(loldData.Rare);
                    if (lAtlas != null)
                    {
                        m_Head.atlas = lAtlas;
                    }
                }

                m_Head.spriteName = iRewardInfo.m_RewardP3;
                m_Frame.spriteName = TTools.AttributeToFrameSpriteName(m_RoleData.Property1);
            }
        }
        else if(iRewardInfo.m_RewardType == 3)
        {
            this.m_Icon.cachedGameObject.SetActive(false);
            m_RoleData = TRoleDataCenter.Instance.GetData(iRewardInfo.m_RewardP3);
            // For this type P2 is the role's skill level, not a quantity, so the count always
            // reads 1.
            this.m_SkillLevel = iRewardInfo.m_RewardP2;
            this.m_Count.text = "1";
            this.e_Type = TGlobalEnum.SYSMAIL_TYPE.ROLE;
            if (m_RoleData != null)
            {
                TRoleDataCenter.TRoleData loldData = TRoleDataCenter.Instance.GetData(iRewardInfo.m_RewardP3);
                if(loldData != null)
                {
                    UIAtlas lAtlas = TGameInitial.GetHeadAtlas(loldData.Rare);
                    if (lAtlas != null)
                    {
                        m_Head.atlas = lAtlas;
                    }
                }
                
                m_Head.spriteName = iRewardInfo.m_RewardP3;
                m_Frame.spriteName = TTools.AttributeToFrameSpriteName(m_RoleData.Property1);
            }
        }
        else if(iRewardInfo.m_RewardType == 4)
        {
            // Uses the same P1 mapping as extension items in CreateRewardIcon, but under type 4.
            m_Head.cachedGameObject.SetActive(false);
            m_Frame.cachedGameObject.SetActive(false);
            if (iRewardInfo.m_RewardP1 == 1)
            {
                this.m_Icon.spriteName = "Icon_Compansion";
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.EXTEND_BACKBAG_LIMIT;
            }
            else if (iRewardInfo.m_RewardP1 == 2)
            {
                this.m_Icon.spriteName = "Icon_AddFriends";
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.EXTEND_FRIEND_LIMIT;
            }
            else if (iRewardInfo.m_RewardP1 == 3)
            {
                this.m_Icon.spriteName = "Icon_StaminaRecover";
                this.e_Type = TGlobalEnum.SYSMAIL_TYPE.RECOVER_ENERGY;
            }
            this.m_Count.text = iRewardInfo.m_RewardP2.ToString();
            this.m_Icon.MakePixelPerfect();
        }

        if (this.m_Count.text.Length > 2)
        {
            this.m_CountBG1.width = m_Count.width + 10;
        }
        else
        {
            m_CountBG1.width = 40;
        }
    }
    #endregion
}
