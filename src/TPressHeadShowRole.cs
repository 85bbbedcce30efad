/*
 * Opens a role card when the player holds a finger on a hero head, and handles taps on the same
 * head. One of the Initial methods picks a display mode and stores the matching data. OnPress,
 * OnDrag and OnClick then move e_Type between PRESS, DRAG and CLICK. FixedUpdate loads the
 * RoleInfo prefab once a press has lasted long enough, and LoadFinish fills the card from the
 * stored data only if the press is still active. The static s_IsGetInfo is shared by every head,
 * so that the click that arrives on release after a card has opened is ignored.
 */
using UnityEngine;
using Fenvelin.Network.T2048;


/// <summary>
/// Show Role Card when user press role head
/// 當使用者長按英雄頭像時顯示該英雄角色卡
/// </summary>
public class TPressHeadShowRole : MonoBehaviour
{
    //----------------------------------------------
    // Defines
    //----------------------------------------------
    public enum BUTTON_TYPE
    {
        /// <summary>
        /// NONE is the idle state that LoadFinish and LoadMsgPageFinish return to. Only PRESS lets
        /// FixedUpdate open a card, so CLICK or DRAG both cancel a pending long press.
        /// </summary>
        NONE = 0,
        PRESS,
        CLICK,
        DRAG,

        MAX,
    }

    public enum STATUS_TYPE
    {
        PLAYER_MEMBER = 0,          // 玩家自己隊伍的角色
        BATTLE_FRIEND,              // 推薦的好友
        OFFLINE_FRIEND,             // 讀檔得來的好友
        FRIEND_LIST,                // 已有的好友
        LEADER,                     // 隊長
        ROLE,                       // 透過角色資料顯示
        MATERIALS_MSG,
        GACHA,                      // 抽到的英雄

        MAX,
    }

    /// <summary>
    /// Per-event drag distance, checked on each axis separately: a delta of (12, 3) turns a press
    /// into DRAG, while (9, 9) does not.
    /// </summary>
    protected const float    MOVE_RANGE = 10.0f;

    //----------------------------------------------
    // Declare
    //----------------------------------------------
    public static bool s_IsGetInfo = false;

    protected BUTTON_TYPE            e_Type;
    /// <summary>
    /// Time.time of the latest press-down; FixedUpdate measures the hold length from it.
    /// </summary>
    protected float                  m_Time;

    // 不同模式
    protected STATUS_TYPE            e_StatusType;

    // 玩家自己隊伍成員
    protected TPlayerData.TMember           m_MemberData;

    // 推薦好友資料
    protected TBattleFriend                m_BattleFriend;

    // 讀檔得到的好友資料
    protected TFriendDataCenter.TFriendData m_FriendCenterData;

    // 已有好友資料
    protected TPlayerData.TFriendData       m_PlayerFriendData;

    // 一般英雄資料
    protected TRoleDataCenter.TRoleData     m_RoleData;
    protected int                           m_SkillLevel;
    protected int                           m_Level;
    protected bool                          m_IsShowStory;
    protected bool                          m_IsShowPassiveSkill;

    //----------------------------------------------
    // Private
    //----------------------------------------------
    void OnDestroy()
    {
        // The flag is static, so a destroyed head must not leave it set for the heads that remain.
        s_IsGetInfo = false;
    }

    //----------------------------------------------
    public void OnlineFriendInitial(TBattleFriend iFriendList)
    {
        e_StatusType = STATUS_TYPE.BATTLE_FRIEND;
        m_BattleFriend = iFriendList;
    }

    //----------------------------------------------
    public void OfflineFriendInitial(TFriendDataCenter.TFriendData iFriendData)
    {
        e_StatusType = STATUS_TYPE.OFFLINE_FRIEND;
        m_FriendCenterData = iFriendData;
    }

    //----------------------------------------------
    public void PlayerMemberInitial(TPlayerData.TMember iMember, STATUS_TYPE ieType)
    {
        // The caller chooses the mode here, so this is also how a LEADER head is set up;
        // LoadFinish feeds m_MemberData to the card for both PLAYER_MEMBER and LEADER.
        e_StatusType = ieType;
        m_MemberData = iMember;
    }

    //----------------------------------------------
    public void FriendInitial(TPlayerData.TFriendData iFriendData)
    {
        e_StatusType = STATUS_TYPE.FRIEND_LIST;
        m_PlayerFriendData = iFriendData;
    }

    //----------------------------------------------
    public void RoleInitial(TRoleDataCenter.TRoleData iRoleData, STATUS_TYPE ie_StatusType = STATUS_TYPE.ROLE, int iSkillLevel = 1, int iLevel = 1, bool iIsShowStory = false, bool iIsShowPassiveSkill = false)
    {
        // MATERIALS_MSG heads are also set up through this method, since LoadMsgPageFinish needs
        // m_RoleData.
        e_StatusType = ie_StatusType;
        m_RoleData = iRoleData;
        m_SkillLevel = iSkillLevel;
        m_Level = iLevel;
        m_IsShowStory = iIsShowStory;
        m_IsShowPassiveSkill = iIsShowPassiveSkill;
    }

    //----------------------------------------------
    public void Clear()
    {
        // MAX matches none of the modes that OnClick or LoadFinish act on. Only the role-mode
        // fields are reset; the member and friend references kept by the other initializers are
        // left as they were.
        e_StatusType = STATUS_TYPE.MAX;
        m_RoleData = null;
        m_SkillLevel = 1;
        m_Level = 1;
        m_IsShowStory = false;
        m_IsShowPassiveSkill = false;
    }

    //----------------------------------------------
    protected void FixedUpdate()
    {
        // The check runs every physics step for as long as e_Type stays PRESS, and the load starts
        // once the hold reaches TGlobal.s_PRESS_TIME seconds. It is LoadFinish, a click or a drag
        // changing e_Type that ends the requests. Material heads never open a card by holding.
        if (e_Type == BUTTON_TYPE.PRESS                             &&
            Time.time - m_Time >= TGlobal.s_PRESS_TIME              &&
            e_StatusType != STATUS_TYPE.MATERIALS_MSG)
        {           
            // Show Role Card
            TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty,
                                                    LoadFinish, "Load Prefab",
                                                    true);             
        }       
    }

    //----------------------------------------------
    protected void OnPress(bool iIsPress)
    {
        if (iIsPress == true)
        {
            e_Type = BUTTON_TYPE.PRESS;
            m_Time = Time.time;
            // A new press clears the shared flag so this head can open its own card.
            s_IsGetInfo = false;
        }
    }

    //----------------------------------------------
    protected void OnClick()
    {
        e_Type = BUTTON_TYPE.CLICK;

        // A long press that already opened a card also ends in a click on release; the flag stops
        // that click from running the leader or material actions as well.
        if (s_IsGetInfo == true)
        {
            return;
        }

        // 當是隊長自己時
        if (e_StatusType == STATUS_TYPE.LEADER && TMainMenuUI.Instance != null)
        {
            // Open Formation Page
            TMainMenuUI.Instance.OnOfferRole();
        }

        // Show Materials Msg
        if (e_StatusType == STATUS_TYPE.MATERIALS_MSG)
        {           
            LoadMsgPageFinish();            
        }   
    }

    //----------------------------------------------
    protected void OnDrag(Vector2 delta)
    {
        if (delta.x >= MOVE_RANGE || delta.x <= -MOVE_RANGE ||
            delta.y >= MOVE_RANGE || delta.y <= -MOVE_RANGE)
        {
            e_Type = BUTTON_TYPE.DRAG;
        }
    }

    //----------------------------------------------
    protected void LoadMsgPageFinish()
    {
        // Only a head set up through RoleInitial has role data to show; without it nothing happens
        // and the flag stays clear.
        if (m_RoleData == null)
        {
            return;
        }

        // Marks the info as shown, so a further click is ignored until the next press clears the
        // flag.
        s_IsGetInfo = true;

        // 指定種類為「素材功能資訊」、指定角色ID
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.MATERIALS_MSG, m_RoleData.DataID);

        e_Type = BUTTON_TYPE.NONE;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
    }

    //----------------------------------------------
    protected void LoadFinish(GameObject iObj)
    {
        if (iObj == null)
        {
            return;
        }

        TRoleInfoUI Obj = iObj.GetComponent<TRoleInfoUI>();
        // Show
        if (e_Type == BUTTON_TYPE.PRESS)
        {
            if (Obj != null)
            {
                // The card is parented under the game UI root and receives the head's position in
                // the UI camera's viewport coordinates.
                TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);

                Vector3 aTemp = TSystem.Instance.m_GameUICamera.WorldToViewportPoint(this.transform.position);

                if (e_StatusType == STATUS_TYPE.PLAYER_MEMBER ||
                    e_StatusType == STATUS_TYPE.LEADER)
                {
                    Obj.Initial(m_MemberData, aTemp);
                }                
                else if (e_StatusType == STATUS_TYPE.BATTLE_FRIEND)
                {
                    Obj.Initial(m_BattleFriend, aTemp);
                }
                else if (e_StatusType == STATUS_TYPE.OFFLINE_FRIEND)
                {
                    Obj.Initial(m_FriendCenterData, aTemp);
                }
                else if (e_StatusType == STATUS_TYPE.FRIEND_LIST)
                {
                    Obj.Initial(m_PlayerFriendData, aTemp);
                }
                else if (e_StatusType == STATUS_TYPE.ROLE)
                {
                    // The back type is set before Initial; ROLE cards pass false as the last
                    // argument, while GACHA cards pass true.
                    Obj.e_BackType = TRoleInfoUI.BACK_TYPE.ROLE_COMMON;
                    Obj.Initial(m_RoleData, aTemp, m_SkillLevel, m_Level, false);

                    // Hide Leaderboard UI
                    if(TLeaderboardRewardUI.Instance != null)
                    {
                        TLeaderboardRewardUI.Instance.Hide();
                    }
                }
                // 抽到的英雄資料
                else if (e_StatusType == STATUS_TYPE.GACHA)
                {
                    Obj.e_BackType = TRoleInfoUI.BACK_TYPE.GACHA;
                    Obj.Initial(m_RoleData, aTemp, m_SkillLevel, m_Level, true);                    

                    // Opening a card over a gacha result also disables the player's super collider
                    // and hides the gacha effect.
                    if(TPlayer.s_SuperColliderCollider != null)
                        TPlayer.s_SuperColliderCollider.enabled = false;

                    if (TGachaEffect2.Instance != null)
                        TGachaEffect2.Instance.Hide();
                }

                // Set only when a card was actually filled, so the release click that follows is
                // ignored.
                s_IsGetInfo = true;
            }
            else
            {
                // A prefab without TRoleInfoUI is discarded, but e_Type is still reset below, so
                // FixedUpdate stops requesting it.
                Destroy(iObj);
            }

            e_Type = BUTTON_TYPE.NONE;
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
        }
        // Destroy
        else
        {
            // The press ended with a click or drag before loading finished, so the loaded card is
            // thrown away.
            Destroy(iObj);
        }
    }
}
