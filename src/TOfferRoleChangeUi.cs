/*
 * Shows a confirmation panel for the support role picked in the selection list
 * (TOfferRoleSelectMember.s_SelectOfferRole), and lets the player inspect it, adopt it or back
 * out. Awake fills the labels and sprites from that selection and from its TRoleDataCenter entry.
 * FadeIn and FadeOut animate the panel's alpha and keep the shared TMaskUI.s_IsCanInput gate
 * closed meanwhile; the finish callbacks reopen it. Every button handler returns early while that
 * gate is closed, so clicks during a fade are dropped. Every exit goes through TMaskUI with the
 * OFFER_ROLE_CHECK mask type, and FadeOutFinish finally removes that entry.
 */
using UnityEngine;
using Fenvelin.Network;
using Fenvelin.Network.T2048;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TOfferRoleChangeUI : MonoBehaviour          // 助戰角色切換檢視介面
{
    public UILabel      m_RoleName;     // 助戰角色名稱
    public UILabel      m_CDValue;      // CD值
    public UILabel      m_HPValue;      // HP值
    public UILabel      m_AtkValue;     // 攻擊值
    public UILabel      m_Level;        // 等級
    public UISprite     m_HeadFrame;    // 頭像外框
    public UISprite     m_HeadPic;      // 頭像圖片
    public UISprite     m_Symbol1;      // 符文
    public UIPanel      m_Panel;        // 總面板
    public UISprite     m_Race;         // 種族表示圖
    /// <summary>
    /// Static role record looked up by the selected entry's m_DataIndex. The HP, attack and level
    /// shown come from the selected entry itself, not from this record.
    /// </summary>
    protected TRoleDataCenter.TRoleData m_SelectOfferRoleData;    // 選擇的助戰角色資料


    // 初始化
    private void Awake()
    {
        // Awake runs once per component instance, so the panel shows the role that was selected
        // when it was created. A later change of selection is not picked up here.
        m_SelectOfferRoleData = TRoleDataCenter.Instance.GetData(TOfferRoleSelectMember.s_SelectOfferRole.m_DataIndex);
        // When no record exists for the index, the method stops before touching any widget, so
        // every widget keeps its authored content.
        if (m_SelectOfferRoleData == null)
        {
            return;
        }
        m_RoleName.text             = m_SelectOfferRoleData.Name;                                                   // 名字
        m_CDValue.text              = m_SelectOfferRoleData.ActionRound.ToString();                                 // 出手CD值
        m_HeadFrame.spriteName      = TTools.AttributeToFrameSpriteName(m_SelectOfferRoleData.Property1);           // 頭像外框
        // The head atlas depends on rarity. When none is returned, the sprite keeps its current
        // atlas but still gets the DataID sprite name below.
        UIAtlas atlas = TGameInitial.GetHeadAtlas(m_SelectOfferRoleData.Rare);
        if (atlas != null)
        {
            m_HeadPic.atlas = atlas;
        }
        m_HeadPic.spriteName        = m_SelectOfferRoleData.DataID;                                                 // 頭像
        m_Symbol1.spriteName        = TTools.NumberToSymbolBoard(m_SelectOfferRoleData.Rune1);                      // 第一符文
        m_HPValue.text              = TOfferRoleSelectMember.s_SelectOfferRole.m_HP.ToString();                     // 助戰角色血量
        m_AtkValue.text             = TOfferRoleSelectMember.s_SelectOfferRole.m_BaseAtk.ToString();                // 助戰角色攻擊
        // The level text is built from the selected entry's level together with the static record,
        // with null as the third argument.
        m_Level.text                = TTools.LevelLabel(TOfferRoleSelectMember.s_SelectOfferRole.m_Level,m_SelectOfferRoleData,null);              // 助戰角色等級
        m_Race.spriteName           = TTools.RaceToSpriteName2(m_SelectOfferRoleData.Race);                         // 種族表示圖
    }

    /// <summary>
    /// 進場
    /// </summary>
    public void FadeIn()
    {
        TMaskUI.s_IsCanInput = false;                                                                   // 封鎖輸入
        this.gameObject.SetActive(true);                                                                // 開啟物件

        // Tweens on the panel are killed before alpha is reset, so a fade still running on it does
        // not keep driving alpha alongside this fade-in.
        HOTween.Kill(m_Panel);                                                                          // 清除補間，避免重複HOTween異常
        m_Panel.alpha = 0.0f;                                                                           // alpha設定為0
        // FadeInFinish is handed to the blend as its callback, and that callback is the only place
        // here that reopens input after entering.
        TCoreTools.BlendingToOne(m_Panel,"alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish, null);     // 漸變淡入
    }


    /// <summary>
    /// 進場完成
    /// </summary>
    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;                                                                    // 開啟輸入
    }

    /// <summary>
    /// 退場
    /// </summary>
    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;                                                                   // 封鎖輸入
        
        // The object stays active while alpha falls. Only FadeOutFinish deactivates it and removes
        // the mask entry.
        HOTween.Kill(m_Panel);                                                                          // 清除補間，避免重複HOTween異常
        TCoreTools.BlendingToZero(m_Panel,"alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish, null); // 漸變淡出
    }

    /// <summary>
    /// 退場完成
    /// </summary>
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput            = true;                                                         // 開啟輸入
        // Deactivation happens only after the fade-out, so the panel remains visible while it
        // dims.
        this.gameObject.SetActive(false);                                                               // 關閉物件
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.OFFER_ROLE_CHECK);                              // 從MaskUI刪除
    }

    /// <summary>
    /// 查看助戰角色資料
    /// </summary>
    public void OnDetail()
    {
        if (!TMaskUI.s_IsCanInput)
        {
            return;
        }
        // The RoleInfo prefab is requested first, and this panel's mask is disabled right after
        // without waiting for LoadFinish to run.
        TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadFinish, "Load Prefab");                // 讀取角色資訊Prefab
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.OFFER_ROLE_CHECK);                                         // 關閉助戰角色UI
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);                                // 播放確認音效
    }

    /// <summary>
    /// 更換助戰角色
    /// </summary>
    public void OnChangeOfferRole()
    {
        if (!TMaskUI.s_IsCanInput)
        {
            return;
        }
        // The serial number sent below comes from the selection, so a missing selection ends the
        // handler before anything is sent or changed.
        if (TOfferRoleSelectMember.s_SelectOfferRole == null)
        {
            return;
        }
        // The server is notified, and the local player is updated at once on the next line,
        // without waiting for any reply.
        TConnectServer.Instance.SendAction(new TCSend_ChangeOfferRole(TOfferRoleSelectMember.s_SelectOfferRole.m_SerialNumber)); // 通知伺服器更換助戰角色
        TPlayer.Instance.SetOfferRole(TOfferRoleSelectMember.s_SelectOfferRole.m_SerialNumber);        // Local端資料也設定改變
        // Both resets run after the local player has changed, so the selection list and the main
        // menu read the new support role.
        TOfferRoleSelectUI.Instance.Reset();                                                            // 重置助戰角色選擇介面
        TMainMenuUI.Instance.ResetOfferRole();                                                          // 重置主選單助戰角色
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.OFFER_ROLE_CHECK);                             // 關閉助戰角色UI
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01010.ToString(), 1);                    // 播放助戰角色邀請音效
    }

    /// <summary>
    /// 取消鍵，返回上一頁
    /// </summary>
    public void OnCancel()
    {
        if (!TMaskUI.s_IsCanInput)
        {
            return;
        }
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);                // 播放取消音效
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.OFFER_ROLE_CHECK);                         // 關閉助戰角色UI
    }

    /// <summary>
    /// 角色資訊讀取完成
    /// </summary>
    /// <param name="iObj">角色資訊物件</param>
    protected void LoadFinish(GameObject iObj)
    {
        // A load that yields null shows nothing and leaves this panel's mask disabled.
        if (iObj == null)
        {
            return;
        }
        TRoleInfoUI lRoleInfoUI = iObj.GetComponent<TRoleInfoUI>();                     // 角色資訊UI
        if (lRoleInfoUI != null)
        {
            // The back type is set before the object is parented and initialised, marking the info
            // panel as opened from this confirm screen.
            lRoleInfoUI.e_BackType  = TRoleInfoUI.BACK_TYPE.OFFER_CHECK_DETAIL;         // 返回類型
            TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);   // 加到GameUISystem下
            // The info panel is initialised with the selected entry, the same one whose values
            // this panel displays.
            lRoleInfoUI.Initial(TOfferRoleSelectMember.s_SelectOfferRole, Vector3.zero); // 初始化、原點
        }
        else
        {
            // An instance without a TRoleInfoUI component is destroyed instead of being left in
            // the scene.
            GameObject.Destroy(iObj);
        }
    }
}
