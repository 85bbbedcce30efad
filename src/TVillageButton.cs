/*
 * Turns a click on a village-screen button into its action, chosen by the button type set on the
 * component. Most types either switch the village status or open a mask UI, and a few show or hide
 * the ID-search panel. An optional click sound plays first. The friend-detail path loads a prefab
 * and finishes in LoadFinish, which places the window under the game UI and fills it from the
 * village's stored friend data.
 */
using UnityEngine;

public class TVillageButton : MonoBehaviour
{
    /// <summary>
    /// These are the button kinds that can be set on each instance. MAX only marks the end of the
    /// list and has no branch in OnClick, so a button set to it does nothing.
    /// </summary>
    public enum BUTTON_TYPE
    {
        BACK = 0,
        ID_SEARCH,
        FRIEND_LIST,
        FRIEND_CHECK,
        REWARD,
        ROLE_PICTURE,
        SCENARIO,
        ACHIEVEMENT,
        BULLETIN,
        OPTION,
        NAMECHANGE,
        SERVICE,
        HELP,
        CREDITLIST,
        OFFICEWEB,
        ACCOUNT_TRANSFER,

        IDSEARCH_BACK,
        IDSEARCH_CHECK,

        FRIEND_INFO_DETAIL,
        FRIEND_INFO_DELETE,
        FRIEND_INFO_GUILD,
        FRIEND_INFO_CANCEL,

        FRIEND_INVITE_ACCEPT,
        FRIEND_INVITE_REJECT,
        FRIEND_INVITE_CANCEL,

        QRCODE_SCAN_OPEN,
        QRCODE_SCAN_BACK,

        SORT,

        MAX
    };

    public BUTTON_TYPE e_Button;
    /// <summary>
    /// This is the sound played on click; a null or empty name skips playback.
    /// </summary>
    public string m_SoundName;
    /// <summary>
    /// Its text becomes the top banner title when a REWARD button is clicked. It may be null, in
    /// which case the banner text is left as it was.
    /// </summary>
    public UILabel m_Lable;

    private void OnClick()
    {
        // The sound plays before the type is checked, so it still sounds when the ID-search or
        // QR-scan branch returns early.
        if (m_SoundName != null && !string.IsNullOrEmpty(m_SoundName))
            TAudioManager.Instance.PlaySound(m_SoundName, 1);
        if (e_Button == BUTTON_TYPE.BACK)
        {
            TVillage.Instance.Back();
        }
        else if (e_Button == BUTTON_TYPE.ID_SEARCH)
        {
            // ID search opens only if the player passes the main-menu module check for the social
            // function. Otherwise the click ends here, after the sound has already played.
            if (!TPlayer.Instance.IsMainMenuModuleCheck(TVillageFunction.FUNCTION_TYPE.SOCIAL))
                return;

            TVillage.Instance.AppearIDSearch();
        }
        else if (e_Button == BUTTON_TYPE.FRIEND_LIST)
        {
            TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.FRIEND_LIST);
        }
        else if (e_Button == BUTTON_TYPE.FRIEND_CHECK)
        {
            TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.FRIEND_CHECK);
        }
        else if (e_Button == BUTTON_TYPE.REWARD)
        {
            //邀請新朋友
            if (m_Lable != null)
                TVillageTopBaner.s_BanerText = m_Lable.text; 

            // The banner text is set beforehand through the static field. TVillageTopBaner.Update
            // copies that field to its label every frame, so the label's text shows once the
            // banner is active.
            TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.SOCIAL_REWARD);
        }
        else if (e_Button == BUTTON_TYPE.ROLE_PICTURE)
        {
            TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.ROLE_PICTURE);
        }
        else if (e_Button == BUTTON_TYPE.SCENARIO)
        {
            TScenarioTopBtn.Instance.OpenAndClick();
        }
        else if (e_Button == BUTTON_TYPE.ACHIEVEMENT)
        {
            TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.ACHIEVEMENT_LIST);
        }
        else if (e_Button == BUTTON_TYPE.BULLETIN)
        {
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.BULLETIN, null);
        }
        else if (e_Button == BUTTON_TYPE.OPTION)
        {
            // The settings window's previous-mask record is reset to MAX before the window is
            // opened.
            TGameSetting.s_PreType = TMaskUI.MASK_TYPE.MAX;
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.GAME_SETTING, null);
        }
        else if (e_Button == BUTTON_TYPE.NAMECHANGE)
        {
            TChangeTeamName.Instance.ChangeTeamNameFadeIn();
        }
        else if (e_Button == BUTTON_TYPE.SERVICE)
        {
            //服務                    
        }
        else if (e_Button == BUTTON_TYPE.HELP)
        {
            TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.HELP);
        }
        else if (e_Button == BUTTON_TYPE.CREDITLIST)
        {
            TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.CREDIT_LIST);
        }
        else if (e_Button == BUTTON_TYPE.OFFICEWEB)
        {
            //粉絲團
            Application.OpenURL("https://fanpage.example/");
        }
        else if (e_Button == BUTTON_TYPE.IDSEARCH_CHECK)
        {
            TVillage.Instance.IDSearchCheack();
        }
        else if (e_Button == BUTTON_TYPE.IDSEARCH_BACK)
        {
            TVillage.Instance.DisappearIDSearch();
        }
        else if (e_Button == BUTTON_TYPE.FRIEND_INFO_DETAIL)
        {
            // Loads and instantiates the role-info prefab, and hands the resulting object (or
            // null) to LoadFinish.
            TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadFinish, "Load Prefab", true);
        }
        else if (e_Button == BUTTON_TYPE.FRIEND_INFO_DELETE)
        {
            //刪除

        }
        else if (e_Button == BUTTON_TYPE.FRIEND_INFO_GUILD)
        {
            //呼叫公會幫我

        }
        else if (e_Button == BUTTON_TYPE.FRIEND_INFO_CANCEL)
        {
            //邀請取消 
        }
        else if (e_Button == BUTTON_TYPE.FRIEND_INVITE_ACCEPT)
        {
            //好友邀請.接受
        }
        else if (e_Button == BUTTON_TYPE.FRIEND_INVITE_REJECT)
        {
            //好友邀請.拒絕
        }
        else if (e_Button == BUTTON_TYPE.FRIEND_INVITE_CANCEL)
        {
            //好友邀請.取消
        }
        else if (e_Button == BUTTON_TYPE.QRCODE_SCAN_OPEN)
        {
            // QR scanning opens only while the ID-search panel accepts input. The panel is hidden
            // first, and QRCODE_SCAN_BACK shows it again.
            if (!TIDSearch.s_IsCanInput)
                return;

            TIDSearch.Instance.HideIDSerch();
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.QRCODE_SCAN, null);
        }
        else if (e_Button == BUTTON_TYPE.QRCODE_SCAN_BACK)
        {
            TIDSearch.Instance.ShowIDSerch();
        }
        else if (e_Button == BUTTON_TYPE.ACCOUNT_TRANSFER)
        {
            TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.ACCOUNT_TRANSFER);
        }
        else if (e_Button == BUTTON_TYPE.SORT)
        {
            TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.SORT_BUTTON);
        }
    }

    protected void LoadFinish(GameObject iObj)
    {
        if (iObj == null)
            return;

        // A loaded object without TRoleInfoUI is destroyed rather than left in the scene. On
        // success the window is attached under the game UI system's transform and initialised with
        // TVillage.s_FriendData at the zero vector.
        TRoleInfoUI tWindow = iObj.GetComponent<TRoleInfoUI>();
        if (tWindow != null)
        {
            TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform); 
            tWindow.Initial(TVillage.s_FriendData, Vector3.zero);
        }
        else
        {
            Destroy(iObj);
        }             
    }
}
