/*
 * Shows one player member as a head icon in a backpack or team list and turns taps and long
 * presses into team edits or a role-info popup. Initial looks up role data and fills the level,
 * favorite, frame, head, cooldown, rune symbol and NEW status. OnPress starts a timer that Update
 * checks each frame, opening the info popup once TGlobal.s_PRESS_TIME has passed. OnClick then
 * tells short taps from long presses through m_LongPressFired. MarkUp and Cancel show or hide the
 * selection mask, which OnClick reads to choose between adding and removing a member.
 */
using UnityEngine;


public class TMemberHeadInfo : MonoBehaviour
{
    public enum UI_TYPE
    {
        BACKBAG,
        TEAM,
        NONE,
    }

    /// <summary>
    /// Only TEAM icons act on short taps. Any icon opens the info popup on a long press.
    /// </summary>
    public UI_TYPE e_UIType;

    public UIWidget m_Group;

    public UILabel m_Level;

    public UILabel m_Status;

    public UISprite m_Head;

    public UISprite m_Favorite;

    public UISprite m_Frame;

    public GameObject m_SelectGroup;

    public UILabel m_SelectNumber;

    public GameObject m_Mask;

    public UILabel m_CDLabel;

    public UISprite m_Symbol1;

    public GameObject m_DataRoot;

    protected TPlayerData.TMember m_PlayerMember;

    protected TRoleDataCenter.TRoleData m_RoleData;

    public TPlayerData.TMember Member
    {
        get { return m_PlayerMember; }
    }

    /// <summary>
    /// Time.time when the press began, compared against TGlobal.s_PRESS_TIME.
    /// </summary>
    protected float m_Timer;

    protected bool m_IsPress;

    /// <summary>
    /// Set when Update opens the popup during a hold, so the release click that follows is
    /// swallowed instead of also editing the team.
    /// </summary>
    private bool m_LongPressFired;

    void Awake()
    {

    }

    public void Initial(TPlayerData.TMember iMonster)
    {
        // On a null member or missing role data the icon is left untouched and m_PlayerMember
        // stays unset. MarkUp, Cancel and the click handlers, which read the member, need a
        // successful Initial first.
        if (iMonster == null)
        {
            return;
        }

        m_RoleData = TRoleDataCenter.Instance.GetData(iMonster.m_DataIndex);
        if (m_RoleData == null)
        {
            return;
        }

        // While the tutorial is unfinished, scroll dragging is disabled. m_Group must carry a
        // UIDragScrollView for this line.
        if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
        {
            UIDragScrollView scrollview = m_Group.GetComponent<UIDragScrollView>();
            scrollview.enabled = false;
        }

        m_PlayerMember = iMonster;

        if (m_Level != null)
        {
            m_Level.text = TTools.LevelLabel(m_PlayerMember.m_Level, m_RoleData, iMonster);
        }

        if (m_Favorite != null)
        {
            bool flag = m_PlayerMember.e_Status.Has(TPlayerData.STATUS_TYPE.FAVORITE);
            m_Favorite.gameObject.SetActive(flag);
        }

        if (m_Frame != null)
        {
            m_Frame.spriteName = TTools.AttributeToFrameSpriteNameLarge(m_RoleData.Property1);
            m_Frame.MakePixelPerfect();
        }

        if (m_Head != null)
        {
            UIAtlas atlas = TGameInitial.GetHeadAtlas(m_RoleData.Rare);
            if (atlas != null)
            {
                m_Head.atlas = atlas;
            }
            m_Head.spriteName = m_RoleData.DataID;
            m_Head.width = TGlobal.s_HeadPicWidth;
            m_Head.height = TGlobal.s_HeadPicHeight;
        }

        // Unlike the widgets above, these are used without null checks, so they must be assigned.
        m_CDLabel.text = m_RoleData.ActionRound.ToString();
        m_Symbol1.spriteName = TTools.NumberToSymbolBoard(m_RoleData.Rune1);

        m_SelectGroup.SetActive(false);
        m_Mask.SetActive(false);

        // The key is "RoleSN" plus the serial number, for example "RoleSN42". A stored 1 marks the
        // member as new and shows a NEW label with a yellow gradient.
        if (PlayerPrefs.GetInt("RoleSN" + m_PlayerMember.m_SerialNumber.ToString(), 0) == 1)
        {
            m_Status.gameObject.SetActive(true);
            m_Status.text = "NEW";
            m_Status.gradientBottom = Color.yellow;
        }
    }

    void Update()
    {      
        // Fires at most once per press because m_IsPress is cleared here. A drag also clears it,
        // which cancels the long press.
        if(m_IsPress && Time.time - m_Timer >= TGlobal.s_PRESS_TIME)
        {
            TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadFinish, "Load Prefab");

            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString());
            m_IsPress = false;
            m_LongPressFired = true;
        }

        if(TTeamUI.Instance != null)
        {
            // The status label's alpha follows the team screen's shared fade value whenever that
            // screen exists.
            m_Status.alpha = TTeamUI.Instance.m_RoleStatusFadeValue;
        }
    }

    void OnPress(bool iIsPress)
    {
        // During any unfinished tutorial presses are ignored, so m_IsPress stays false and a long
        // press can never open the popup.
        if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
        {
            return;
        }

        if (iIsPress)
        {
            m_IsPress = true;
            m_LongPressFired = false;
            m_Timer = Time.time;            
        }
        else
        {

        }
    }

    void OnClick()
    {
        // In the second tutorial, clicks bypass press handling. At step TUTORIAL_45 a TEAM icon
        // edits the team, and at that step input is re-enabled and the tutorial advances for any
        // icon. Every click here plays SE01003 and returns.
        if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2 && TTutorial2.Instance != null)
        {
            if (TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_45)
            {
                if (e_UIType == UI_TYPE.TEAM)
                {
                    if (TTeamUI.Instance == null)
                    {
                        return;
                    }

                    if (TTeamUI.se_EditorMode == TTeamUI.EDITOR_MODE.SINGLE)
                    {
                        TTeamUI.Instance.SelectMemberToTeam(m_PlayerMember);
                        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01010.ToString());
                    }
                    else
                    {
                        if (m_Mask.activeSelf == true)
                        {
                            TTeamUI.Instance.OnRemove(m_PlayerMember);
                        }
                        else
                        {
                            TTeamUI.Instance.SelectMemberToTeam(m_PlayerMember);
                            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01010.ToString());
                        }
                    }
                }

                TMaskUI.s_IsCanInput = true;
                TTutorial2.Instance.Next();

            }

            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString());
            return;
        }

        // The click that follows a popup opened by Update only resets the flag.
        if (m_LongPressFired)
        {
            m_LongPressFired = false;
            return;
        }

        if (m_IsPress)
        {            
            // Handles a release that arrives after the hold time but before Update noticed it, so
            // the popup still opens exactly once.
            if(Time.time - m_Timer >= TGlobal.s_PRESS_TIME)
            {
                TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadFinish, "Load Prefab");
                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString());
            }
            else
            {
                if (e_UIType == UI_TYPE.TEAM)
                {
                    if (TTeamUI.Instance == null)
                    {
                        return;
                    }

                    if (TTeamUI.se_EditorMode == TTeamUI.EDITOR_MODE.SINGLE)
                    {
                        if (m_Mask.activeSelf == true)
                        {
                            // In single mode a masked icon is removed only if it is the current
                            // single selection. Taps on other masked icons do nothing.
                            if(TTeamUI.Instance.SingleSelectMember.m_SerialNumber == m_PlayerMember.m_SerialNumber)
                            {
                                TTeamUI.Instance.OnRemove(m_PlayerMember);
                            }
                        }
                        else
                        {
                            TTeamUI.Instance.SelectMemberToTeam(m_PlayerMember);
                        }
                    }
                    else
                    {
                        if (m_Mask.activeSelf == true)
                        {
                            TTeamUI.Instance.OnRemove(m_PlayerMember);
                        }
                        else
                        {
                            TTeamUI.Instance.SelectMemberToTeam(m_PlayerMember);
                        }
                    }

                    TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01010.ToString());
                }
            }
        }
        else
        {
            // Reached when no press was recorded, for example after a drag or during an unfinished
            // tutorial other than TUTORIAL_2. In multi mode this branch always adds and never
            // removes.
            if (e_UIType == UI_TYPE.TEAM)
            {
                if (TTeamUI.Instance == null)
                {
                    return;
                }

                if (TTeamUI.se_EditorMode == TTeamUI.EDITOR_MODE.SINGLE)
                {
                    if (m_Mask.activeSelf == true)
                    {
                        if (TTeamUI.Instance.SingleSelectMember.m_SerialNumber == m_PlayerMember.m_SerialNumber)
                        {
                            TTeamUI.Instance.OnRemove(m_PlayerMember);
                        }
                    }
                    else
                    {
                        TTeamUI.Instance.SelectMemberToTeam(m_PlayerMember);
                    }
                }
                else
                {
                    TTeamUI.Instance.SelectMemberToTeam(m_PlayerMember);
                }

                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01010.ToString());
            }
        }
        // Ending the press here stops Update from opening the popup after the click.
        m_IsPress = false;
    }

    void OnDrag(Vector2 delta)
    {
        m_IsPress = false;
    }

    protected void LoadFinish(GameObject iObj)
    {
        if (iObj == null)
        {
            return;
        }

        TRoleInfoUI ui = iObj.GetComponent<TRoleInfoUI>();
        if (ui != null)
        {
            TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);
            // The popup is parented under the game UI root and placed at this icon's local
            // position plus its panel's local position.
            ui.Initial(m_PlayerMember, transform.localPosition + m_Frame.panel.transform.localPosition); 
        }
        else
        {
            // A loaded object without a TRoleInfoUI is destroyed rather than shown.
            Destroy(iObj);
        }
    }

    public void MarkUp(TGlobalEnum.MEMBER_TYPE iMemberType)
    {
        m_SelectGroup.SetActive(true);
        m_Mask.SetActive(true);
        // The status is hidden unless the member is flagged NEW, so a NEW label stays visible
        // while the member is selected.
        if (PlayerPrefs.GetInt("RoleSN" + m_PlayerMember.m_SerialNumber.ToString(), 0) == 0)
        {
            m_Status.gameObject.SetActive(false);
        }

        // Slot numbers are shown one-based: a MEMBER_TYPE value of 0 displays "1".
        m_SelectNumber.text = ((int)iMemberType + 1).ToString();
    }


    public void Cancel()
    {
        m_SelectGroup.SetActive(false);
        m_Mask.SetActive(false);
        if (PlayerPrefs.GetInt("RoleSN" + m_PlayerMember.m_SerialNumber.ToString(), 0) == 0)
        {
            m_Status.gameObject.SetActive(false);
        }
    }

    public void SetFavorite(TPlayerData.TMember iMonster)
    {
        if (m_Favorite != null)
        {
            bool flag = iMonster.e_Status.Has(TPlayerData.STATUS_TYPE.FAVORITE);
            m_Favorite.gameObject.SetActive(flag);
        }
    }
}
