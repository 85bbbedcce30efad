/*
 * Handles a button on the friend detail and invite panels, acting on the friend held in
 * TFriendInviteCheck.s_SelectInviteFriend according to e_ButtonType. Accept sends a request and
 * raises flags that TFriendInviteCheck.Update polls until the server reply arrives. Reject and
 * delete update the local player data, notify the server, close their panel and show a
 * confirmation at once. Detail loads the role info prefab and hands the instance to LoadFinish.
 */
using Fenvelin.Network.T2048;
using UnityEngine;

public class TFriendInviteButton : MonoBehaviour
{
    public string m_SoundName;

    public enum BUTTON_TYPE
    {
        ACCEPT,     // 接受
        REJECT,     // 拒絕
        CANCEL,     // 取消
        DETAIL,     // 詳細
        DELETE,     // 刪除
		GUILD,      // 公會
        BACK,       // 離開
        MAX
    }
    public BUTTON_TYPE e_ButtonType;

    private void OnClick()
    {
        // The click sound plays before any other action, including one that later returns early.
        if (m_SoundName != null && !string.IsNullOrEmpty(m_SoundName))
        {
            TAudioManager.Instance.PlaySound(m_SoundName, (int)TAudioSource.CLICK);
        }

        if (e_ButtonType == BUTTON_TYPE.ACCEPT)
        {
            if (TFriendInviteCheck.s_SelectInviteFriend != null)
            {
                // If the social module check fails, nothing is sent and no mask is shown.
                if (TPlayer.Instance.IsMainMenuModuleCheck(TVillageFunction.FUNCTION_TYPE.SOCIAL) == false)
                {
                    return;
                }

                // The sync mask stays up until TFriendInviteCheck.Update sees the reply;
                // s_IsReceive is cleared before sending so that a flag left over from an earlier
                // reply cannot end the wait at once.
                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
                TFriendInviteCheck.s_IsWaitSyn = true;
                TFriendInviteCheck.se_ButtonType = e_ButtonType;
                TSSend_ResponeInviteFriend.s_IsReceive = false;
                TConnectServer.Instance.SendAction(new TCSend_AcceptInviteFriend(TFriendInviteCheck.s_SelectInviteFriend));
            }
            else
            {
                if (TPlayer.Instance.IsMainMenuModuleCheck(TVillageFunction.FUNCTION_TYPE.SOCIAL) == false)
                {
                    return;
                }
            }
        }
        else if (e_ButtonType == BUTTON_TYPE.REJECT)
        {
            if (TFriendInviteCheck.s_SelectInviteFriend != null)
            {
                // The invite is removed from the local player data first, and unlike accept, no
                // reply is awaited.
                TPlayer.Instance.RemoveFriendInvite(TFriendInviteCheck.s_SelectInviteFriend.m_PlayerID);
                TConnectServer.Instance.SendAction(new TCSend_RejectInviteFriend(TFriendInviteCheck.s_SelectInviteFriend));

                TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FRIEND_INVITE_CHECK);

                // SequenceAndFilter is rerun only when the tutorial type is FINISH.
                if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
                {
                    TSequenceAndFilter.SequenceAndFilter(true);
                }

                string msg = TLocalizationSystem.Instance.GetText("FRIEND_INVITE_REJECT_1") + "\n" + TFriendInviteCheck.s_SelectInviteFriend.m_Name;
                TMaskUI.Instance.EnableWarningUI(
                      TLocalizationSystem.Instance.GetText("FRIEND_CHECK")
                    , msg
                    , TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE
                    , string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            }
        }
        else if (e_ButtonType == BUTTON_TYPE.CANCEL)
        {
            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FRIEND_INVITE_CHECK);
        }
        else if (e_ButtonType == BUTTON_TYPE.DETAIL)
        {
            // The prefab arrives through the LoadFinish callback, and the info panel is closed
            // right after the request without waiting for the load.
            TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadFinish, "Load Prefab");

            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FRIEND_INFO);
        }
        else if (e_ButtonType == BUTTON_TYPE.DELETE)
        {
            if (TFriendInviteCheck.s_SelectInviteFriend != null)
            {
                // Delete mirrors reject for an existing friend: local removal, a server message,
                // FRIEND_INFO closed, then a confirmation naming the friend.
                TPlayer.Instance.RemoveFriend(TFriendInviteCheck.s_SelectInviteFriend.m_PlayerID);
                TConnectServer.Instance.SendAction(new TCSend_DeleteFriend(TFriendInviteCheck.s_SelectInviteFriend));

                TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FRIEND_INFO);

                if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
                {
                    TSequenceAndFilter.SequenceAndFilter(true);
                }

                string msg = TLocalizationSystem.Instance.GetText("FRIEND_DELETE") + "\n" + TFriendInviteCheck.s_SelectInviteFriend.m_Name;
                TMaskUI.Instance.EnableWarningUI(
                      TLocalizationSystem.Instance.GetText("FRIEND")
                    , msg
                    , TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE
                    , string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            }
        }
		else if (e_ButtonType == BUTTON_TYPE.GUILD)
		{
		}
        else if (e_ButtonType == BUTTON_TYPE.BACK)
        {
            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FRIEND_INFO);
        }
    }

    /// <summary>
    /// An instance without TRoleInfoUI is destroyed; otherwise it is parented under the game UI and
    /// shown for the selected friend at the origin.
    /// </summary>
    protected void LoadFinish(GameObject iObj)
    {
        if (iObj == null)
        {
            return;
        }

        TRoleInfoUI roleInfo = iObj.GetComponent<TRoleInfoUI>();
        if (roleInfo != null)
        {
            TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);

            roleInfo.Initial(TFriendInviteCheck.s_SelectInviteFriend, Vector3.zero);
        }
        else
        {
            Destroy(iObj);
        }
    }
}
