/*
 * Drives a notification badge on a menu button. Each STATUS_TYPE reads a different part of player
 * or shop state and shows a count or "!" on the label. When there is nothing to show, it hides the
 * badge sprite by setting its alpha to zero. Start and Open refresh the badge at once. Once a
 * refresh sets m_IsStart, Update refreshes again every m_ResetTime seconds until Close stops it.
 * BAGS has no badge sprite and only shows a member-count label.
 */
using UnityEngine;

public class TCountNumber : MonoBehaviour {
    // ----- Define -----
    public enum STATUS_TYPE {
        FRIEND = 0,
        MAIL,
        BAGS,
        ISLAND,
        ROLE_STORY,
        STORE,
        GASHA,
        MAX,
    }

    // ----- Variables -----
    public STATUS_TYPE  e_Type;
    /// <summary>
    /// Stays null for BAGS, since Start only fetches it for other types. Every refresh except
    /// BagsInitial writes to it.
    /// </summary>
    protected UISprite  m_CountSprite;
    public UILabel      m_CountLabel;

    /// <summary>
    /// Selects which island's stage list ISLAND counts.
    /// </summary>
    public TGlobalEnum.ISLAND_TYPE e_IslandType = TGlobalEnum.ISLAND_TYPE.MAX;

    protected float     m_Time;         // Use For The Reseting The Countting.
    /// <summary>
    /// Polling interval in seconds. STORE and GASHA raise it to 10 on their first refresh, and it
    /// stays at 10.
    /// </summary>
    protected float     m_ResetTime = 0.5f;
    /// <summary>
    /// Set by each refresh that completes. While it is false, Update does not poll.
    /// </summary>
    protected bool      m_IsStart;

    // ----- Interface -----
    void Start() {
        // Initial The Sprite.
        if (e_Type != STATUS_TYPE.BAGS) {
            m_CountSprite = transform.gameObject.GetComponent<UISprite>();
            m_CountSprite.color = new Color(1f, 1f, 1f, 0f);
        }

        m_Time = 0f;
        ResetCount();
    }

    public void Close() {
        if (m_CountSprite != null) {
            m_CountSprite.alpha = 0f;
        }
        m_CountLabel.cachedGameObject.SetActive(false);
        m_IsStart = false;
    }

    public void Open() {
        ResetCount();
    }

    // ----- Update -----
    void Update() {
        if (m_IsStart) {
            m_Time += Time.deltaTime;

            // Elapsed time resets to zero rather than carrying over, so each interval is measured
            // from the frame that triggered the refresh.
            if (m_Time > m_ResetTime) {
                m_Time = 0f;
                ResetCount();
            }
        }
    }

    // ----- Protected Intefarce -----
    protected void FriendInviteInitial() {
        System.Collections.Generic.List<TPlayerData.TFriendData> lReward = TPlayer.Instance.PlayerData.m_FriendInviteList;

        // With no invites the badge is hidden, but the label keeps its previous text.
        if (lReward.Count == 0) {
            m_CountSprite.color = new Color(1f, 1f, 1f, 0f);
        }
        else {
            m_CountSprite.color = new Color(1f, 1f, 1f, 1f);
            m_CountLabel.text = lReward.Count.ToString();
        }

        m_CountLabel.cachedGameObject.SetActive(true);
        m_IsStart = true;
    }

    protected void GetMailRewardInitial() {
        int lMailCount = 0;

        // Counts player mails plus system mails when that list exists. For example, 2 mails and 3
        // system mails show 5.
        lMailCount = TPlayer.Instance.PlayerData.m_MailList.Count;
        if ((TPlayer.Instance.PlayerData.m_SysMailInfoList != null)) {
            lMailCount += TPlayer.Instance.PlayerData.m_SysMailInfoList.Count;
        }

        // Without the main menu nothing is updated and m_IsStart keeps its value. If this happens
        // on the first refresh, polling does not begin until Open is called.
        if (TMainMenuUI.Instance != null) {
            if (lMailCount == 0) {
                m_CountSprite.color = new Color(1f, 1f, 1f, 0f);
                TMainMenuUI.Instance.ChangeMailPic(false);
            }
            else {
                m_CountSprite.color = new Color(1f, 1f, 1f, 1f);
                m_CountLabel.text = lMailCount.ToString();
                TMainMenuUI.Instance.ChangeMailPic(true);
            }

            m_CountLabel.cachedGameObject.SetActive(true);
            m_IsStart = true;
        }

    }

    protected void BagsInitial() {
        m_CountLabel.cachedGameObject.SetActive(true);

        // Shows owned members against the limit, for example "25 / 50".
        m_CountLabel.text = TPlayer.Instance.PlayerData.m_MemberList.Count.ToString() + " / " + TPlayer.Instance.PlayerData.m_MonsterLimit.ToString();
        m_IsStart = true;
    }

    protected void IslandInitial() {
        m_CountSprite.color = new Color(1f, 1f, 1f, 0f);
        System.Collections.Generic.List<TPlayerData.TStageData> lDatas = null;

        // Picks the normal or hard stage table by battle type, keyed by the island enum's name.
        // Any other battle type or a missing key leaves the badge hidden.
        if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL) {
            if (TPlayer.Instance.PlayerData.m_StageStatusData.ContainsKey(e_IslandType.ToString()) == true) {
                lDatas = TPlayer.Instance.PlayerData.m_StageStatusData[e_IslandType.ToString()];
            }
        }
        else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD) {
            if (TPlayer.Instance.PlayerData.m_HardStageStatusData.ContainsKey(e_IslandType.ToString()) == true) {
                lDatas = TPlayer.Instance.PlayerData.m_HardStageStatusData[e_IslandType.ToString()];
            }
        }

        int lCount = 0;

        if ((lDatas != null) && (lDatas.Count != 0)) {
            for (int i = 0; i < lDatas.Count; i++) {
                // Counts stages still in NEW status. For example, three stages with one NEW show
                // 1.
                if (lDatas[i].e_Status == TGlobalEnum.STAGE_STATUS.NEW) {
                    lCount += 1;
                }
            }

            if (lCount == 0) {
                m_CountSprite.color = new Color(1f, 1f, 1f, 0f);
            }
            else {
                m_CountSprite.color = new Color(1f, 1f, 1f, 1f);
                m_CountLabel.text = lCount.ToString();
            }
        }

        m_CountLabel.cachedGameObject.SetActive(true);
        m_IsStart = true;
    }

    public void RoleStroyInitial() {
        m_CountSprite.color = new Color(1f, 1f, 1f, 0f);

        int lCount = 0;

        if (TPlayer.Instance.PlayerData.m_StoryStageStatusData.Count != 0) {
            foreach (System.Collections.Generic.KeyValuePair<string, TPlayerData.TStoryStageData> lPair in TPlayer.Instance.PlayerData.m_StoryStageStatusData) {
                TRoleDataCenter.TRoleData lData = TRoleDataCenter.Instance.GetData(lPair.Key);

                // Each story entry adds up to two. A stage counts when its status lies strictly
                // between NONE and CLEAR in enum order and the role's matching skill stage exists
                // in the stage table.
                if (lPair.Value.m_Stage1Status > TGlobalEnum.STAGE_STATUS.NONE && lPair.Value.m_Stage1Status < TGlobalEnum.STAGE_STATUS.CLEAR) {
                    TStageDataCenter.TStageData lStoryStageData = TStageDataCenter.Instance.GetData(lData.SkillOnStage1.ToString());

                    if (lStoryStageData != null) {
                        lCount += 1;
                    }
                }
                if (lPair.Value.m_Stage2Status > TGlobalEnum.STAGE_STATUS.NONE && lPair.Value.m_Stage2Status < TGlobalEnum.STAGE_STATUS.CLEAR) {
                    TStageDataCenter.TStageData lStoryStageData = TStageDataCenter.Instance.GetData(lData.SkillOnStage2.ToString());

                    if (lStoryStageData != null) {
                        lCount += 1;
                    }
                }
            }
        }

        if (lCount == 0) {
            m_CountSprite.color = new Color(1f, 1f, 1f, 0f);
        }
        else {
            m_CountSprite.color = new Color(1f, 1f, 1f, 1f);
            m_CountLabel.text = lCount.ToString();
        }

        m_CountLabel.cachedGameObject.SetActive(true);
        m_IsStart = true;
    }

    protected void StoreInitial() {
        m_ResetTime = 10f;

        m_CountSprite.color = new Color(1f, 1f, 1f, 0f);

        // Shows "!" when there is store feedback data or a cash buff.
        if (TBOManager.Instance.IsHaveStoreFeedbackData() == true || TBOManager.Instance.IsHaveCashBuff() == true) {
            m_CountSprite.color = new Color(1f, 1f, 1f, 1f);
            m_CountLabel.text = "!";
        }
        else {
            m_CountSprite.color = new Color(1f, 1f, 1f, 0f);
        }

        m_CountLabel.cachedGameObject.SetActive(true);
        m_IsStart = true;
    }

    protected void GashaInitial() {
        m_ResetTime = 10f;

        m_CountSprite.color = new Color(1f, 1f, 1f, 0f);
        bool lResult = TBOManager.Instance.IsGashaHaveBuff();
        
        if (lResult == true) {
            m_CountSprite.color = new Color(1f, 1f, 1f, 1f);
            m_CountLabel.text = "!";
        }
        else {
            m_CountSprite.color = new Color(1f, 1f, 1f, 0f);
        }

        m_CountLabel.cachedGameObject.SetActive(true);
        m_IsStart = true;
    }

    /// <summary>
    /// Dispatches to the refresh for e_Type. MAX does nothing, so such a badge never starts
    /// polling.
    /// </summary>
    protected void ResetCount() {
        switch (e_Type) {
            case STATUS_TYPE.FRIEND:
                FriendInviteInitial();
                break;

            case STATUS_TYPE.MAIL:
                GetMailRewardInitial();
                break;

            case STATUS_TYPE.BAGS:
                BagsInitial();
                break;

            case STATUS_TYPE.ISLAND:
                IslandInitial();
                break;

            case STATUS_TYPE.ROLE_STORY:
                RoleStroyInitial();
                break;

            case STATUS_TYPE.STORE:
                StoreInitial();
                break;

            case STATUS_TYPE.GASHA:
                GashaInitial();
                break;

            default:
                break;
        }
    }
}
