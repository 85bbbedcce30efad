/*
 * Shows the selected friend or invite in a detail panel and finishes the accept flow that
 * TFriendInviteButton starts. The statics s_SelectInviteFriend, s_IsWaitSyn and se_ButtonType are
 * shared with the list rows and buttons. Awake fills the labels and head picture from the
 * selection, and Update waits for the server reply before closing the panels and confirming.
 * FadeIn and FadeOut tween the panel alpha, block input while they run and, after fading out,
 * remove the matching mask entry.
 */
using Holoville.HOTween;
using Fenvelin.Network.T2048;
using UnityEngine;

// Check Friend Invite
public class TFriendInviteCheck : MonoBehaviour
{
    /// <summary>
    /// Set by a list row click before a panel opens, and read here and by TFriendInviteButton.
    /// </summary>
    public static TPlayerData.TFriendData s_SelectInviteFriend = null;

    /// <summary>
    /// True from the accept click until Update handles the reply; se_ButtonType records which
    /// button started the wait.
    /// </summary>
    public static bool s_IsWaitSyn;
    public static TFriendInviteButton.BUTTON_TYPE se_ButtonType;

    public UIPanel m_Panel;
    public UILabel m_Level;
    public UISprite m_RoleFrame;
    public UISprite m_Role;
    public UILabel m_Rank;
    public UILabel m_RoleName;
    public Transform m_UIRoot;
    public GameObject m_InfoRoot;
    public UILabel m_LoginTime;

    private void Awake()
    {
        // With no selection, or no role data for its role ID, the fields are left unfilled, and
        // the second case also hides the info root.
        if (s_SelectInviteFriend == null)
        {
            return;
        }

        TRoleDataCenter.TRoleData roleData = TRoleDataCenter.Instance.GetData(s_SelectInviteFriend.m_RoleID);
        if (roleData == null)
        {
            m_InfoRoot.SetActive(false);
            return;
        }

        m_Level.text = TTools.LevelLabel(s_SelectInviteFriend.m_RoleLV, roleData);
        m_Rank.text = s_SelectInviteFriend.m_Rank.ToString();
        m_RoleName.text = s_SelectInviteFriend.m_Name;

        long now = TTools.GetNowTimeTick();
        if (s_SelectInviteFriend.m_LoginTime == 0)
        {
            m_LoginTime.text = "--:--:--";
        }
        else
        {
            System.TimeSpan diff = new System.TimeSpan(now - s_SelectInviteFriend.m_LoginTime);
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
        
        UIAtlas roleAtlas = (TGameInitial.GetHeadAtlas(roleData.Rare));
        if (roleAtlas != null) m_Role.atlas = roleAtlas;
        m_Role.spriteName = (roleData.DataID);
        m_Role.width = (TGlobal.s_HeadPicWidth);
        m_Role.height = (TGlobal.s_HeadPicHeight);
        m_RoleFrame.spriteName = (TTools.AttributeToFrameSpriteName(roleData.Property1));
    }

    private void Update()
    {
        // All four conditions must hold: a wait is pending, it came from accept, the sync UI may
        // fade out, and the reply has arrived. Both flags are cleared first so the confirmation is
        // raised only once.
        if (s_IsWaitSyn == true && se_ButtonType == TFriendInviteButton.BUTTON_TYPE.ACCEPT
            && TSynchronizeUI.s_IsCanFadeOut == true && TSSend_ResponeInviteFriend.s_IsReceive == true)
        {
            s_IsWaitSyn = false;
            TSSend_ResponeInviteFriend.s_IsReceive = false;

            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FRIEND_INVITE_CHECK);
            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);

            if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
            {
                TSequenceAndFilter.SequenceAndFilter(true);
            }

            // The confirmation names the friend from the shared selection, which the accept click
            // required to be non-null.
            string msg = TLocalizationSystem.Instance.GetText("FRIEND_CHECK_ASK") + "\n" + s_SelectInviteFriend.m_Name;
            TMaskUI.Instance.EnableWarningUI(
                  TLocalizationSystem.Instance.GetText("FRIEND_CHECK")
                , msg
                , TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE
                , string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
        }
    }

    /// <summary>
    /// 淡入效果
    /// </summary>
    public void FadeIn()
    {
        // Input stays blocked until the fade-in completes and FadeInFinish re-enables it.
        TMaskUI.s_IsCanInput = false;
        gameObject.SetActive(true);

        // alpha 將值由0~1淡入 time 為淡入時間
        HOTween.Kill(m_Panel);
        // Any tween still running on the panel was stopped just above, so alpha restarts from 0
        // even in the middle of a fade-out.
        m_Panel.alpha = 0f;
        TCoreTools.BlendingToOne(
            m_Panel
            , "alpha"
            , 0.5f
            , EaseType.EaseOutSine
            , 0.0f, 1, true, FadeInFinish);
    }

    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }

    /// <summary>
    /// 淡出效果
    /// </summary>
    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;

        // alpha 將值由1~0淡出 time 為淡出時間
        HOTween.Kill(m_Panel);
        // Alpha is tweened from its current value down to 0, and FadeOutFinish then deactivates
        // the object.
        TCoreTools.BlendingToZero(
            m_Panel
            , "alpha"
            , 0.5f
            , EaseType.EaseOutSine
            , 0.0f, 1, true, FadeOutFinish);
    }

    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;

        gameObject.SetActive(false);

        // The mask to delete is chosen by object name, with "Invite" checked first, so a name
        // containing both words counts as the invite check; a name with neither deletes nothing.
        if (gameObject.name.Contains("Invite") == true)
        {
            TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.FRIEND_INVITE_CHECK);
        }
        else if (gameObject.name.Contains("Info") == true)
        {
            TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.FRIEND_INFO);
        }
    }
}
