/*
 * Displays the player's own current support role together with the player's name, ID and rank, and
 * offers a detail view, a jump to the role selection screen, or cancel. Every value comes from
 * TPlayer.Instance.PlayerData. Static values come from m_OfferRoleData, and level, HP and attack
 * come from m_OfferRoleMember. Fades close the shared TMaskUI.s_IsCanInput gate for the length of
 * the animation and reopen it in the finish callbacks, and each handler ignores clicks while the
 * gate is closed. All exits use the OFFER_ROLE mask type, which FadeOutFinish removes once the
 * panel is hidden.
 */
using UnityEngine;
using Fenvelin.Network;
using Fenvelin.Network.T2048;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TOfferRoleUI : MonoBehaviour           // 助戰角色UI
{
    public UILabel      m_PlayerName;               // 玩家名稱
    public UILabel      m_PlayerID;                 // 玩家ID
    public UILabel      m_RoleName;                 // 助戰角色名稱
    public UILabel      m_CDValue;                  // CD值
    public UILabel      m_HPValue;                  // HP值
    public UILabel      m_AtkValue;                 // 攻擊值
    public UILabel      m_Level;                    // 等級
    public UILabel      m_Rank;                     // 玩家階級
    public UISprite     m_HeadFrame;                // 頭像外框
    public UISprite     m_HeadPic;                  // 頭像圖片
    public UISprite     m_Symbol1;                  // 符文
    public UISprite     m_Symbol2;                  // 符文
    public UIPanel      m_Panel;                    // 總面板
    public UISprite     m_Race;                     // 種族表示圖

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        // Awake runs once per component instance, so if the player's support role changes later,
        // these widgets keep the old values until a new instance is created.
        m_PlayerName.text           = TPlayer.Instance.PlayerData.m_PlayerName;                                     // 玩家名稱
        // The raw player ID is passed through StringToDotString with 3 and ". ", and the result is
        // then prefixed with "ID:" for display.
        string lStringPlayerID      = TCoreTools.StringToDotString(TPlayer.Instance.PlayerData.m_PlayerID, 3, ". ");// 處理ID文字
        m_PlayerID.text             = "ID:" + lStringPlayerID;                                                      // 玩家ID
        m_Rank.text                 = TPlayer.Instance.PlayerData.m_Rank.ToString();                                // 階級
        // Name, CD, frame, head, rune and race come from the static data record m_OfferRoleData.
        m_RoleName.text             = TPlayer.Instance.PlayerData.m_OfferRoleData.Name;                             // 助戰角色名稱
        m_CDValue.text              = TPlayer.Instance.PlayerData.m_OfferRoleData.ActionRound.ToString();           // 出手CD值
        m_HeadFrame.spriteName      = TTools.AttributeToFrameSpriteName(TPlayer.Instance.PlayerData.m_OfferRoleData.Property1);           // 頭像外框
        // The atlas is chosen by rarity. If none is returned, the head sprite keeps its current
        // atlas but still takes the DataID sprite name.
        UIAtlas atlas = TGameInitial.GetHeadAtlas(TPlayer.Instance.PlayerData.m_OfferRoleData.Rare);
        if (atlas != null)
        {
            m_HeadPic.atlas = atlas;
        }
        m_HeadPic.spriteName        = TPlayer.Instance.PlayerData.m_OfferRoleData.DataID;                           // 頭像
        m_Symbol1.spriteName        = TTools.NumberToSymbolBoard(TPlayer.Instance.PlayerData.m_OfferRoleData.Rune1);// 第一符文
        // HP, attack and level come from the owned member entry, not from the static record.
        m_HPValue.text              = TPlayer.Instance.PlayerData.m_OfferRoleMember.m_HP.ToString();                // 助戰角色血量
        m_AtkValue.text             = TPlayer.Instance.PlayerData.m_OfferRoleMember.m_BaseAtk.ToString();           // 助戰角色攻擊
        // The level text combines the member's level with the static record, with null as the
        // third argument.
        m_Level.text                = TTools.LevelLabel(TPlayer.Instance.PlayerData.m_OfferRoleMember.m_Level,TPlayer.Instance.PlayerData.m_OfferRoleData,null);             // 助戰角色等級
        m_Race.spriteName           = TTools.RaceToSpriteName2(TPlayer.Instance.PlayerData.m_OfferRoleData.Race);   // 種族表示圖
    }

    /// <summary>
    /// 進場
    /// </summary>
    public void FadeIn()
    {
        TMaskUI.s_IsCanInput = false;                                                                   // 封鎖輸入
        this.gameObject.SetActive(true);                                                                // 開啟物件

        // Killing the panel's tweens before zeroing alpha stops a fade still in progress from
        // competing with this fade-in.
        HOTween.Kill(m_Panel);                                                                          // 清除補間，避免重複HOTween異常
        m_Panel.alpha = 0.0f;                                                                           // alpha設定為0
        // FadeInFinish is the callback that reopens input once the panel is fully shown.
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
        
        HOTween.Kill(m_Panel);                                                                          // 清除補間，避免重複HOTween異常
        // The object stays active through the fade. FadeOutFinish later hides it and removes the
        // OFFER_ROLE entry.
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish, null); // 漸變淡出
    }

    /// <summary>
    /// 退場完成
    /// </summary>
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput            = true;                                                         // 開啟輸入
        this.gameObject.SetActive(false);                                                               // 關閉物件
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.OFFER_ROLE);                                    // 從MaskUI刪除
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
        // The detail prefab load starts before this panel's mask is disabled, and neither step
        // waits for the other.
        TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadFinish, "Load Prefab");                // 讀取角色資訊Prefab
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.OFFER_ROLE);                                               // 關閉助戰角色UI
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);                                // 播放確認音效
    }

    /// <summary>
    /// 前往更換助戰角色
    /// </summary>
    public void OnChangeOfferRole()
    {
        if (!TMaskUI.s_IsCanInput)
        {
            return;
        }
        // Nothing about the support role changes here. The handler only routes to the selection
        // screen and then closes this panel.
        TMainMenuUI.Instance.DirectToOfferRoleSelect();
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.OFFER_ROLE);                                               // 關閉助戰角色UI
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);                                // 播放確認音效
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
        // Cancel only disables the mask and plays the cancel sound. No player data is touched.
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.OFFER_ROLE);                                               // 關閉助戰角色UI
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);                                // 播放取消音效
    }

    /// <summary>
    /// 角色資訊讀取完成
    /// </summary>
    /// <param name="iObj">角色資訊物件</param>
    protected void LoadFinish(GameObject iObj)
    {
        if (iObj == null)
        {
            return;
        }
        TRoleInfoUI lRoleInfoUI = iObj.GetComponent<TRoleInfoUI>();                     // 角色資訊UI
        if (lRoleInfoUI != null)
        {
            // OFFER_DETAIL marks the info panel as opened from this view, distinct from the
            // OFFER_CHECK_DETAIL used by the confirm panel.
            lRoleInfoUI.e_BackType      = TRoleInfoUI.BACK_TYPE.OFFER_DETAIL;            // 返回類型
            TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);   // 加到GameUISystem下
            // The info panel receives the player's own member entry, matching what this panel
            // displays.
            lRoleInfoUI.Initial(TPlayer.Instance.PlayerData.m_OfferRoleMember, Vector3.zero);              // 初始化、原點
        }
        else
        {
            // A loaded object lacking TRoleInfoUI is destroyed rather than left orphaned in the
            // scene.
            GameObject.Destroy(iObj);
        }
    }
}
