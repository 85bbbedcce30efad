/*
 * Drives the game's startup sequence and holds two small UI and data helpers. TGameManager is a
 * lazily built singleton. Its methods each move e_InitialType to the next stage: account checks,
 * version check through TBOManager, server connect and login, account creation, data sync, DLC
 * check and data prepare. It then routes to a module by tutorial stage. Results arrive through
 * static events it subscribes to in its constructor and detaches in Release. Lost connections and
 * failed BO or download results lead to GoToReconnectUI. TInsertPicToLabel swaps numeric
 * $-delimited tokens in a UILabel for atlas sprites placed by a width count, and TMailSystem keeps
 * an indexed list of mail entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fenvelin.Network.T2048;
using Object = UnityEngine.Object;

#region Game General

public class TGameManager
{
    /// <summary>
    /// Each value is a distinct bit, so several data types can be held in one field;
    /// RefreshSynDataType folds new types into e_SynDataType with TCoreTools.Add.
    /// </summary>
    public enum SYN_DATA_TYPE
    {
        NONE = 0,
        PLAYER = 1 << 0,
        FRIEND = 1 << 1,
        INVITE_FRIEND = 1 << 2,
        TEAM_MEMBER = 1 << 3,
        TEAM = 1 << 4,
        STAGE = 1 << 5,
        BATTLE_FRIEND = 1 << 6,
        ROLE_RECORD = 1 << 7,
        ACHIEVEMENT = 1 << 8,
        MAIL = 1 << 9,
        STORE_FEEDBACK = 1 << 10,
    };

	/// <summary>
	/// Subscribes to static events. Release and the finalizer detach them.
	/// </summary>
	protected TGameManager()
	{
		// Created before the event subscriptions, so RefreshSynDataType has a lock object from the
		// start.
		m_Lock = new object();

		TBOManager.m_OnGetDataFinished += OnDataGotFromBO;
		TDownloadManager.m_OnCheckFileFinished += OnDLCChecked;
		TConnectServer.s_ConnectedCB += OnConnected;
		TConnectServer.s_DisconnectedCB += OnDisconnected;

        // Read once per instance and stored globally; the account checks pass this value to
        // TBOManager.CheckIDExist, so it must be set before they run.
        TGlobal.s_UDID = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        TDebug.Warning("UDID : " + TGlobal.s_UDID);
	}

	protected static TGameManager s_Instance = null;
	/// <summary>
	/// Lazily creates the singleton on first access. Release followed by another access builds a
	/// new instance, which subscribes its own handlers.
	/// </summary>
	public static TGameManager Instance
	{
		get
		{
			Create();
			return s_Instance;
		}
	}

	/// <summary>
	/// Holds the sync data types received since the last SynchronizePlayerData, which resets it to
	/// NONE; e_RequestSynDataType records what was asked for.
	/// </summary>
	public SYN_DATA_TYPE e_SynDataType = SYN_DATA_TYPE.NONE;
	public SYN_DATA_TYPE e_RequestSynDataType = SYN_DATA_TYPE.NONE;

	/// <summary>
	/// Static, so it outlives Release: OnConnected sets CONNECT, OnDisconnected sets DISCONNECT,
	/// and GoToReconnectUI puts it back to WAIT_CONNECT.
	/// </summary>
	public static TGlobalEnum.ONLINE_TYPE s_eOnlineType = TGlobalEnum.ONLINE_TYPE.WAIT_CONNECT;

	/// <summary>
	/// Set true only in CheckVersionFinish when the version matches; ReInitial clears it.
	/// </summary>
	protected bool m_IsCheckVersionOK = false;
	public bool IsCheckVersionOK { get { return m_IsCheckVersionOK; } }

	/// <summary>
	/// Set by CreateAccuntOK and cleared by ReInitial; nothing in this class reads it.
	/// </summary>
	protected bool m_IsCreateRole = false;

	/// <summary>
	/// Only RefreshSynDataType takes this lock.
	/// </summary>
	protected object m_Lock;

	/// <summary>
	/// Makes BulledAndMailInitial fetch mail once per manager instance; ReInitial does not reset
	/// it.
	/// </summary>
	protected bool m_IsFirstInMainMenu = true;

	protected TGlobalEnum.GAME_INITIAL_TYPE e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.NONE;
	public TGlobalEnum.GAME_INITIAL_TYPE InitialType { get { return e_InitialType; } set { e_InitialType = value; } }

    protected Dictionary<string, ushort> m_ActionDic;

	/// <summary>
	/// When TBOManager.IsOpen() returns 2, CheckVersionFinish lets the flow go on only if this is
	/// true; GreenCard sets it.
	/// </summary>
	public bool m_AllowConnect = false;

	~TGameManager()
	{
		m_Lock = null;

		TBOManager.m_OnGetDataFinished -= OnDataGotFromBO;
		TDownloadManager.m_OnCheckFileFinished -= OnDLCChecked;
		TConnectServer.s_ConnectedCB -= OnConnected;
		TConnectServer.s_DisconnectedCB -= OnDisconnected;
	}

	public static void Create()
	{
		if (s_Instance == null)
			s_Instance = new TGameManager();
	}

	/// <summary>
	/// Detaches the current instance's handlers before dropping it, so a later Instance access
	/// builds a fresh manager without the old handlers also firing.
	/// </summary>
	public static void Release()
	{
		if (s_Instance!=null)
		{
			TBOManager.m_OnGetDataFinished -= s_Instance.OnDataGotFromBO;
			TDownloadManager.m_OnCheckFileFinished -= s_Instance.OnDLCChecked;
			TConnectServer.s_ConnectedCB -= s_Instance.OnConnected;
			TConnectServer.s_DisconnectedCB -= s_Instance.OnDisconnected;
			s_Instance = null;
		}
	}

	public void Update()
	{

	}

    /// <summary>
    /// The stage passes through LOAD_GAME_DATA and is set to LOAD_GAME_DATA_OK in the same call, so
    /// a caller only ever sees the OK value afterwards.
    /// </summary>
    public void LoadData()
    {
		THelpDataCenter.Initial("xml/HelpData");

        TLocalizationSystem.Instance.LoadData("Localization/TutorialLocalization1");

        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.LOAD_GAME_DATA;
		LoadDataOK();

		TDebug.Log("[TGameManager.LoadData] is finish");
    }

	/// <summary>
	/// Loads cached localization texts from PlayerPrefs, one key per file name. The flag on
	/// TDownloadManager makes this run once until something clears it.
	/// </summary>
	public void LoadLocalizationDataForRealTime()
	{
		// Localization  
		if(!TDownloadManager.Instance.m_IsLocalizationFileLoadFinish)
		{
			string localizationString;
			// PlayerPrefs.GetString returns an empty string for a missing key, so absent files are
			// skipped by the check below.
			localizationString = PlayerPrefs.GetString("AchLocalization.txt_File");
			if(!string.IsNullOrEmpty(localizationString))
				TLocalizationSystem.Instance.LoadDataByText("AchLocalization.txt_File",localizationString);

			localizationString = PlayerPrefs.GetString("RoleOpVoLocalization.txt_File");
			if(!string.IsNullOrEmpty(localizationString))
				TLocalizationSystem.Instance.LoadDataByText("RoleOpVoLocalization.txt_File",localizationString);
		
			localizationString = PlayerPrefs.GetString("RoleSkVoLocalization.txt_File");
			if(!string.IsNullOrEmpty(localizationString))
				TLocalizationSystem.Instance.LoadDataByText("RoleSkVoLocalization.txt_File",localizationString);

			localizationString = PlayerPrefs.GetString("HelpLocalization.txt_File");
			if(!string.IsNullOrEmpty(localizationString))
				TLocalizationSystem.Instance.LoadDataByText("HelpLocalization.txt_File",localizationString);
			
			localizationString = PlayerPrefs.GetString("SkillLocalization.txt_File");
			if(!string.IsNullOrEmpty(localizationString))
				TLocalizationSystem.Instance.LoadDataByText("SkillLocalization.txt_File",localizationString);

			localizationString = PlayerPrefs.GetString("StageLocalization.txt_File");
			if(!string.IsNullOrEmpty(localizationString))
				TLocalizationSystem.Instance.LoadDataByText("StageLocalization.txt_File",localizationString);

            localizationString = PlayerPrefs.GetString("MaterialLocalization.txt_File");
            if (!string.IsNullOrEmpty(localizationString))
                TLocalizationSystem.Instance.LoadDataByText("MaterialLocalization.txt_File", localizationString);

            localizationString = PlayerPrefs.GetString("BuffStLocalization.txt_File");
            if (!string.IsNullOrEmpty(localizationString))
                TLocalizationSystem.Instance.LoadDataByText("BuffStLocalization.txt_File", localizationString);

			localizationString = PlayerPrefs.GetString("RankLocalization.txt_File");
			if(!string.IsNullOrEmpty(localizationString))
				TLocalizationSystem.Instance.LoadDataByText("RankLocalization.txt_File",localizationString);

			localizationString = PlayerPrefs.GetString("SystemLocalization.txt_File");
			if(!string.IsNullOrEmpty(localizationString))
				TLocalizationSystem.Instance.LoadDataByText("SystemLocalization.txt_File",localizationString);

			// Set even when no cached text was found, so a later call loads nothing until the flag
			// is cleared.
			TDownloadManager.Instance.m_IsLocalizationFileLoadFinish=true;	
		}
	}

	public void LoadDataOK()
	{
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.LOAD_GAME_DATA_OK;
	}

	/// <summary>
	/// The BO reply arrives through TBOManager.m_OnGetDataFinished, which runs OnDataGotFromBO and,
	/// on success, CheckVersionFinish.
	/// </summary>
	public void CheckVersion()
	{
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.CHECK_VERSION;
		TBOManager.Instance.GetDataFromBO();
    }

	public void CheckHolyStoneAccunt()
	{
		// Looks up an account for this device under the game's own name and publish code; the
		// answer comes back through CheckHolyStoneIDExist.
		TBOManager.Instance.CheckIDExist(CheckHolyStoneIDExist,TBOManager.Instance.m_GameName,TBOManager.Instance.m_PublishCode,TGlobal.s_UDID);
	}	

	protected void CheckHolyStoneIDExist(string iID)
	{
		// "0" means no account here. The flow then checks the "2048" account; any other ID goes
		// straight to the version check.
		if (iID.Equals("0"))
		{
			TDebug.Warning("holystone no accunt");
			Check2048Accunt();
		}
		else
		{
			TDebug.Warning("holystone has accunt");
			CheckVersion();
		}
	}

	public void Check2048Accunt()
	{
		TBOManager.Instance.CheckIDExist( Check2048IDExist,  "2048", "TWN", TGlobal.s_UDID);
	}

	/// <summary>
	/// Second step of the account lookup. "0" again means no account, so the flow goes on to the
	/// version check as a new player.
	/// </summary>
	protected void Check2048IDExist(string iID)
	{
		if (iID.Equals("0"))
		{
			TDebug.Warning("2048 no accunt");
			CheckVersion();
		}
		else
		{
			TDebug.Warning("2048 has accunt");
			
			// An existing "2048" account stops the startup flow here: its ID is kept for
			// TAccuntExchangeUI and the exchange warning is shown instead of starting the version
			// check.
			TAccuntExchangeUI.s_SourceID = iID;
			TMaskUI.Instance.EnableMaskUI( TMaskUI.MASK_TYPE.ACCUNT_EXCHANGE_WARNNING );
			TInitialUI.s_IsOldPlayer = true;
		}
	}

	public void CheckVersionFinish()
	{
		// The player object must exist before the version branch below writes its player ID.
		if (TPlayer.Instance == null)
			TPlayer.Create();

        // A nonzero account status shows the error dialog with the player ID and stops the flow;
        // e_InitialType stays at CHECK_VERSION.
        if (TBOManager.Instance.GetPlayerAccuntStatus() != 0)
        {
            TMaskUI.Instance.EnableWarningUI("帳號異常", 
                "帳號發生異常狀況，請聯繫客服人員\n\n" +
                "您的ID：" + TBOManager.Instance.GetPlayerID().ToString() + "\n\n"
                + "客服聯繫方式：service@support.example", TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.ACCUNT_STATUS_ERROR, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }

		// IsOpen() returning 0, or returning 2 while m_AllowConnect is false, sends the game to
		// the maintenance module. The switch is skipped when that module is already current, when
		// no module exists, or during a fade; the method returns either way.
		if (TBOManager.Instance.IsOpen() == 0 || (TBOManager.Instance.IsOpen() == 2 && !m_AllowConnect))
		{
			if (TModuleSystem.Instance.CurrentModule()!=null &&
			    TModuleSystem.Instance.CurrentModule().ModuleID != (int)TGlobalEnum.MODULE_TYPE.MAINTAIN &&
			    TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE)
			{
				TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.MAINTAIN, 2.0f);
			}
			return;
		}

		string version = TBOManager.Instance.GetVersion();
		// The literal "FOR DEBUG" skips the comparison; otherwise the BO version must equal
		// m_VersionCode exactly, character for character.
		if (version.Equals("FOR DEBUG") || TSystem.Instance.m_VersionCode.Equals(version))
		{
			TPlayer.Instance.PlayerData.m_PlayerID = TBOManager.Instance.GetPlayerID();
			TDebug.Log("ID:"+ TPlayer.Instance.PlayerData.m_PlayerID);
			m_IsCheckVersionOK = true;
			e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.CHECK_VERSION_OK;
		}
		else
			VersionNeedUpdate();
	}

	public void VersionNeedUpdate()
	{
		e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.VERSION_NEED_UPDATE;
		TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("VERSION_ERROR"), TLocalizationSystem.Instance.GetText("DOWNLOAD_NEW_VERSION"), TLocalizationSystem.Instance.GetText("DOWNLOAD"), TWarningUIButton.BUTTON_TYPE.VERSION_UPDATE);
	}

	public void ConnectToServer()
	{
		e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.CONNECT_SERVER;
		// The server address is expected as "host:port". "host:7000" gives m_IP "host" and m_Port
		// 7000. A string with no ':' yields one element, so the reconnect UI is requested.
		string[] ipPort = TBOManager.Instance.GetGameServerIP().Split(':');
		if (ipPort.Length <= 1)
		{
			GoToReconnectUI();
		}
		else
		{
			TConnectServer.Instance.m_IP = ipPort[0];
			// If the port text is not a number, TryParse leaves m_Port at 0.
			Int32.TryParse(ipPort[1], out TConnectServer.Instance.m_Port);
		}
		// ConnectCB decides between CONNECT_SERVER_OK and the reconnect UI once the attempt ends.
		TConnectServer.Instance.ConnectToServer(ConnectCB, "xml/T2048Action");
    }

	public void ConnectToServerOK()
	{
		e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.CONNECT_SERVER_OK;
    }

	public void Login()
	{
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.LOGIN;

        // The login action is sent only on a live link; otherwise the game goes to the reconnect
        // UI.
        if (TConnectServer.Instance.IsConnected2())
        {
            TCSend_Login CSAction = new TCSend_Login();
            TConnectServer.Instance.SendAction(CSAction);
        }
		else
			GoToReconnectUI();
	}

	public void LoginOK()
	{
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.LOGIN_OK;
    }

	/// <summary>
	/// Stores login and account types on TPlayer statically; TPlayer.Instance must already exist,
	/// as CheckVersionFinish ensures.
	/// </summary>
	public void LoginStatus(TGlobalEnum.LOGIN_TYPE ieLoginType, TGlobalEnum.ACCUNT_TYPE ieAccuntType, string iPlayerID)
	{
        TPlayer.e_LoginType = ieLoginType;
        TPlayer.e_AccuntType = ieAccuntType;
		TPlayer.Instance.PlayerData.m_PlayerID = iPlayerID; 
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.LOGIN_OK;
		// Logged in to the game server: from now on a queued action that finds the link down runs TBreakLineProcess.
		TConnectServer.Instance.m_IsLoginServer = true;
		TDebug.Log("LoginStatus : " + ieLoginType.ToString() + " : " + ieAccuntType.ToString() + " : " + iPlayerID);
    }

	public void AccuntCheck()
	{
        if (TConnectServer.Instance.IsConnected2())
        {
            // An account type of NONE marks a new player. The type is set to NORMAL before the
            // create request goes out, and the stage waits at CREATE_ACCUNT; any other type skips
            // straight to CREATE_ACCUNT_OK.
            if (TPlayer.e_AccuntType == TGlobalEnum.ACCUNT_TYPE.NONE)
            {
                TPlayer.e_AccuntType = TGlobalEnum.ACCUNT_TYPE.NORMAL;
                e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.CREATE_ACCUNT;
                TCSend_CreateAccunt CSAction = new TCSend_CreateAccunt();
                TConnectServer.Instance.SendAction(CSAction);
            }
            else
                e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.CREATE_ACCUNT_OK;
        }
		else
			GoToReconnectUI();
	}

	public void CreateAccuntOK()
	{
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.CREATE_ACCUNT_OK;
		m_IsCreateRole = true;
    }

	public void SynchronizePlayerData()
	{
        // Received types are cleared and PLAYER is recorded as requested before sending, so flags
        // from the reply build up from NONE.
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.SYNCHRONIZE_PLAYER_DATA;
        e_SynDataType = SYN_DATA_TYPE.NONE;
        if (TConnectServer.Instance.IsConnected2())
        {
            e_RequestSynDataType = SYN_DATA_TYPE.PLAYER;
            TCSend_RequestSynchronizePlayerData p = new TCSend_RequestSynchronizePlayerData();
            TConnectServer.Instance.SendAction(p);
        }
		else
			GoToReconnectUI();
	}

	public void SynchronizePlayerDataOK()
	{
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.SYNCHRONIZE_PLAYER_DATA_OK;
    }

	public void CheckDLC()
	{
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.UPDATE_DATA;
		// The download result comes back through TDownloadManager.m_OnCheckFileFinished into
		// OnDLCChecked.
		TDownloadManager.Instance.CheckDownloadFiles(TBOManager.Instance.GetFileServerIP());
    }

	public void UpdateDataOK()
	{
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.UPDATE_DATA_OK;
    }

	public void InitialGameData()
	{
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.INITIAL;

        // The texture loads and the move to INITIAL_OK below happen whether or not this connection
        // check passed.
        if (TConnectServer.Instance.IsConnected2())
			TPlayer.Instance.DataPrepare();
		else
			GoToReconnectUI();

		if (TGameInitial.Instance != null)
		{
			TGameInitial.Instance.LoadGachaTexture();
			TGameInitial.Instance.LoadActivityTexture();
		}

        InitialGameDataOK();
    }

	public void InitialGameDataOK()
	{
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.INITIAL_OK;
    }

	public void ConnectCB()
	{
		if (TConnectServer.Instance.IsConnected2())
		{
			TDebug.Log("Connecting");
			ConnectToServerOK();
		}
        else
            GoToReconnectUI();
    }

	public void GoToGameTitle()
	{
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.GAME_TITLE;

        TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.TITLE, 2.0f);
    }

	public void GoToMainMenu()
	{
		// Routes by tutorial stage. TUTORIAL_1 and TUTORIAL_3 start the first and second stage of
		// island I001. TUTORIAL_2 and GACHA go to the main menu with the collider enabled.
		// CREATE_ROLE opens role creation, and any other value goes to the plain main menu.
		if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1)
		{
			e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.TUTORIAL_1;

			List<TStageDataCenter.TStageData> stageDataList;
			stageDataList = TStageDataCenter.Instance.GetIslandStage(TGlobalEnum.ISLAND_TYPE.I001.ToString());
            if (stageDataList != null)
            {
                // The player's stage dictionary must hold an I001 entry with at least as many
                // items as the index used, or the indexer throws.
                List<TPlayerData.TStageData> playerStageDataList = TPlayer.Instance.PlayerData.m_StageStatusData[TGlobalEnum.ISLAND_TYPE.I001.ToString()];
                TGlobal.s_SelectPlayerStage = playerStageDataList[0];
                TGlobal.s_SelectStage = stageDataList[0];
                TGlobal.s_SelectMonsterGroupID = TGlobal.s_SelectStage.MonsterGroupID;

                // A stage whose first talk ID has scenario data opens the scenario module with
                // that ID; otherwise the battle starts directly.
                TScenarioDataCenter.TScenarioData scenarioData = TScenarioDataCenter.Instance.GetData(TGlobal.s_SelectStage.TalkId1);
                if (scenarioData == null)
                {
                    TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.BATTLE, 2.0f);
                }
                else
                {
                    TScenarioUI.s_ScenarioID = TGlobal.s_SelectStage.TalkId1;
                    TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.SCENARIO, 2.0f);
                }
				TLocalizationSystem.Instance.LoadData("Localization/TutorialLocalization1");
            }
		}
		else if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2)
		{
			if (TPlayer.s_SuperColliderCollider != null)
				TPlayer.s_SuperColliderCollider.enabled = true;
			e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.TUTORIAL_2;
			TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.MAINMENU, 2.0f);
			TLocalizationSystem.Instance.LoadData("Localization/TutorialLocalization1");
		}
		else if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_3)
		{
			e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.TUTORIAL_3;

			List<TStageDataCenter.TStageData> stageDataList;
			stageDataList = TStageDataCenter.Instance.GetIslandStage(TGlobalEnum.ISLAND_TYPE.I001.ToString());
			if (stageDataList != null)
			{
				List<TPlayerData.TStageData> playerStageDataList = TPlayer.Instance.PlayerData.m_StageStatusData[TGlobalEnum.ISLAND_TYPE.I001.ToString()];
				TGlobal.s_SelectPlayerStage = playerStageDataList[1];
				TGlobal.s_SelectStage = stageDataList[1];
				TGlobal.s_SelectMonsterGroupID = TGlobal.s_SelectStage.MonsterGroupID;

				TScenarioDataCenter.TScenarioData scenarioData = TScenarioDataCenter.Instance.GetData(TGlobal.s_SelectStage.TalkId1);
				if (scenarioData == null)
				{
					TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.BATTLE, 2.0f);
				}
				else
				{
					TScenarioUI.s_ScenarioID = TGlobal.s_SelectStage.TalkId1;
					TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.SCENARIO, 2.0f);
				}
				TLocalizationSystem.Instance.LoadData("Localization/TutorialLocalization1");
			}
			// Shown even when the stage list is null and no module change was requested.
			TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.TUTORIAL_3);
		}
		else if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.CREATE_ROLE)
		{
			e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.CREATE_ROLE;
			TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.CREATE_ROLE, 2.0f);
        }
		else if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA)
		{
			if (TPlayer.s_SuperColliderCollider != null)
				TPlayer.s_SuperColliderCollider.enabled = true;
			e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.GACHA;
			TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.MAINMENU, 2.0f);
			TLocalizationSystem.Instance.LoadData("Localization/TutorialLocalization1");
        }
		else
		{
			e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.MAIN_MENU;
			TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.MAINMENU, 2.0f);
		}
    }

    public void RestartBattle()
    {
		// sync team
		TCSend_TeamSelect p = new TCSend_TeamSelect(TPlayer.Instance.PlayerData.SelectTeamIndex);
		TConnectServer.Instance.SendAction(p);

        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.RESUME_BATTLE;
        TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.BATTLE, 1.0f);
    }

	public void ResumeBattle()
	{
		e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.RESUME_BATTLE;
		TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.BATTLE, 1.0f);
	}

	/// <summary>
	/// Clears both the gap-tween snapshot and the battle snapshot, with their flags. It resets
	/// compete mode to NORMAL and m_MaxSupremeSymbol to 5.0, then routes as GoToMainMenu does.
	/// </summary>
	public void GiveupBattle()
	{
		TGlobal.s_IsGapTweenSnapshotExists = false;
		TBattleTimeMachine.Instance.RemoveGapTweenSnapshot();
        TGlobal.s_CompeteModeType = TGlobalEnum.COMPETE_MODE_TYPE.NORMAL;
        TGlobal.s_IsSnapshotExists = false;
		TBattleTimeMachine.Instance.RemoveSnapshot();
        TFormula.Instance.m_MaxSupremeSymbol = 5.0f;
        GoToMainMenu();
    }

	public void RefreshSynDataType(SYN_DATA_TYPE iType)
	{
		lock (m_Lock)
		{
			e_SynDataType = TCoreTools.Add<SYN_DATA_TYPE>(e_SynDataType, iType);
		}
	}

    public void ReConnect()
    {
        // Startup stage and received sync flags are cleared first, so the next run starts from
        // NONE.
        e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.NONE;
        e_SynDataType = SYN_DATA_TYPE.NONE;

        // When connected, it disconnects on purpose (no longer logged in, so TBreakLineProcess
        // leaves this drop alone) and then goes on as offline: back to the initial module.
        if (TConnectServer.Instance.IsConnected2())
        {
            TConnectServer.Instance.m_IsLoginServer = false;
            TConnectServer.Instance.Client.Disconnect();
            // Called again after the disconnect, so the offline branch below does the module
            // change.
            ReConnect();
        }
        else
        {
			TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.INITIAL, 2.0f);
            TAudioManager.Instance.StopBGM();
            TAudioManager.Instance.StopAllSound();
        }
    }

	/// <summary>
	/// Handler for TBOManager.m_OnGetDataFinished; any result other than SUCCESS marks
	/// CHECK_VERSION_FAIL and goes to the reconnect UI.
	/// </summary>
	public void OnDataGotFromBO(int iResult)
	{
		BO_RETURN boResult = (BO_RETURN)iResult;
        TDebug.Log("data got from BO with " + boResult);

		if (boResult == BO_RETURN.SUCCESS)
		{
			CheckVersionFinish();
        }
		else
		{
			e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.CHECK_VERSION_FAIL;
			GoToReconnectUI();
		}
	}

	/// <summary>
	/// Handler for TDownloadManager.m_OnCheckFileFinished; any result other than SUCCESS marks
	/// UPDATE_DATA_FAIL and goes to the reconnect UI.
	/// </summary>
	public void OnDLCChecked(int iResult)
	{
        DL_RETURN result = (DL_RETURN)iResult;
  
  		TDebug.Log("data dl from file server with " + result);

		if (result == DL_RETURN.SUCCESS)
		{
			UpdateDataOK();
        }
		else
		{
            e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.UPDATE_DATA_FAIL;
            GoToReconnectUI();
        }
	}

	/// <summary>
	/// Subscribed by BulledAndMailInitial. Both branches detach it: success goes through
	/// OpenBulletin, which unsubscribes, and failure unsubscribes directly. So each subscription
	/// handles one reply.
	/// </summary>
	public void OnGetMailRewardBO(int iResult)
	{
		BO_RETURN boResult = (BO_RETURN)iResult;
		TDebug.Log("data got from BO with " + boResult);

		if (boResult == BO_RETURN.SUCCESS)
		{
			OpenBulletin();

			TRewardInfo lLoginReward = TBOManager.Instance.GetRewardList(TGlobalEnum.LOGIN_REWARD_TYPE.CONSECUTIVE);
			// The login reward popup opens only when a consecutive reward exists and lists at
			// least one reward.
			if (lLoginReward != null && lLoginReward.set_reward.Count != 0)
			{
				TLoginRewardUI.se_Type = TGlobalEnum.LOGIN_REWARD_TYPE.CONSECUTIVE;
				TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.LOGIN_REWARD, lLoginReward);
			}
		}
		else
		{
			TBOManager.m_OnGetDataFinishedForMail -= OnGetMailRewardBO;
		}
	}

	/// <summary>
	/// Replaces the player's system mail list with the BO copy; a null or empty BO list leaves it
	/// empty.
	/// </summary>
	public void OpenBulletin()
	{
		TMaskUI.Instance.EnableMaskUI( TMaskUI.MASK_TYPE.BULLETIN );

		// BO Clean event
		TBOManager.m_OnGetDataFinishedForMail -= OnGetMailRewardBO;
		
		// Clean SysMailList
		TPlayer.Instance.PlayerData.m_SysMailInfoList.Clear();
		
		// Input new SysMailList
		List<TSysMailInfo> boMaildataList = TBOManager.Instance.GetSysMail();
		if(boMaildataList != null && boMaildataList.Count>0)
		{
			foreach(TSysMailInfo maildata in boMaildataList)
			{
				TPlayer.Instance.PlayerData.m_SysMailInfoList.Add(maildata);
			}
		}
	}

	protected void OnConnected()
	{
		TDebug.Warning("Connected Callback Invoke");
		s_eOnlineType = TGlobalEnum.ONLINE_TYPE.CONNECT;
	}

	public void OnDisconnected()
	{
		TDebug.Warning("Disconnected Callback Invoke");
		s_eOnlineType = TGlobalEnum.ONLINE_TYPE.DISCONNECT;
	}

    /// <summary>
    /// Like ReConnect, but also clears the requested sync type, the version flag and the
    /// create-role flag; m_AllowConnect and m_IsFirstInMainMenu keep their values.
    /// </summary>
    public void ReInitial()
    {
        e_SynDataType = SYN_DATA_TYPE.NONE;
        e_RequestSynDataType = SYN_DATA_TYPE.NONE;
        m_IsCheckVersionOK = false;
		m_IsCreateRole = false;
		e_InitialType = TGlobalEnum.GAME_INITIAL_TYPE.NONE;
        if (TConnectServer.Instance.IsConnected2())
        {
            TConnectServer.Instance.m_IsLoginServer = false;
            TConnectServer.Instance.Client.Disconnect();
            ReInitial();
        }
        else
        {
			TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.INITIAL, 2.0f);
            TAudioManager.Instance.StopBGM();
            TAudioManager.Instance.StopAllSound();
        }
    }

	/// <summary>
	/// Does nothing while already on the disconnect screen, mid-fade, or with no current module.
	/// When connected, it disconnects on purpose (no longer logged in, so TBreakLineProcess leaves
	/// this drop alone) and then goes on as offline.
	/// </summary>
	public void GoToReconnectUI()
	{
		if (TModuleSystem.Instance.CurrentModule() != null && 
		    TModuleSystem.Instance.CurrentModule().ModuleID != (int)TGlobalEnum.MODULE_TYPE.RECONNECT &&
		    TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE)
		{
			if (TConnectServer.Instance.IsConnected2())
			{
				TConnectServer.Instance.m_IsLoginServer = false;
				TConnectServer.Instance.Client.Disconnect();
				GoToReconnectUI();
			}
			else
			{
                // Marked as waiting before the module change, so the status reads WAIT_CONNECT
                // while the reconnect screen loads.
                s_eOnlineType = TGlobalEnum.ONLINE_TYPE.WAIT_CONNECT;
				TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.RECONNECT, 2.0f);
				TAudioManager.Instance.StopBGM();
				TAudioManager.Instance.StopAllSound();
			}
		}
	}

	public void GreenCard()
	{
		// Not update, need update dont grenn card
		if (TBOManager.Instance.IsOpen() != 2)
			return;

		m_AllowConnect = true;
		ReConnect();
	}

	/// <summary>
	/// Runs the mail and reward fetch only on the first call for this manager; the reply goes to
	/// OnGetMailRewardBO.
	/// </summary>
	public void BulledAndMailInitial()
	{
		if (m_IsFirstInMainMenu)
		{
			m_IsFirstInMainMenu = false;
			TBOManager.m_OnGetDataFinishedForMail += OnGetMailRewardBO;
			TBOManager.Instance.GetMailRewardBO();
		}
	}
}

#endregion
#region Game Instance

/// <summary>
/// Singleton component: Awake keeps the first instance and destroys only the component of any later
/// one.
/// </summary>
public class TInsertPicToLabel : MonoBehaviour
{
	/// <summary>
	/// Width unit ratio: CJK ideographs and the listed full-width marks count as 2 units, other
	/// characters as 1, and one unit spans half the font size in pixels.
	/// </summary>
	protected const int BYTE_COUNT = 2;

	protected static TInsertPicToLabel s_Instance = null;

    public UIAtlas m_Atlas = null;

	/// <summary>
	/// Full-width punctuation and the ideographic space are counted as 2 units in GetLength, like
	/// CJK ideographs.
	/// </summary>
	protected char[] m_charAry = new char[] {'？', '，', '！', '．', '　'};

    public static TInsertPicToLabel Instance
    {
		get { return s_Instance; }
	}

	void Awake()
	{
        if (s_Instance == null)
            s_Instance = this;
        else
            Destroy(this);
    }

    /// <summary>
    /// Splits the label text on '$', and each segment that parses as an integer becomes a sprite,
    /// so "Deal $3$ damage" gives one icon between two text runs. The label text is rebuilt without
    /// the tokens, and the new sprites are returned to the caller.
    /// </summary>
    public List<UISprite> InsertPicToText(UILabel iSkillLabel)
    {
        List<UISprite> uiSpriteList = new List<UISprite>();
        int iSize = iSkillLabel.fontSize;
        int iHalfSize = iSize / BYTE_COUNT;
        // Label width in units. For example, width 200 at fontSize 20 gives 200 / 20 * 2 = 20
        // units per line, with iHalfSize 10.
        int iW = (int)(iSkillLabel.width / (float)iSkillLabel.fontSize * BYTE_COUNT);
        string strText = iSkillLabel.text;
        // Cleared first so GetLength below measures only the text already appended, which is the
        // text before the current icon.
        iSkillLabel.text = string.Empty;

        string[] strSplit = strText.Split('$');

        UISprite uiSprite = null;
        int iKey = 0;

		string strO = "　　";

        for (int i = 0; i < strSplit.Length; i++)
        {
            if (Int32.TryParse(strSplit[i], out iKey))
            {
                GameObject go = new GameObject();
                // Each icon is a new GameObject under the label's parent, placed at the label's
                // local position and then offset.
                TCoreTools.AddChild(iSkillLabel.transform.parent, go.transform);

                int iX = 0;
                int iY = 0;

                uiSprite = go.AddComponent<UISprite>();

                uiSprite.transform.localPosition = new Vector3(iSkillLabel.transform.localPosition.x, iSkillLabel.transform.localPosition.y, 0.0f);
                uiSprite.atlas = m_Atlas;
                uiSprite.depth = iSkillLabel.depth;

                uiSprite.width = iSkillLabel.fontSize;
                uiSprite.height = iSkillLabel.fontSize;

                int iLength = GetLength(iSkillLabel.text);

                // Fits on the first line: 4 units of text give iY -10 and iX 4 * 10 + 20 = 60 with
                // fontSize 20.
                if (iLength <= iW)
                {
                    iY = -iHalfSize;
                    iX = iLength * iHalfSize + iSize;
                }
                else
                {
                    // Wrapped case, with iW 20 and 45 units: iYFixCount 2 and iY -20 * 2 - 10 =
                    // -50. iNewX is 45 - 40 = 5, rounded up to 6 below, so iX is 6 * 10 + 20 = 80.
                    int iYFixCount = iLength / iW;
                    int iNewX = 0;
                    if (iYFixCount != 0)
                    {
                        iY = -iSize * iYFixCount - iHalfSize;
                        iNewX = iLength - iW * iYFixCount;
                    }
                    else
                    {
                        iY = -iHalfSize;
                        iNewX = iLength - iW;
                    }

                    if (iNewX % 2 != 0)
                        iNewX++;

                    iX = iNewX * iHalfSize + iSize;
                }
				uiSprite.transform.localPosition += new Vector3((float)iX, (float)iY, 0f);

				// Tokens are 1-based; PicSpriteName subtracts one before asking TTools for the
				// sprite name.
				uiSprite.spriteName = PicSpriteName(iKey);

                uiSpriteList.Add(uiSprite);
                // Two ideographic spaces reserve 4 units of width in the text where the icon sits,
                // since GetLength counts each as 2.
                iSkillLabel.text += strO;
            }
            else
            {
                iSkillLabel.text += strSplit[i];
            }
        }

        return uiSpriteList;
	}

	protected string PicSpriteName(int iKey)
    {
        iKey--;

        string strName = TTools.NumberToSymbolName(iKey);
        
        return strName;
    }

    public int GetLength(string iText)
    {
        int iLength = 0;
        int iNumeral;
        char ch;

        // Bounds of the CJK Unified Ideographs block, U+4E00 to U+9FFF; code points inside it
        // count as 2 units.
        int iCJKeze0 = System.Convert.ToInt32("4e00", 16);
        int iCJKeze1 = System.Convert.ToInt32("9fff", 16);

        for (int i = 0; i < iText.Length; ++i)
        {
            // Reads the code point at index i; the loop still advances one char at a time.
            iNumeral = char.ConvertToUtf32(iText, i);

            if (iNumeral >= iCJKeze0 && iNumeral <= iCJKeze1)
            {
                iLength += BYTE_COUNT;
            }
            else if(IsMatch(iText[i]))
            {
                iLength += BYTE_COUNT;
            }
            else
            {
                iLength += 1;
            }
        }

        return iLength;
    }

    protected bool IsMatch(char iChar)
    {
        for (int i = 0; i < m_charAry.Length; ++i)
        {
            if (m_charAry[i].Equals(iChar))
            {
                return true;
            }
        }

        return false;
    }
}

/// <summary>
/// Singleton component holding mail entries in insertion order; duplicates destroy their own
/// component in Awake.
/// </summary>
public class TMailSystem : MonoBehaviour
{
	public class TMailData
	{
		public int m_ID;
		public string m_Title;
		public string m_Desc;
	};

	protected static TMailSystem s_Instance = null;
	protected List<TMailData> m_MailDataList = new List<TMailData>();

	public static TMailSystem Instance { get { return s_Instance; } }

	protected void Awake()
	{
		if (s_Instance==null)
			s_Instance = this;
		else
			Destroy(this);
	}

	protected void OnDestroy()
	{
		// Clears the static reference only when it points at this component, so destroying a
		// duplicate leaves the live one registered.
		if (s_Instance == this)
			s_Instance = null;

		m_MailDataList.Clear();
		m_MailDataList = null;
	}

	public int GetMailCount()
	{
		return m_MailDataList.Count;
	}

	public void CreateMailData(int iID, string iTitle, string iDesc)
	{
		TMailData pMailData = new TMailData();
		if (pMailData != null)
		{
			pMailData.m_ID = iID;
			pMailData.m_Title = iTitle;
			pMailData.m_Desc = iDesc;
			m_MailDataList.Add(pMailData);
		}
	}

	/// <summary>
	/// An index outside 0 to Count - 1 returns null instead of throwing.
	/// </summary>
	public TMailData GetMailData(int iIndex)
	{
		if (iIndex < 0 || iIndex >= m_MailDataList.Count)
			return null;
		return m_MailDataList[iIndex];
	}

}

#endregion
