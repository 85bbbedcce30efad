/*
 * Runs the confirm-and-send flow for spending rank points on one reward described by
 * TPointActivity.s_ExchangeData. FadeIn builds the title, price, reward text and visuals from that
 * data. It then either fades the panel in for the player to confirm or, on the energy-check path,
 * sends the request at once. RankExchange raises the synchronize mask, clears the response flag
 * and sends. Update polls each frame until the sync UI may fade out and a response has arrived. On
 * success it turns the panel into a result notice with one centred button and calls into
 * TPointActivity; otherwise it fades out and shows a warning.
 */
using UnityEngine;
using Fenvelin.Network;
using Fenvelin.Network.T2048;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TRankExchangeCheckUI : MonoBehaviour          // 階級點數兌換確認介面
{
    /// <summary>
    /// Set by the first instance's Awake, and cleared in OnDestroy only while it still refers to
    /// that instance.
    /// </summary>
    protected static TRankExchangeCheckUI   s_Instance;                             // 單件實例
    /// <summary>
    /// Reward type copied from the exchange data in FadeIn. It selects the text, the icon and which
    /// layout is shown.
    /// </summary>
    protected TGlobalEnum.SYSMAIL_TYPE e_Type;
    public UISprite m_Pic;
    public UILabel  m_Title;
    public UILabel  m_Content;
    public UISprite m_Head;
    public UISprite m_RoleFrame;
    public UISprite m_ConfirButton;
    public UISprite m_CancelButton;
    public UILabel m_CancelLabel;
    public UIPanel m_Panel;
    public UISprite m_CountBG1;
    public UILabel m_Num;

    /// <summary>
    /// True from the moment a request is sent until Update handles its response. While it is false,
    /// Update does nothing.
    /// </summary>
    protected bool m_IsWaitServer;
    /// <summary>
    /// Reward name stored in FadeIn and reused in the success text: the RANK_EXCHANGE_OK text
    /// followed by this name.
    /// </summary>
    protected string m_RewardString;
    protected bool m_Success;



    public static TRankExchangeCheckUI Instance
    {
        get
        {
            return s_Instance;
        }
    }

    // 初始化
    private void Awake()
    {
        // Only the first instance wires the button listeners and becomes the singleton, so a
        // duplicate never registers click handlers.
        if (s_Instance == null)
        {
            UIEventListener.Get(m_ConfirButton.cachedGameObject).onClick            = OnConfirmClick;   // 確認鍵監聽
            UIEventListener.Get(m_CancelButton.cachedGameObject).onClick            = OnCancel;         // 取消鍵監聽
            s_Instance                                  = this;                                     // 單件
        }
        else
        {
            // Destroy(this) removes only this component. Its GameObject stays in the scene.
            GameObject.Destroy(this);                                                               // 重複則刪除
        }
    }

    // 物件銷毀時清除單件
    private void OnDestroy()
    {
        // The identity check keeps a destroyed duplicate from clearing the live singleton.
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    /// <summary>
    /// 進場
    /// </summary>
    /// <param name="iIsEnergyCheck"></param>
    public void FadeIn(bool iIsEnergyCheck)
    {
        TMaskUI.s_IsCanInput            = false;                                            // 封鎖輸入
        // The exchange data must be filled before FadeIn is called, because every value below is
        // read from TPointActivity.s_ExchangeData.
        e_Type                          = TPointActivity.s_ExchangeData.e_Type;
        m_Title.text                    = TLocalizationSystem.Instance.GetText("RANK_EXCHANGE");
        m_Num.text                      = TPointActivity.s_ExchangeData.m_RankData.ExchaParameter2.ToString();
        m_CancelLabel.text              = TLocalizationSystem.Instance.GetText("CANCEL_BUTTON");

        // The count background is widened only for values above 99, that is, three digits or more.
        // For example, 150 widens it, while 99 leaves it as authored.
        if (TPointActivity.s_ExchangeData.m_RankData.ExchaParameter2 > 99)
        {
            CountTwoOpen();
        }
        
        // A type matched by no branch leaves the content, icon and layout visibility as the
        // previous call set them.
        if (e_Type == TGlobalEnum.SYSMAIL_TYPE.RECOVER_ENERGY)                                // 體力回復
        {
            m_RewardString              = TLocalizationSystem.Instance.GetText("STAMINA_RECOVER");
            // The text reads: RANK_EXCHANGE_CHECK, the price, EXCHANGE, a newline, the reward name
            // and "?". The coin, gem, friend point and role branches also insert
            // RANK_EXCHANGE_CHECK2 before the reward name.
            m_Content.text              = TLocalizationSystem.Instance.GetText("RANK_EXCHANGE_CHECK") + TPointActivity.s_ExchangeData.m_RankData.Price.ToString() + TLocalizationSystem.Instance.GetText("EXCHANGE") + "\n" + m_RewardString + "?";
            // Non-role rewards take their picture from RewardIconSpriteName, using the numeric
            // value of the type.
            m_Pic.spriteName             = TTools.RewardIconSpriteName((int)e_Type);
            OtherOpen();
        }
        else if (e_Type == TGlobalEnum.SYSMAIL_TYPE.EXTEND_BACKBAG_LIMIT)                     // 背包容量
        {
            m_RewardString              = TLocalizationSystem.Instance.GetText("BUY_PARTNERLIST");
            m_Content.text              = TLocalizationSystem.Instance.GetText("RANK_EXCHANGE_CHECK") + TPointActivity.s_ExchangeData.m_RankData.Price.ToString() + TLocalizationSystem.Instance.GetText("EXCHANGE") + "\n" + m_RewardString + "?";
            m_Pic.spriteName             = TTools.RewardIconSpriteName((int)e_Type);
            OtherOpen();
        }
        else if (e_Type == TGlobalEnum.SYSMAIL_TYPE.EXTEND_FRIEND_LIMIT)                      // 好友容量
        {
            m_RewardString              = TLocalizationSystem.Instance.GetText("BUY_PARTNERLIST");
            m_Content.text              = TLocalizationSystem.Instance.GetText("RANK_EXCHANGE_CHECK") + TPointActivity.s_ExchangeData.m_RankData.Price.ToString() + TLocalizationSystem.Instance.GetText("EXCHANGE") + "\n" + m_RewardString + "?";
            m_Pic.spriteName             = TTools.RewardIconSpriteName((int)e_Type);
            OtherOpen();
        }
        else if (e_Type == TGlobalEnum.SYSMAIL_TYPE.COIN)                                     // 金幣
        {
            m_RewardString        = TLocalizationSystem.Instance.GetText("COIN");
            m_Content.text        = TLocalizationSystem.Instance.GetText("RANK_EXCHANGE_CHECK") + TPointActivity.s_ExchangeData.m_RankData.Price.ToString() + TLocalizationSystem.Instance.GetText("EXCHANGE") + "\n" + TLocalizationSystem.Instance.GetText("RANK_EXCHANGE_CHECK2") + m_RewardString + "?";
            m_Pic.spriteName             = TTools.RewardIconSpriteName((int)e_Type);
            OtherOpen();
        }
        else if (e_Type == TGlobalEnum.SYSMAIL_TYPE.GEM)                                      // 寶石
        {
            m_RewardString        = TLocalizationSystem.Instance.GetText("GEM");
            m_Content.text        = TLocalizationSystem.Instance.GetText("RANK_EXCHANGE_CHECK") + TPointActivity.s_ExchangeData.m_RankData.Price.ToString() + TLocalizationSystem.Instance.GetText("EXCHANGE") + "\n" + TLocalizationSystem.Instance.GetText("RANK_EXCHANGE_CHECK2") + m_RewardString + "?";
            m_Pic.spriteName             = TTools.RewardIconSpriteName((int)e_Type);
            OtherOpen();
        }
        else if (e_Type == TGlobalEnum.SYSMAIL_TYPE.FRIEND)                                   // 友情點數
        {
            m_RewardString        = TLocalizationSystem.Instance.GetText("FRIEND_POINT");
            m_Content.text        = TLocalizationSystem.Instance.GetText("RANK_EXCHANGE_CHECK") + TPointActivity.s_ExchangeData.m_RankData.Price.ToString() + TLocalizationSystem.Instance.GetText("EXCHANGE") + "\n" + TLocalizationSystem.Instance.GetText("RANK_EXCHANGE_CHECK2") + m_RewardString + "?";
            m_Pic.spriteName             = TTools.RewardIconSpriteName((int)e_Type);
            OtherOpen();
        }
        else if (e_Type == TGlobalEnum.SYSMAIL_TYPE.ROLE)                                     // 角色
        {
            // A role reward uses the role's own name instead of a localised key. The head and
            // frame sprite names are copied from sprites held by the exchange data.
            m_RewardString              = TPointActivity.s_ExchangeData.m_RoleData.Name;
            m_Content.text              = TLocalizationSystem.Instance.GetText("RANK_EXCHANGE_CHECK") + TPointActivity.s_ExchangeData.m_RankData.Price.ToString() + TLocalizationSystem.Instance.GetText("EXCHANGE") + "\n" + TLocalizationSystem.Instance.GetText("RANK_EXCHANGE_CHECK2") + m_RewardString + "?";
            // The head atlas depends on the role's rarity. A null result keeps the head's current
            // atlas.
            UIAtlas atlas = TGameInitial.GetHeadAtlas(TPointActivity.s_ExchangeData.m_RoleData.Rare);
            if (atlas != null)
            {
                m_Head.atlas                = atlas;
            }
            m_Head.spriteName           = TPointActivity.s_ExchangeData.m_Head.spriteName;
            m_RoleFrame.spriteName      = TPointActivity.s_ExchangeData.m_Frame.spriteName;
            RoleOpen();
        }
        
        this.gameObject.SetActive(true);                                                    // 開啟物件
        // Alpha is zeroed on both paths, so on the energy-check path the panel stays invisible
        // while the request goes out.
        m_Panel.alpha                   = 0.0f;                                             // alpha設定為0
        if (iIsEnergyCheck)
        {
            // The gate is reopened directly here because no fade runs on this path to call
            // FadeInFinish.
            TMaskUI.s_IsCanInput        = true;                                             // 開啟輸入
            RankExchange();                                                                 // 直接送出兌換
        }
        else
        {
            TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish, null); // 漸變淡入
        }
    }

    protected void CountTwoOpen()
    {
        // Example: a number label 36 wide gives a background width of 46.
        m_CountBG1.width                = m_Num.width + 10;
    }
    /// <summary>
    /// Reward-icon layout: shows the generic picture, hides the role head and frame, and resizes
    /// the picture to its sprite.
    /// </summary>
    protected void OtherOpen()
    {
        m_Pic.cachedGameObject.SetActive(true);
        m_Head.cachedGameObject.SetActive(false);
        m_RoleFrame.cachedGameObject.SetActive(false);
        m_Pic.MakePixelPerfect();
    }

    /// <summary>
    /// Role layout: the reverse of OtherOpen, showing the head and frame and hiding the generic
    /// picture.
    /// </summary>
    protected void RoleOpen()
    {
        m_Pic.cachedGameObject.SetActive(false);
        m_Head.cachedGameObject.SetActive(true);
        m_RoleFrame.cachedGameObject.SetActive(true);
        m_Pic.MakePixelPerfect();
    }

    /// <summary>
    /// 進場完成
    /// </summary>
    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput            = true;                                             // 開啟輸入
    }

    /// <summary>
    /// 退場
    /// </summary>
    public void FadeOut()
    {
        TMaskUI.s_IsCanInput            = false;                                            // 封鎖輸入
        HOTween.Kill(m_Panel);                                                              // 清除補間，避免重複HOTween異常
        TCoreTools.BlendingToZero(m_Panel,"alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish, null); // 漸變淡出
    }

    /// <summary>
    /// 退場完成
    /// </summary>
    protected void FadeOutFinish()
    {
        // The object is not deactivated here. It stays active at alpha zero while the
        // RANK_EXCHANGE entry is removed.
        TMaskUI.s_IsCanInput            = true;                                             // 開啟輸入
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.RANK_EXCHANGE);                     // 從MaskUI刪除
        if (m_Success)
        {
            m_Success                   = false;
        }
    }

    /// <summary>
    /// 取消鍵(結束後回上一頁)
    /// </summary>
    /// <param name="iObj"></param>
    protected void OnCancel(GameObject iObj)
    {
        if (!TMaskUI.s_IsCanInput)
        {
            return;
        }
        // Cancel only fades out. Removing the mask entry is left to FadeOutFinish.
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);            // 播放音效
        FadeOut();
    }

    /// <summary>
    /// 按下確認鍵
    /// </summary>
    /// <param name="iObj"></param>
    protected void OnConfirmClick(GameObject iObj)
    {
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);            // 播放確認音效
        if (!TMaskUI.s_IsCanInput)
        {
            return;
        }
        // This fade has no callback, so the panel stays active, the RANK_EXCHANGE entry stays
        // registered and the gate is left as is. Update later fades it back in on success or calls
        // FadeOut on failure.
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, null, null); // 漸變淡出
        RankExchange();
    }

    /// <summary>
    /// 送出兌換要求
    /// </summary>
    public void RankExchange()
    {
        // Shared by the confirm button and FadeIn's energy-check path. The wait flag and
        // synchronize mask are set before the request is sent.
        m_IsWaitServer                  = true;
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI,null);
        // The flag is cleared before sending, so a flag left true by an earlier exchange cannot
        // end the wait on the next frame.
        TSSend_RankPointExchange.s_IsReceive    = false;
        TConnectServer.Instance.SendAction(new TCSend_RankPointExchange());
    }

    private void Update()
    {
        // 等待伺服器回應
        if (m_IsWaitServer && TSynchronizeUI.s_IsCanFadeOut && TSSend_RankPointExchange.s_IsReceive)
        {
            m_IsWaitServer                  = false;
            // Both flags are reset first, so each response is handled only once.
            TSSend_RankPointExchange.s_IsReceive    = false;

            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
            // 檢查伺服器回傳成功或失敗
            if (TSSend_RankPointExchange.s_IsSuccess)
            {
                // For a COIN reward, this yields the RANK_EXCHANGE_OK text followed by the
                // localised COIN name.
                m_Content.text = TLocalizationSystem.Instance.GetText("RANK_EXCHANGE_OK") + m_RewardString;
                TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, null, null); // 漸變淡入
                m_ConfirButton.cachedGameObject.SetActive(false);

                // Only x changes, to 0, centring the cancel button, which is now the sole button.
                // It takes the confirm sprite and the CHECK_BUTTON label, and pressing it runs
                // OnCancel, which fades the panel out.
                m_CancelButton.transform.localPosition = new Vector3(0, m_CancelButton.transform.localPosition.y, m_CancelButton.transform.localPosition.z);
                m_CancelButton.spriteName = m_ConfirButton.spriteName;
                m_CancelLabel.text = TLocalizationSystem.Instance.GetText("CHECK_BUTTON");
                // The exchange data and the activity are updated only on success, after the panel
                // has been switched to its result form.
                TPointActivity.s_ExchangeData.GetOpen();
                TPointActivity.Instance.Exchange();
            }
            else
            {
                //Warning Rank Exchange Point not Enough
                FadeOut();
                // Any unsuccessful response leads here. The panel fades out first, and the warning
                // names insufficient rank points and offers only the CHECK_BUTTON button.
                TMaskUI.Instance.EnableWarningUI(
                    TLocalizationSystem.Instance.GetText("SYSTEM"),
                    TLocalizationSystem.Instance.GetText("RANK_POINT_NOT_ENOUGH"),
                    TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                    TWarningUIButton.BUTTON_TYPE.NONE,
                    string.Empty,
                    TWarningUIButton.BUTTON_TYPE.CANCEL);
            }
        }
    }
}
