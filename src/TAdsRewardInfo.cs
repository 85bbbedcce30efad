/*
 * Fills the reward panel from the static reward fields of TSSend_Ads. A role reward shows the
 * role's head icon, any other mail type shows an item icon, and a nonzero count is shown over a
 * background sized to the label. OnCheck closes the ads mask.
 */
using UnityEngine;
using Fenvelin.Network.T2048;
public class TAdsRewardInfo : MonoBehaviour {
    public UISprite m_Icon;
    public UISprite m_RoleIcon;
    public UISprite m_Frame;
    public UISprite m_CountBg;
    public UILabel m_Count;
    public UILabel m_Content;
    protected const int BG_WIDTH = 25;
    void Start()
    {
        // Hidden until TAdsCheckUI calls Initial.
        gameObject.SetActive(false);
    }
    public void Initial()
    {
        gameObject.SetActive(true);
        m_RoleIcon.gameObject.SetActive(false);
        m_Icon.gameObject.SetActive(false);
        int count = 0;
        //角色
        if (TSSend_Ads.s_AdsMailType == TGlobalEnum.SYSMAIL_TYPE.ROLE )
        {
            m_RoleIcon.gameObject.SetActive(true);
            // 如果找不到角色圖片名稱會讀不到物品
            TRoleDataCenter.TRoleData tData = TRoleDataCenter.Instance.GetData(TSSend_Ads.s_AdsRewardNote);
            if(tData != null)
            {
                // The atlas is chosen by the role's rarity; if the role or atlas is not found, the
                // sprite name is still set on the current atlas.
                UIAtlas atlas = TGameInitial.GetHeadAtlas(tData.Rare);
                if (atlas != null)
                    m_RoleIcon.atlas = atlas;
            }
            m_RoleIcon.spriteName = TSSend_Ads.s_AdsRewardNote;
        }
        else
        {
            m_Icon.gameObject.SetActive(true);
            m_Icon.spriteName = TTools.RewardIconSpriteName((int)TSSend_Ads.s_AdsMailType);
            count = TSSend_Ads.s_AdsRewardCount;
        }
        if (!m_RoleIcon.gameObject.activeSelf && !m_Icon.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            OnCheck();
        }
        else
        {
            if (m_Icon.gameObject.activeSelf)
            {
                m_Icon.MakePixelPerfect();
            }
            // Both reward kinds take the count from s_AdsRewardCount here, so a role reward can
            // show a count too.
            count = TSSend_Ads.s_AdsRewardCount;
            if (count != 0)
            {
                m_Count.text = count.ToString();
                // The background width follows the label: a 40-wide label gives a 65-wide
                // background.
                m_CountBg.width = m_Count.width + BG_WIDTH;
            }
            else
            {
                m_CountBg.gameObject.SetActive(false);
            }
        }
    }
    public void OnCheck()
    {
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ADS);
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
    }
}
