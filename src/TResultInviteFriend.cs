/*
 * Fills the battle-result panel for the helper friend in Awake. It reads the player name and rank
 * from TGlobal.s_SelectBattleFriend and the hero stats from TPlayer.Instance.SelectFriend. Both
 * must be set before the panel wakes, since nothing here refreshes it later.
 */
using UnityEngine;

/// <summary>
/// 戰鬥結算邀請好友
/// </summary>
public class TResultInviteFriend : MonoBehaviour
{
    //----------------------------------------------
    // Public Member
    //----------------------------------------------   
    public UILabel          m_PlayerName;
    public UILabel          m_Rank;
    public UILabel          m_CD;
    public UILabel          m_HP;
    public UILabel          m_Atk;
    public UILabel          m_RoleLV;

    public UISprite         m_HeadFrame;
    public UISprite         m_HeadPic;
    public UISprite         m_Symbol1;

    //----------------------------------------------
    void Awake()
    {
        // Both sources are needed; if either is missing, every label and sprite is hidden.
        if (TGlobal.s_SelectBattleFriend != null && TPlayer.Instance.SelectFriend != null)
        {
            m_PlayerName.text = TGlobal.s_SelectBattleFriend.m_PlayerName;
            m_Rank.text = TGlobal.s_SelectBattleFriend.m_Rank.ToString();
            m_HP.text = TPlayer.Instance.SelectFriend.m_HP.ToString();
            m_Atk.text = TPlayer.Instance.SelectFriend.m_BaseAtk.ToString();            

            // Without role data, the name, rank, HP and attack still show, but the level, CD,
            // frame, head and symbol are hidden.
            if(TPlayer.Instance.SelectFriend.RoleData == null)
            {               
                m_RoleLV.gameObject.SetActive(false);
                m_CD.gameObject.SetActive(false);
                m_HeadFrame.gameObject.SetActive(false);
                m_HeadPic.gameObject.SetActive(false);
                m_Symbol1.gameObject.SetActive(false);
            }
            else
            {
                m_RoleLV.text = TTools.LevelLabel(TPlayer.Instance.SelectFriend.m_Level, TPlayer.Instance.SelectFriend.RoleData);
                // The CD label shows the hero's ActionRound.
                m_CD.text = TPlayer.Instance.SelectFriend.RoleData.ActionRound.ToString();
                m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(TPlayer.Instance.SelectFriend.RoleData.Property1);
                                
                // 更新頭像圖集
                UIAtlas atlas = TGameInitial.GetHeadAtlas(TPlayer.Instance.SelectFriend.RoleData.Rare);

                // If no atlas matches the rarity, the head keeps its current atlas while its
                // sprite name is still changed.
                if (atlas != null)
                {
                    m_HeadPic.atlas = atlas;
                }

                m_HeadPic.spriteName = TPlayer.Instance.SelectFriend.RoleData.DataID;
                m_Symbol1.spriteName = TTools.NumberToSymbolBoard(TPlayer.Instance.SelectFriend.RoleData.Rune1);
            }
        }
        else
        {
            m_PlayerName.gameObject.SetActive(false);
            m_Rank.gameObject.SetActive(false);
            m_HP.gameObject.SetActive(false);
            m_Atk.gameObject.SetActive(false);
            m_RoleLV.gameObject.SetActive(false);
            m_CD.gameObject.SetActive(false);
            m_HeadFrame.gameObject.SetActive(false);
            m_HeadPic.gameObject.SetActive(false);
            m_Symbol1.gameObject.SetActive(false);
        }
    }    
}
