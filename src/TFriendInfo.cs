/*
 * Fills one row of the friend or invite list from a TFriendData record and routes its clicks.
 * Initial takes the record and its row index, then shows the name, rank, rune symbols,
 * level-scaled HP and attack, the head picture and how long ago the friend last logged in. Open
 * sets the check button to match TFriendListGroup.s_IsFriend. Clicking the row stores the record
 * in TFriendInviteCheck.s_SelectInviteFriend, which the detail panels and TFriendInviteButton then
 * read, while the check and delete buttons hand the record and index back to TFriendListGroup.
 */
using System;
using Fenvelin.Network.T2048;
using UnityEngine;

// 好友資料實體化
public class TFriendInfo : MonoBehaviour
{
    /// <summary>
    /// Record shown by this row, set in Initial and cleared on destroy; the click handlers pass it
    /// on, so they expect Initial to have run.
    /// </summary>
    public TPlayerData.TFriendData m_FriendData;

    public UISprite m_FriendFrame;
    public UISprite m_FriendPic;
    public UILabel m_Rank;
    public UILabel m_FriendName;
    public UILabel m_CD;
    public UISprite m_Symbol1;
    public UISprite m_Symbol2;
    public UILabel m_HP;
    public UILabel m_Atk;
    public UILabel m_Level;
    public UILabel m_LoginTime;
    public GameObject m_DataRoot;
    public GameObject m_BtnObj;
    public UISprite m_CheckBtn;
    public UISprite m_DeleteBtn;

    public int m_Index;

    /// <summary>
    /// Hides the button group and wires the check and delete sprites to their handlers; onClick is
    /// assigned rather than added, so wiring again would replace the handler, not stack a second
    /// one.
    /// </summary>
    private void Awake()
    {
        m_BtnObj.SetActive(false);

        InitButton(m_CheckBtn.gameObject, CheckClick);
        InitButton(m_DeleteBtn.gameObject, DeleteClick);
    }

    private void OnDestroy()
    {
        m_FriendData = null;
    }

    public void Initial(TPlayerData.TFriendData iFriendData, int iIndex)
    {
        // Called first so the check button matches the current list mode each time the row is
        // filled.
        Open();

        m_Index = iIndex;

        m_FriendData = iFriendData;
        m_FriendName.text = m_FriendData.m_Name;
        m_Rank.text = m_FriendData.m_Rank.ToString();

        TPressHeadShowRole role = m_FriendPic.GetComponent<TPressHeadShowRole>();
        if (role != null)
        {
            role.FriendInitial(m_FriendData);
        }

        // When the role ID has no entry, the stat, rune and picture fields keep whatever values
        // they had before.
        TRoleDataCenter.TRoleData roleData = TRoleDataCenter.Instance.GetData(m_FriendData.m_RoleID);
        if (roleData != null)
        {
            m_CD.text = roleData.ActionRound.ToString();
            m_Symbol1.spriteName = TTools.NumberToSymbolBoard(roleData.Rune1);
            // A Rune2 of 0 means no second rune; the sprite is hidden, and shown again otherwise.
            if (roleData.Rune2 == 0)
            {
                m_Symbol2.gameObject.SetActive(false);
            }
            else
            {
                m_Symbol2.gameObject.SetActive(true);
                m_Symbol2.spriteName = TTools.NumberToSymbolBoard(roleData.Rune2);
                m_Symbol2.MakePixelPerfect();
            }
            // HP and attack pass the role's level-1 and maximum values, the level range 1 to MaxLV
            // and the friend's level to TFormula, then floor the result, so 152.9 shows as 152.
            m_HP.text = Mathf.FloorToInt(TFormula.LinearInterpolation(roleData.HP, roleData.MaxHp, 1, roleData.MaxLV, (float)m_FriendData.m_RoleLV)).ToString();
            m_Atk.text =
                Mathf.FloorToInt(
                    TFormula.LinearInterpolation(roleData.BasicATK, roleData.BasicMaxATK, 1, roleData.MaxLV,
                                                        m_FriendData.m_RoleLV)).ToString();

            UIAtlas roleAtlas = (TGameInitial.GetHeadAtlas(roleData.Rare));
            if (roleAtlas != null) m_FriendPic.atlas = roleAtlas;
            m_FriendPic.spriteName = (roleData.DataID);
            m_FriendPic.width = (TGlobal.s_HeadPicWidth);
            m_FriendPic.height = (TGlobal.s_HeadPicHeight);
            m_FriendFrame.spriteName = (TTools.AttributeToFrameSpriteName(roleData.Property1));
        }

        // The stamp difference is read as TimeSpan ticks and only the largest non-zero unit is
        // shown, so 1 day 3 hours gives "1" plus the DAY_AGO text; a zero stamp shows dashes, and
        // a gap under one minute leaves the label unchanged.
        long now = TTools.GetNowTimeTick();
        if (m_FriendData.m_LoginTime == 0)
        {
            m_LoginTime.text = "--:--:--";
        }
        else
        {
            TimeSpan diff = new TimeSpan(now - m_FriendData.m_LoginTime);
            if (diff.Days > 0)
            {
                m_LoginTime.text = diff.Days + TLocalizationSystem.Instance.GetText("DAY_AGO");
            }
            else if (diff.Hours > 0)
            {
                m_LoginTime.text = diff.Hours + TLocalizationSystem.Instance.GetText("HOUR_AGO");
            }
            else if (diff.Minutes > 0)
            {
                m_LoginTime.text = diff.Minutes + TLocalizationSystem.Instance.GetText("MINUTE_AGO");
            }
        }
        m_Level.text = TTools.LevelLabel(m_FriendData.m_RoleLV, roleData);
    }

    /// <summary>
    /// Both branches store the record in the shared static selection before enabling a panel,
    /// because TFriendInviteCheck.Awake reads it; friends open FRIEND_INFO and invites open
    /// FRIEND_INVITE_CHECK.
    /// </summary>
    private void OnClick()
    {
        if (TFriendListGroup.s_IsFriend == true)
        {
            TFriendInviteCheck.s_SelectInviteFriend = m_FriendData;
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.FRIEND_INFO);
        }
        else
        {
            TFriendInviteCheck.s_SelectInviteFriend = m_FriendData;
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.FRIEND_INVITE_CHECK);
        }
    }

    /// <summary>
    /// The check button leads to AcceptFriend, so it is hidden while the list shows friends and
    /// shown for invites.
    /// </summary>
    public void Open()
    {
        if (TFriendListGroup.s_IsFriend == true)
        {
            m_CheckBtn.cachedGameObject.SetActive(false);
        }
        else
        {
            m_CheckBtn.cachedGameObject.SetActive(true);
        }
    }

    public void CheckClick(GameObject iObj)
    {
        TFriendListGroup.Instance.AcceptFriend(m_FriendData, m_Index);
    }

    public void DeleteClick(GameObject iObj)
    {
        TFriendListGroup.Instance.RemoveDeleteOrRejectFriend(m_FriendData, m_Index);
    }

    /// <summary>
    /// A null object is skipped, leaving that button without a handler.
    /// </summary>
    private void InitButton(GameObject iGo, UIEventListener.VoidDelegate iClick)
    {
        if (iGo != null)
        {
            UIEventListener listener = UIEventListener.Get(iGo);
            listener.onClick = iClick;
        }
    }
}
