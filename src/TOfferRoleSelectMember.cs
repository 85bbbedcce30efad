/*
 * Shows one owned member in the offer-role picker and tells a short tap from a long press. Initial
 * fills the labels and sprites from the member and its role data. OnPress records the press time
 * and enables the component, so Update can load the RoleInfo prefab once the hold lasts
 * TGlobal.s_PRESS_TIME; LoadFinish then places that prefab. A shorter tap reaches OnClick, which
 * stores the member in the static s_SelectOfferRole and opens the OFFER_ROLE_CHECK mask. It does
 * not do this for the member that is already the player's offer role. A drag cancels the pending
 * press.
 */
using UnityEngine;

public class TOfferRoleSelectMember : MonoBehaviour
{
    #region Variable Defind
    protected const float PRESS_TIME = 1.0f;
    /// <summary>
    /// Shared by all instances: the member chosen by the last short tap. It is set just before the
    /// OFFER_ROLE_CHECK mask opens and is not cleared here.
    /// </summary>
    public static TPlayerData.TMember s_SelectOfferRole = null;
    #endregion

    #region Extern Variable Defind
    /// <summary>
    /// 用來計算長度的註冊
    /// </summary>
    public UIWidget m_Widget;

    /// <summary>
    /// 顯示此怪物的等級
    /// </summary>
    public UILabel m_Level;

    /// <summary>
    /// 顯示此怪物的狀態
    /// </summary>
    public UILabel m_Status;

    /// <summary>
    /// 此怪物的頭像
    /// </summary>
    public UISprite m_Head;

    /// <summary>
    /// 此怪物的外框
    /// </summary>
    public UISprite m_Frame;

    /// <summary>
    /// 背圖
    /// </summary>
    public UIButton m_Button;

    /// <summary>
    /// 背景遮罩
    /// </summary>
    public GameObject m_Mask;

    /// <summary>
    /// 顯示此怪物的CD值
    /// </summary>
    public UILabel m_CDLabel;

    /// <summary>
    /// 顯示此怪物的符號
    /// </summary>
    public UISprite m_Symbol1;

    /// <summary>
    /// 是否是最愛
    /// </summary>
    public UISprite m_Favorite;

    /// <summary>
    /// 顯示上半部的資料
    /// </summary>
    public GameObject m_DataRoot;
    #endregion

    #region Normalization Funciton
    public TPlayerData.TMember Member
    {
        get { return m_PlayerMember; }
    }
    public TRoleDataCenter.TRoleData RoleData
    {
        get { return m_RoleData; }
    }
    #endregion

    #region Unity Funciton
    private void Awake()
    {
        // Starts disabled so that Update runs only between a press and its release, drag or
        // long-press trigger.
        enabled = false;
    }
    private void Update()
    {
        // Long-press path: the info prefab loads while the finger is still down. Clearing
        // m_IsPress makes the OnClick that follows do nothing, so the popup opens once.
        if ((m_IsPress == true) && ((Time.time - m_Timer) >= TGlobal.s_PRESS_TIME))
        {
            TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadFinish, "Load Prefab", true);
            m_IsPress = false;
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
            enabled = false;
        }
    }
    #endregion

    #region Public Function
    /// <summary>
    /// 初始角色
    /// </summary>
    /// <param name="iMonster"></param>
    public void Initial(TPlayerData.TMember iMonster)
    {
        // A null member, or a data index with no role data, leaves the display and m_PlayerMember
        // unchanged.
        if (iMonster == null) return;

        m_RoleData = TRoleDataCenter.Instance.GetData(iMonster.m_DataIndex);
        if (m_RoleData == null) return;
        m_PlayerMember = iMonster;

        if (m_Level != null)
        {
            m_Level.text = TTools.LevelLabel(m_PlayerMember.m_Level, m_RoleData, iMonster);
        }

        if (m_Frame != null)
        {
            m_Frame.spriteName = TTools.AttributeToFrameSpriteNameLarge(m_RoleData.Property1);
            m_Frame.MakePixelPerfect();
        }


        if (m_Head != null)
        {
            UIAtlas iAtlas = TGameInitial.GetHeadAtlas(m_RoleData.Rare);
            if (iAtlas != null) m_Head.atlas = iAtlas;
            m_Head.spriteName = m_RoleData.DataID;
            m_Head.width = TGlobal.s_HeadPicWidth;
            m_Head.height = TGlobal.s_HeadPicHeight;
        }

        if (m_Status != null)
        {
            // Reference comparison. The member that is already the player's offer role gets the
            // USED label and the mask.
            if (m_PlayerMember == TPlayer.Instance.PlayerData.m_OfferRoleMember)
            {
                m_Status.gameObject.SetActive(true);
                m_Status.text = "USED";
                m_Mask.SetActive(true);
            }
            else
            {
                m_Status.gameObject.SetActive(false);
                m_Mask.SetActive(false);
            }
        }

        if (m_Favorite != null)
        {
            if (TCoreTools.Has(m_PlayerMember.e_Status, TPlayerData.STATUS_TYPE.FAVORITE))
            {
                m_Favorite.gameObject.SetActive(true);
            }
            else
            {
                m_Favorite.gameObject.SetActive(false);
            }
        }

        // The CD label shows the role's ActionRound, and the symbol sprite is chosen from Rune1.
        m_CDLabel.text = m_RoleData.ActionRound.ToString();
        m_Symbol1.spriteName = TTools.NumberToSymbolBoard(m_RoleData.Rune1);
    }
    #endregion

    #region Private Function
    /// <summary>
    /// NGUI sends true on touch down and false on release. Release only disables Update and keeps
    /// m_IsPress set, so the OnClick that follows can still measure the hold.
    /// </summary>
    private void OnPress(bool iIsPress)
    {
        if (iIsPress == true)
        {
            m_IsPress = true;
            m_Timer = Time.time;
            enabled = true;
        }
        else
        {
            enabled = false;
        }
    }
    private void OnClick()
    {
        if (m_IsPress == true)
        {
            // Covers a hold that crossed the threshold after the last Update ran, so the
            // long-press action runs here instead.
            if ((Time.time - m_Timer) >= TGlobal.s_PRESS_TIME)
            {
                TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadFinish, "Load Prefab", true);
                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
            }
            else
            {
                // Tapping the current offer role only plays the sound.
                if (m_PlayerMember == TPlayer.Instance.PlayerData.m_OfferRoleMember)
                {
                }
                else
                {
                    s_SelectOfferRole = m_PlayerMember;
                    TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.OFFER_ROLE_CHECK, null);
                }
                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
            }

            m_IsPress = false;
            enabled = false;
        }
    }

    /// <summary>
    /// Any drag cancels the pending press, so scrolling the list neither opens the info popup nor
    /// selects the member.
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        m_IsPress = false;
        enabled = false;
    }
    /// <summary>
    /// Parents the loaded RoleInfo under the game UI root. It is initialised with this member and
    /// with this item's local position plus the frame panel's local position. An object without
    /// TRoleInfoUI is destroyed.
    /// </summary>
    protected void LoadFinish(GameObject iObj)
    {
        if (iObj == null) return;
        TRoleInfoUI iRoleInfoUI = iObj.GetComponent<TRoleInfoUI>();
        if (iRoleInfoUI != null)
        {
            TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);
            iRoleInfoUI.Initial(m_PlayerMember,
                                this.transform.localPosition + m_Frame.panel.transform.localPosition);
        }
        else
        {
            Destroy(iObj);
        }
    }

    /// <summary>
    /// 設定最愛
    /// </summary>
    /// <param name="iMonster"></param>
    public void SetFavorite(TPlayerData.TMember iMonster)
    {
        if (m_Favorite != null)
        {
            // Only refreshes the favourite icon from the given member's FAVORITE flag;
            // m_PlayerMember is not changed.
            bool iIs = TCoreTools.Has(iMonster.e_Status, TPlayerData.STATUS_TYPE.FAVORITE);
            m_Favorite.gameObject.SetActive(iIs);
        }
    }

    /// <summary>
    /// 切換資料顯示
    /// </summary>
    public void SwitchVisible(bool iIsVisible)
    {
        m_DataRoot.SetActive(iIsVisible);
        // Hiding also disables the component, which stops any pending long-press check in Update.
        enabled = iIsVisible;
    }
    #endregion

    protected TPlayerData.TMember m_PlayerMember = null;
    protected TRoleDataCenter.TRoleData m_RoleData = null;
    protected bool m_IsPress = false;
    /// <summary>
    /// Time.time at the moment of touch down; Update and OnClick both subtract it to get the hold
    /// length.
    /// </summary>
    protected float m_Timer = 0.0f;
}
