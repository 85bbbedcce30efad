/*
 * Keeps one instance of each pop-up panel under this object, stored in m_UIArray by MASK_TYPE, and
 * loads a panel's prefab on its first request before reusing it. Callers go through EnableMaskUI
 * or EnableWarningUI. A panel already held is activated and sent FadeIn at once. Otherwise the
 * request joins m_LoadProcess and LoadMaskUI starts a prefab load; its callback LoadFinish stores,
 * parents and fades in the instance, then starts the next queued load. Only one load runs at a
 * time, because e_LoadType and m_Parameter describe the request in flight. DisableMaskUI fades a
 * panel out, DeleteMaskUI destroys it, and ClearAll destroys all but the synchronize panel.
 */
using UnityEngine;
using System.Collections.Generic;


public class TMaskUI : MonoBehaviour 
{
    /// <summary>
    /// Shared input gate. TMaterialsMsg clears it while a fade runs, sets it when the fade ends,
    /// and ignores clicks while it is false.
    /// </summary>
    public static bool s_IsCanInput = false;
    public TBlur m_BlurEffect = null;
    public TBloom m_BloomEffect = null;

    /// <summary>
    /// Parameter of the load in flight, which LoadFinish passes to the new panel's FadeIn.
    /// </summary>
    protected object m_Parameter = null;
    /// <summary>
    /// One slot per MASK_TYPE value, sized by MAX. A null slot means the panel was never loaded or
    /// has been deleted.
    /// </summary>
    protected GameObject[] m_UIArray = new GameObject[(int)MASK_TYPE.MAX];
    /// <summary>
    /// Type of the load in flight. It stays MAX until the first LoadMaskUI call.
    /// </summary>
    protected MASK_TYPE e_LoadType = MASK_TYPE.MAX;
    /// <summary>
    /// Pending requests keyed by MASK_TYPE name, each with its FadeIn parameter. The entry for the
    /// type being loaded stays in until LoadFinish removes it, so a non-empty dictionary means a
    /// load is running. A second request for a type that is already pending is not added.
    /// </summary>
    protected Dictionary<string, object> m_LoadProcess = new Dictionary<string, object>();

    //-------------------------------------------------------------------
    // Define
    public enum MASK_TYPE
    {
        /// <summary>
        /// Values index m_UIArray and MAX is its length, so the values must stay consecutive from
        /// zero with MAX last. For example, SYNCHRONIZE_UI is 4 and lives in m_UIArray[4]. The
        /// names also serve as m_LoadProcess keys and are turned back into values with Enum.Parse.
        /// </summary>
        WARNING_UI = 0,
        TEAMNAME_UI,
        CHANGE_TEAMNAME_UI,
        HELP_UI,
        SYNCHRONIZE_UI,
        GACHA_RESULT,
        ROLE_CHECk,
        SCENARIO_REVIEW,
        OFFER_ROLE,
        OFFER_ROLE_CHECK,
        SELL_CHECK,
        FRIEND_INVITE_CHECK,
        FRIEND_INFO,
        GAME_SETTING,
        BATTLE_SETTING,
        BATTLE_EXIT,
        REWARD_CHECK,
        DEBUG_ADDNEWROLE,
        DEBUG_BATTLESTATISTICS,
        DEBUG_PLAYSKILL,
        ENERGY_WARNING,
        BAGS_FULL,
        FRIEND_LIST_FULL,
        STORE_CHECK,
        MAIL_CHECK,
        STORE_SUCCESS_CHECK,
        STORE_WARNING_CHECK,
        IAP_CHECK,
        QRCODE_SCAN,
        BULLETIN,
        TUTORIAL_1,
        TUTORIAL_2,
        TUTORIAL_3,
        TUTORIAL_4,
        TUTORIAL_5,
        SORT,
        FILTER_BOARD,
        LOGIN_REWARD,
        ACCOUNT_TRANSFER,
        BUY_COIN,
        DEBUG_KICK_OUT,
        MATERIALS_MSG,
        REDEEM_CODE,
        STORE_FEEDBACK,
        FAVORABLE_STORE,
        RANK_EXCHANGE,
        LEADERBOARD_REWARD,
        ACHIEVEMENT_BOARD,
        ADS,
        ACCUNT_EXCHANGE_WARNNING,
        RECORD,
        ASSIST_FUNCTION,
        ASK_USEGEM_ASSIST,
        ASSIST_CHECK,

        MAX
    }

    //-------------------------------------------------------------------
    // Operator
    protected static TMaskUI s_Instance = null;
    public static TMaskUI Instance
    {
        // Set by the first Awake and cleared when that instance is destroyed.
        get { return s_Instance; }
    }

    public GameObject[] UIArray
    {
        get { return m_UIArray; }
    }

	// Use this for initialization
    protected void Awake()
    {
        // The first component to wake becomes the singleton and runs Initial. A later one removes
        // itself; Destroy(this) removes only the component and leaves the GameObject.
        if (s_Instance == null)
        {
            s_Instance = this;
            this.Initial();
        }
        else
        {
            Destroy(this);
        }
    }

    protected void OnDestroy()
    {
        // Only the registered instance releases the shared state, so a duplicate removed in Awake
        // leaves it alone.
        if (s_Instance == this)
        {
            s_Instance = null;

            for (int i = 0; i < m_UIArray.Length; i++)
            {
                m_UIArray[i] = null;
            }
            m_UIArray = null;

            m_LoadProcess.Clear();
            m_LoadProcess = null;
        }
    }

    protected void Initial()
    {
        Bloom(false);

        // A child whose name contains SynchronizeUI is taken as the SYNCHRONIZE_UI panel and
        // hidden, so enabling that type reuses it instead of loading a prefab. Without such a
        // child the slot stays empty and the panel is loaded on demand.
        Transform ts = TCoreTools.GetChildByContains(transform, "SynchronizeUI");
        if (ts != null)
        {
            m_UIArray[(int)MASK_TYPE.SYNCHRONIZE_UI] = ts.gameObject;
            ts.gameObject.SetActive(false);
        }
    }

    public void Blur(bool iIsOn)
    {
        if (m_BlurEffect == null)
            return;

        m_BlurEffect.enabled = false;	// TBlur的效果不好，暂时不开
        m_BlurEffect.enabled = false;
    }

    public void Bloom(bool iIsOn)
    {
        // A missing effect component makes the call do nothing.
        if (m_BloomEffect == null)
            return;

        if (SystemInfo.supportsImageEffects)
        {
            m_BloomEffect.enabled = iIsOn;
        }
        else
        {
            m_BloomEffect.enabled = false;
        }

		m_BloomEffect.enabled = false;	// 暂时关掉“模糊效果”，感觉有问题
    }

    protected void LoadMaskUI(MASK_TYPE iType, object iParameter)
    {
        // Records this request as the one in flight, then starts the load for the type's prefab,
        // and every started load reports to LoadFinish. The shown callers call this only for the
        // sole queued entry or right after LoadFinish removed the finished one, so overwriting
        // these two fields does not lose another load's state.
        e_LoadType = iType;
        m_Parameter = iParameter;

        switch (iType)
        {
            case MASK_TYPE.WARNING_UI:
                TPrefabLoader.LoadPrefabWithInstance("WarningUI", "UI", LoadFinish, "Load Warning UI");
                break;

            case MASK_TYPE.TEAMNAME_UI:
                TPrefabLoader.LoadPrefabWithInstance("TeamNameUI", "UI", LoadFinish, "Load TeamName UI");
                break;

            case MASK_TYPE.SYNCHRONIZE_UI:
                TPrefabLoader.LoadPrefabWithInstance("SynchronizeUI", "UI", LoadFinish, "Load Synchronize UI");
                break;

            case MASK_TYPE.GACHA_RESULT:
                TPrefabLoader.LoadPrefabWithInstance("GachaResultUI", "UI", LoadFinish, "Load Gacha Result UI");
                break;
            case MASK_TYPE.ROLE_CHECk:
                // Skips the load when the slot already holds an instance, and LoadFinish is then
                // not called for it.
                if (m_UIArray[(int)iType] != null)
                    return;
                TPrefabLoader.LoadPrefabWithInstance("RoleCheckUI", "UI", LoadFinish, "Load Role Check UI");
                break;

            case MASK_TYPE.SCENARIO_REVIEW:
                TPrefabLoader.LoadPrefabWithInstance("ScenarioReviewUI", "UI", LoadFinish, "Load ScenarioRwview UI");
                break;

            case MASK_TYPE.SELL_CHECK:
                TPrefabLoader.LoadPrefabWithInstance("SellCheckUI", "UI", LoadFinish, "Load SellCheck UI");
                break;

            case MASK_TYPE.OFFER_ROLE:
                TPrefabLoader.LoadPrefabWithInstance("OfferRoleInfoUI", "UI", LoadFinish, "Load Offer Role Info UI");
                break;

            case MASK_TYPE.OFFER_ROLE_CHECK:
                TPrefabLoader.LoadPrefabWithInstance("OfferRoleChangeUI", "UI", LoadFinish, "Load Offer Role Change UI");
                break;

            case MASK_TYPE.FRIEND_INVITE_CHECK:
                TPrefabLoader.LoadPrefabWithInstance("FriendInviteCheck", "UI", LoadFinish, "Load Friend Invite Check UI");
                break;

            case MASK_TYPE.FRIEND_INFO:
                TPrefabLoader.LoadPrefabWithInstance("FriendInfo", "UI", LoadFinish, "Load Friend Info UI");
                break;

            case MASK_TYPE.GAME_SETTING:
                TPrefabLoader.LoadPrefabWithInstance("GameSetting", "UI", LoadFinish, "Load GameSetting UI");
                break;

            case MASK_TYPE.BATTLE_SETTING:
                TPrefabLoader.LoadPrefabWithInstance("BattleOptionUI", "UI", LoadFinish, "Load BattleOption UI");
                break;

            case MASK_TYPE.BATTLE_EXIT:
                TPrefabLoader.LoadPrefabWithInstance("ExitBattleUI", "UI", LoadFinish, "Load ExitBattleUI UI");
                break;

            case MASK_TYPE.REWARD_CHECK:
                TPrefabLoader.LoadPrefabWithInstance("RewardListUI", "UI", LoadFinish, "Load RewardCheckUI UI");
                break;

			case MASK_TYPE.DEBUG_ADDNEWROLE:
				TPrefabLoader.LoadPrefabWithInstance("DebugAddNewRoleUI", "UI", LoadFinish, "Load DebugAddNewRole UI");
				break;

            case MASK_TYPE.DEBUG_PLAYSKILL:
                TPrefabLoader.LoadPrefabWithInstance("DebugAddSkillUI", "UI", LoadFinish, "Load DebugAddSkill UI");
                break;

            case MASK_TYPE.CHANGE_TEAMNAME_UI:
                TPrefabLoader.LoadPrefabWithInstance("ChangeTeamNameUI", "UI", LoadFinish, "Load ChangeTeamName UI");
                break;

			case MASK_TYPE.HELP_UI:
				TPrefabLoader.LoadPrefabWithInstance("HelpUI", "UI", LoadFinish, "Load Help UI");
				break;

			case MASK_TYPE.DEBUG_BATTLESTATISTICS:
				TPrefabLoader.LoadPrefabWithInstance("DebugBattleStatistics", "UI", LoadFinish, "Load DebugBattleStatistics UI");
				break;

            case MASK_TYPE.ENERGY_WARNING:
                TPrefabLoader.LoadPrefabWithInstance("EnergyWarning", "UI", LoadFinish, "Load EnergyWarning UI");
                break;

            case MASK_TYPE.STORE_CHECK:
                TPrefabLoader.LoadPrefabWithInstance("StoreCheckUI", "UI", LoadFinish, "Load StoreCheckUI UI");
                break;

            case MASK_TYPE.MAIL_CHECK:
                TPrefabLoader.LoadPrefabWithInstance("MailCheckUI", "UI", LoadFinish, "Load MailCheck UI");
                break;

            case MASK_TYPE.STORE_SUCCESS_CHECK:
                TPrefabLoader.LoadPrefabWithInstance("StoreSuccessCheckUI", "UI", LoadFinish, "Load StoreSuccessCheckUI UI");
                break;

            case MASK_TYPE.STORE_WARNING_CHECK:
                TPrefabLoader.LoadPrefabWithInstance("StoreWarningCheckUI", "UI", LoadFinish, "Load StoreWarningCheckUI UI");
                break;

            case MASK_TYPE.BAGS_FULL:
                TPrefabLoader.LoadPrefabWithInstance("BagsFullWarning", "UI", LoadFinish, "Load BagsFullWarning UI");
                break;

            case MASK_TYPE.FRIEND_LIST_FULL:
                TPrefabLoader.LoadPrefabWithInstance("FriendFullWarning", "UI", LoadFinish, "Load FriendFullWarning UI");
                break;

            case MASK_TYPE.QRCODE_SCAN:
                TPrefabLoader.LoadPrefabWithInstance("QRCodeScaner", "UI", LoadFinish, "Load QRCodeScaner UI");
                break;

            case MASK_TYPE.BULLETIN:
                TPrefabLoader.LoadPrefabWithInstance("BulletinUI", "UI", LoadFinish, "Load Bulletin UI");
                break;

			case MASK_TYPE.TUTORIAL_1:
				TPrefabLoader.LoadPrefabWithInstance("Tutorial1", "UI", LoadFinish, "Load Tutorial1 UI");
				break;

			case MASK_TYPE.TUTORIAL_2:
				TPrefabLoader.LoadPrefabWithInstance("Tutorial2", "UI", LoadFinish, "Load Tutorial2 UI");
				break;

			case MASK_TYPE.TUTORIAL_3:
				TPrefabLoader.LoadPrefabWithInstance("Tutorial3", "UI", LoadFinish, "Load Tutorial3 UI");
				break;

			case MASK_TYPE.TUTORIAL_4:
				TPrefabLoader.LoadPrefabWithInstance("Tutorial4", "UI", LoadFinish, "Load Tutorial4 UI");
				break;

			case MASK_TYPE.TUTORIAL_5:
				TPrefabLoader.LoadPrefabWithInstance("Tutorial5", "UI", LoadFinish, "Load Tutorial5 UI");
				break;

            case MASK_TYPE.SORT:
                TPrefabLoader.LoadPrefabWithInstance("SequencePanel", "UI", LoadFinish, "Load SequencePanel UI");
                break;

            case MASK_TYPE.FILTER_BOARD:
                TPrefabLoader.LoadPrefabWithInstance("FilterBoard", "UI", LoadFinish, "Load FilterBoard UI");
                break;

            case MASK_TYPE.IAP_CHECK:
                TPrefabLoader.LoadPrefabWithInstance("IAPCheckUI", "UI", LoadFinish, "Load IAP Check UI");
                break;
            case MASK_TYPE.LOGIN_REWARD:
                TPrefabLoader.LoadPrefabWithInstance( "LoginRewardUI", "UI", LoadFinish, "Login Reward UI" );
                break;
            case MASK_TYPE.ACCOUNT_TRANSFER:
                TPrefabLoader.LoadPrefabWithInstance( "AccountTransferInputUI", "UI", LoadFinish, "Account Transfer Input UI" );
                break;
            case MASK_TYPE.BUY_COIN:
                TPrefabLoader.LoadPrefabWithInstance( "StoreBuyCoinCheckUI", "UI", LoadFinish, "Store Buy Coin Check UI" );
                break;
            case MASK_TYPE.DEBUG_KICK_OUT:
                TPrefabLoader.LoadPrefabWithInstance( "DebugKickOutUI", "UI", LoadFinish, "Debug Kick OutUI" );
                break;
            case MASK_TYPE.MATERIALS_MSG:
                TPrefabLoader.LoadPrefabWithInstance( "MaterialsMsg", "UI", LoadFinish, "Materials Msg" );
                break;
            case MASK_TYPE.REDEEM_CODE:
                TPrefabLoader.LoadPrefabWithInstance( "RedeemCodeUI", "UI", LoadFinish, "Redeem Code UI" );
                break;
            case MASK_TYPE.STORE_FEEDBACK:
                TPrefabLoader.LoadPrefabWithInstance( "StoreFeedbackUI", "UI", LoadFinish, "Store Feedback UI" );
                break;
            case MASK_TYPE.FAVORABLE_STORE:
                TPrefabLoader.LoadPrefabWithInstance("FavorableStoreUI", "UI", LoadFinish, "FavorableStore UI");
                break;
            case MASK_TYPE.RANK_EXCHANGE:
                TPrefabLoader.LoadPrefabWithInstance("RankExchangeCheckUI", "UI", LoadFinish, "RankExchangeCheck UI");
                break;
            case MASK_TYPE.LEADERBOARD_REWARD:
				TPrefabLoader.LoadPrefabWithInstance("LeaderboardRewardUI", "UI", LoadFinish, "LeaderboardReward UI");
                break;

            case MASK_TYPE.ACHIEVEMENT_BOARD:
                TPrefabLoader.LoadPrefabWithInstance("AchievementBoardUI", "UI", LoadFinish, "AchievementBoard UI");
                break;
            case MASK_TYPE.ADS:
                TPrefabLoader.LoadPrefabWithInstance("AdsCheckUI", "UI", LoadFinish, "AdsCheck UI");
                break;
            case MASK_TYPE.ACCUNT_EXCHANGE_WARNNING:
                TPrefabLoader.LoadPrefabWithInstance("AccuntExchangeWarnning", "UI", LoadFinish, "AccuntExchangeWarnning UI");
                break;
            case MASK_TYPE.RECORD:
                TPrefabLoader.LoadPrefabWithInstance("RecordUI", "UI", LoadFinish, "Record UI");
                break;
            case MASK_TYPE.ASSIST_FUNCTION:
                TPrefabLoader.LoadPrefabWithInstance("AssistFunctionUI", "UI", LoadFinish, "AssistFunctionUI UI");
                break;
            case MASK_TYPE.ASK_USEGEM_ASSIST:
                TPrefabLoader.LoadPrefabWithInstance("AskUseGemAssistUI", "UI", LoadFinish, "AskUseGemAssistUI UI");
                break;
            case MASK_TYPE.ASSIST_CHECK:
                TPrefabLoader.LoadPrefabWithInstance("AssistCheckUI", "UI", LoadFinish, "AssistCheckUI UI");
                break;
            // Only MAX, among the declared values, has no case. It starts no load and gets no
            // LoadFinish call.
            default:
                break;
        }
    }

    /// <summary>
    /// Callback for each prefab load. It receives the instance, or null on failure, and handles the
    /// request recorded in e_LoadType and m_Parameter.
    /// </summary>
    protected void LoadFinish(GameObject iObj)
    {
        // A failed load releases the main menu mask, drops the queue entry for e_LoadType and
        // starts the next queued load.
        if (iObj == null)
        {
            if (TMainMenuUI.Instance != null)
            {
                TMainMenuUI.Instance.DisableMask();
            }
            m_LoadProcess.Remove(e_LoadType.ToString());
            // Only the first entry the dictionary enumeration yields is started; the break ends
            // the loop, and that load's own LoadFinish carries the chain on.
            foreach (var lData in m_LoadProcess)
            {
                LoadMaskUI((MASK_TYPE)System.Enum.Parse(typeof(MASK_TYPE), lData.Key), lData.Value);
                break;
            }
            return;
        }

        // With no recorded type there is no slot to hold the instance, so it is destroyed and only
        // the main menu mask is released.
        if (e_LoadType == MASK_TYPE.MAX)
        {
            if (TMainMenuUI.Instance != null)
            {
                TMainMenuUI.Instance.DisableMask();
            }
            Destroy(iObj);
            return;
        }

        // Stores the instance in its slot, replacing any earlier reference, and passes it to
        // TCoreTools.AddChild together with this transform.
        m_UIArray[(int)e_LoadType] = iObj;
        TCoreTools.AddChild(transform, iObj.transform);
        // FadeIn carries the queued parameter when one was given. DontRequireReceiver lets a panel
        // without a FadeIn method pass without error.
        if (m_Parameter == null)
        {
            iObj.SendMessage("FadeIn", SendMessageOptions.DontRequireReceiver);
            if (TMainMenuUI.Instance != null)
            {
                TMainMenuUI.Instance.DisableMask();
            }
        }
        else
        {
            iObj.SendMessage("FadeIn", m_Parameter, SendMessageOptions.DontRequireReceiver);
            if (TMainMenuUI.Instance != null)
            {
                TMainMenuUI.Instance.DisableMask();
            }
        }

        // The finished entry is removed before the next one is picked, so it is not loaded twice.
        // For example, with HELP_UI and GAME_SETTING queued, the HELP_UI finish removes its key
        // and starts GAME_SETTING.
        m_LoadProcess.Remove(e_LoadType.ToString());
        if (m_LoadProcess.Count > 0)
        {
            foreach (var lData in m_LoadProcess)
            {
                MASK_TYPE leType = (MASK_TYPE)System.Enum.Parse(typeof(MASK_TYPE), lData.Key);
                LoadMaskUI(leType, lData.Value);
                break;
            }
        }

        Blur(true);
    }

    //-------------------------------------------------------------------
    // Operator
    public void EnableMaskUI(MASK_TYPE iType, object iParameter = null)
    {
        // Shows the panel for iType, loading it first if its slot is empty, and passes iParameter
        // on to the panel's FadeIn. MAX is not a panel and is ignored.
        if (iType == MASK_TYPE.MAX)
            return;

        // The main menu mask goes up before any work. It comes down once the panel shows: here for
        // a held panel, in LoadFinish for a loaded one.
        if (TMainMenuUI.Instance != null)
        {
            TMainMenuUI.Instance.EnableMask();
        }

        // An empty slot queues the request, and the load starts at once only when this entry is
        // the sole one. For example, HELP_UI followed by GAME_SETTING before HELP_UI arrives loads
        // HELP_UI now and GAME_SETTING from LoadFinish. A repeat request for a queued type is
        // dropped, along with its parameter.
        if (m_UIArray[(int)iType] == null)
        {
			if(!m_LoadProcess.IsContainsKey(iType.ToString()))
			{
				m_LoadProcess.Add(iType.ToString(), iParameter);

				if (m_LoadProcess.Count == 1)
				{
					LoadMaskUI(iType, iParameter);
				}
			}
        }
        else
        {
            // A held panel is reactivated and faded in directly, whether it was faded out earlier
            // or was still active.
            m_UIArray[(int)iType].SetActive(true);
            Blur(true);

            if (iParameter == null)
            {
                m_UIArray[(int)iType].SendMessage("FadeIn", SendMessageOptions.DontRequireReceiver);
                if (TMainMenuUI.Instance != null)
                {
                    TMainMenuUI.Instance.DisableMask();
                }
            }
            else
            {
                m_UIArray[(int)iType].SendMessage("FadeIn", iParameter, SendMessageOptions.DontRequireReceiver);
                if (TMainMenuUI.Instance != null)
                {
                    TMainMenuUI.Instance.DisableMask();
                }
            }
        }
    }

    /// <summary>
    /// Packs the texts and button types into a TWarningUI.TData and shows the WARNING_UI panel with
    /// it, using the same queue-or-reuse path as EnableMaskUI. The cancel label defaults to empty
    /// and its button type to CANCEL.
    /// </summary>
    public void EnableWarningUI(string iTitle, string iInformation, string iButton, TWarningUIButton.BUTTON_TYPE ieType, string iCancel = "", TWarningUIButton.BUTTON_TYPE ieCancelType = TWarningUIButton.BUTTON_TYPE.CANCEL)
    {
        if (TMainMenuUI.Instance != null)
        {
            TMainMenuUI.Instance.EnableMask();
        }

        TWarningUI.TData lData = new TWarningUI.TData();
        lData.e_ButtonType = ieType;
        lData.m_Title = iTitle;
        lData.m_Info = iInformation;
        lData.m_ButtonName = iButton;
        lData.m_CancelName = iCancel;
        lData.e_CancelType = ieCancelType;

        if (m_UIArray[(int)MASK_TYPE.WARNING_UI] == null)
        {
            if (!m_LoadProcess.IsContainsKey(MASK_TYPE.WARNING_UI.ToString()))
            {
                m_LoadProcess.Add(MASK_TYPE.WARNING_UI.ToString(), lData);
                if (m_LoadProcess.Count == 1)
                {
                    LoadMaskUI(MASK_TYPE.WARNING_UI, lData);
                }
            }
        }
        else
        {
            m_UIArray[(int)MASK_TYPE.WARNING_UI].SetActive(true);
            Blur(true);
            // A held warning panel receives the new data directly in place of whatever it showed
            // before.
            m_UIArray[(int)MASK_TYPE.WARNING_UI].SendMessage("FadeIn", lData, SendMessageOptions.DontRequireReceiver);
            if (TMainMenuUI.Instance != null)
            {
                TMainMenuUI.Instance.DisableMask();
            }
        }

        lData = null;
    }

    public void DisableMaskUI(MASK_TYPE iType)
    {
        // Fades a held panel out but keeps it in its slot, so the next EnableMaskUI reuses it. An
        // empty slot or MAX does nothing.
        if (iType == MASK_TYPE.MAX)
            return;
        if (m_UIArray[(int)iType] == null)
            return;
        m_UIArray[(int)iType].SendMessage("FadeOut", SendMessageOptions.DontRequireReceiver);
        Blur(false);
    }

    public void DeleteMaskUI(MASK_TYPE iType)
    {
        // Destroys the panel and empties its slot, so the next request for this type loads the
        // prefab again.
        if (iType == MASK_TYPE.MAX)
            return;
        if (m_UIArray[(int)iType] == null)
            return;
        Destroy(m_UIArray[(int)iType]);
        m_UIArray[(int)iType] = null;
    }

    public void ClearAll()
    {
        // Destroys the panel in every slot except SYNCHRONIZE_UI and empties each of those slots.
        for (int i = 0; i < (int)MASK_TYPE.MAX; ++i)
        {
            // The synchronize panel is only faded, never destroyed, so its scene instance
            // survives. An empty slot is skipped.
            if (i == (int)MASK_TYPE.SYNCHRONIZE_UI)
            {
                if (m_UIArray[(int)MASK_TYPE.SYNCHRONIZE_UI] != null)
                    m_UIArray[(int)MASK_TYPE.SYNCHRONIZE_UI].SendMessage("FadeOut", SendMessageOptions.DontRequireReceiver);
                continue;
            }

            Destroy(m_UIArray[i]);
            m_UIArray[i] = null;
        }
    }
}
