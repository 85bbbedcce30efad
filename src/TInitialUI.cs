/*
 * Drives the startup sequence on the initial screen. Initial picks the first server step from the
 * network status and the game manager's state. Update then polls TGameManager.Instance.InitialType
 * every frame and makes the matching next call, so each step starts only after the manager reports
 * the result of the one before. The player-data sync walks a fixed chain of server requests, kept
 * in order by a cursor on the game manager and by static per-message flags. When initialisation
 * finishes, it either offers to resume a saved battle through a warning dialog or opens the main
 * menu, while TTips and TLoading provide the hints and progress display.
 */
using UnityEngine;
using System;
using System.Collections;
using MongoDB.Bson;
using MongoDB.Driver;
using System.Collections.Generic;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TInitialUI : MonoBehaviour 
{
	/// <summary>
	/// Public flag checked at the CHECK_VERSION_OK step; when true, the reward request is posted
	/// and the flag is cleared, so later frames do not send it again.
	/// </summary>
	public static bool s_IsOldPlayer = false;
	static public TInitialUI s_Instance = null;
	static public TInitialUI Instance
	{
		get
		{
			return s_Instance;
		}
	}

	public UILabel m_StatusLabel;
	public TTips m_Tips;
	public TLoading m_Loading;
	protected bool m_IsLoaded = false;
	#region Function
	/// <summary>
	/// The first instance registers as the singleton, and a later one destroys this component. The
	/// tips panel starts cycling here, so m_Tips must be assigned in the scene.
	/// </summary>
	private void Awake ()
	{
		if (s_Instance == null) s_Instance = this;
		else Destroy(this);
		m_Tips.Initial();
	}

	/// <summary>
	/// Clears the singleton only if it points at this object, so destroying a duplicate leaves the
	/// live instance registered.
	/// </summary>
	private void OnDestroy ()
	{
		if (s_Instance == this) s_Instance = null;
	}

	private void Loaded ()
	{
		TMaskUI.Instance.ClearAll();
	}

	/// <summary>
	/// Null results are ignored, so m_IsLoaded flips to true only for a real loaded object.
	/// </summary>
	protected void BattleSceneLoadFinish (GameObject iGO)
	{
		if(iGO == null) return;

		m_IsLoaded = true;
	}

	/// <summary>
	/// Chooses the first startup step. Online with a fresh manager (state NONE), it starts version
	/// checking; if the manager has already moved past NONE, it re-checks the account instead.
	/// Offline, it sends the player back to the initial module unless that module is already
	/// current or a fade is running, which keeps repeated calls from queuing another module change.
	/// </summary>
	private void Initial()
	{
		// Created here if missing, because every later step calls into the game manager.
		if(TGameManager.Instance == null)
			TGameManager.Create();
				
		TConnectServer.Instance.CheckNetworkType();
		
		if(TConnectServer.Instance.m_IsConnectToServer && TConnectServer.Instance.IsConnectToInternet)		
		{
			if(TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.NONE)
			{		
				if(m_StatusLabel != null)
					m_StatusLabel.text = "版本確認";

				// Before a fixed cutoff, the version check is skipped and the account check runs
				// directly; the current tick from TTools is compared against the cutoff's Ticks
				// value.
				DateTime check_time = new DateTime(2016, 1, 10);
				long tick_now = TTools.GetNowTimeTick();
				if(tick_now > check_time.Ticks)
					TGameManager.Instance.CheckVersion();
				else
					TGameManager.Instance.CheckHolyStoneAccunt();
					
			}
			else
			{
				if(m_StatusLabel != null)
					m_StatusLabel.text = "同步玩家資料";

				TGameManager.Instance.AccuntCheck();
			}
		}
		else
		{
			if(TModuleSystem.Instance.CurrentModule() != null && TModuleSystem.Instance.CurrentModule().ModuleID != (int)TGlobalEnum.MODULE_TYPE.INITIAL &&
			   TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE)
				TModuleSystem.Instance.ReadyChangeModule((int)TGlobalEnum.MODULE_TYPE.INITIAL,2.0f);
		}
	}

	/// <summary>
	/// Polls the manager's state each frame, and each branch reacts to one result by calling the
	/// method that moves on. States with no branch here, such as RESUME_WAIT, do nothing, so the
	/// screen then waits for input from elsewhere.
	/// </summary>
	private void Update()
	{
		if(TGameManager.Instance == null)
			return;

		if(TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.CHECK_VERSION_OK)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "連線到伺服器";

			TGameManager.Instance.ConnectToServer();

			// The old-player reward is sent alongside the server connection, and the flag is reset
			// so the request goes out only once.
			if(s_IsOldPlayer == true)
			{
				OldPlayerReward(TBOManager.Instance.m_GameName, TBOManager.Instance.m_PublishCode, TBOManager.Instance.GetPlayerID());
				s_IsOldPlayer = false;
			}
		}
		else if(TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.CHECK_VERSION_FAIL)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "版本確認失敗";
		}
		else if(TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.CONNECT_SERVER_OK)
		{	
			if(m_StatusLabel != null)
				m_StatusLabel.text = "登入遊戲";
			TGameManager.Instance.Login();
		}
		else if (TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.CONNECT_SERVER_FAIL)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "連線到伺服器錯誤";
		}
		else if(TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.LOGIN_OK)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "登入遊戲成功";
						
			// Debug shortcut: with the test flag set, data is loaded, test data is added and
			// InitialDataFinish(true) runs. That lands on the main menu, because the same flag
			// takes priority there over the first-run choice. Without the flag, the normal title
			// flow starts.
			if(TGameDebug.Instance != null && TGameDebug.Instance.m_IWantPlayAGame)
			{
				TGameManager.Instance.LoadData();
                InitialData();
                InitialDataFinish(true);
			}
            else
            {
                TGameManager.Instance.GoToGameTitle();
            }
		}
		else if (TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.LOGIN_FAIL)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "登入遊戲錯誤";
		}
		else if (TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.CREATE_ACCUNT_OK)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "確認下載更新資料";
			
			TGameManager.Instance.CheckDLC();
		}
        else if (TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.SYNCHRONIZE_PLAYER_DATA)
        {
            // e_RequestSynDataType is the cursor of the request in flight. A step fires only when
            // its type is present in e_SynDataType and the cursor still names it. It then advances
            // the cursor before sending the next request, so the same step cannot fire twice.
            // Order: PLAYER, TEAM_MEMBER, TEAM, FRIEND, INVITE_FRIEND, STAGE, BATTLE_FRIEND, then
            // the flag-driven steps below.
            if (TGameManager.Instance.e_SynDataType.Has(TGameManager.SYN_DATA_TYPE.PLAYER) && TGameManager.Instance.e_RequestSynDataType == TGameManager.SYN_DATA_TYPE.PLAYER)
            {
                TGameManager.Instance.e_RequestSynDataType = TGameManager.SYN_DATA_TYPE.TEAM_MEMBER;
                TCSend_RequestSynchronizeTeamMemberData _Send = new TCSend_RequestSynchronizeTeamMemberData();
                TConnectServer.Instance.SendAction(_Send);
            }
            else if (TGameManager.Instance.e_SynDataType.Has(TGameManager.SYN_DATA_TYPE.TEAM_MEMBER) && TGameManager.Instance.e_RequestSynDataType == TGameManager.SYN_DATA_TYPE.TEAM_MEMBER)
            {
                TGameManager.Instance.e_RequestSynDataType = TGameManager.SYN_DATA_TYPE.TEAM;
                TCSend_RequestSynchronizeTeamData _Send = new TCSend_RequestSynchronizeTeamData();
                TConnectServer.Instance.SendAction(_Send);
            }
            else if (TGameManager.Instance.e_SynDataType.Has(TGameManager.SYN_DATA_TYPE.TEAM) && TGameManager.Instance.e_RequestSynDataType == TGameManager.SYN_DATA_TYPE.TEAM)
            {
                TGameManager.Instance.e_RequestSynDataType = TGameManager.SYN_DATA_TYPE.FRIEND;
                TCSend_RequestSynchronizeFriendData _Send = new TCSend_RequestSynchronizeFriendData();
                TConnectServer.Instance.SendAction(_Send);
            }
            else if (TGameManager.Instance.e_SynDataType.Has(TGameManager.SYN_DATA_TYPE.FRIEND) && TGameManager.Instance.e_RequestSynDataType == TGameManager.SYN_DATA_TYPE.FRIEND)
            {
                TGameManager.Instance.e_RequestSynDataType = TGameManager.SYN_DATA_TYPE.INVITE_FRIEND;
                TCSend_RequestSynchronizeInviteFriendData _Send = new TCSend_RequestSynchronizeInviteFriendData();
                TConnectServer.Instance.SendAction(_Send);
            }
            else if (TGameManager.Instance.e_SynDataType.Has(TGameManager.SYN_DATA_TYPE.INVITE_FRIEND) && TGameManager.Instance.e_RequestSynDataType == TGameManager.SYN_DATA_TYPE.INVITE_FRIEND)
            {
                TGameManager.Instance.e_RequestSynDataType = TGameManager.SYN_DATA_TYPE.STAGE;
                TCSend_RequestSynchronizeStageData _Send = new TCSend_RequestSynchronizeStageData();
                TConnectServer.Instance.SendAction(_Send);
            }
            else if (TGameManager.Instance.e_SynDataType.Has(TGameManager.SYN_DATA_TYPE.STAGE) && TGameManager.Instance.e_RequestSynDataType == TGameManager.SYN_DATA_TYPE.STAGE)
            {
                TGameManager.Instance.e_RequestSynDataType = TGameManager.SYN_DATA_TYPE.BATTLE_FRIEND;
                TCSend_RequestSynchronizeBattleFriend _Send = new TCSend_RequestSynchronizeBattleFriend();
                TConnectServer.Instance.SendAction(_Send);
            }
            else if (TGameManager.Instance.e_SynDataType.Has(TGameManager.SYN_DATA_TYPE.BATTLE_FRIEND) && TGameManager.Instance.e_RequestSynDataType == TGameManager.SYN_DATA_TYPE.BATTLE_FRIEND)
            {
                TGameManager.Instance.e_RequestSynDataType = TGameManager.SYN_DATA_TYPE.ACHIEVEMENT;
                // From here on, each reply is tracked by its message's static s_IsSynchronized
                // flag. Clearing the flag before sending stops a true value left over from an
                // earlier sync from advancing the chain before this reply arrives.
                TSSend_SynchronizeAchievementData.s_IsSynchronized = false;
                TCSend_RequestSynchronizeAchievementData _Send = new TCSend_RequestSynchronizeAchievementData();
                TConnectServer.Instance.SendAction(_Send);
            }
            else if (TGameManager.Instance.e_RequestSynDataType == TGameManager.SYN_DATA_TYPE.ACHIEVEMENT && TSSend_SynchronizeAchievementData.s_IsSynchronized)
            {
                TGameManager.Instance.e_RequestSynDataType = TGameManager.SYN_DATA_TYPE.MAIL;
                TSSend_SynchronizeMailData.s_IsSynchronized = false;
                TCSend_RequestSynchronizeMailData _Send = new TCSend_RequestSynchronizeMailData();
                TConnectServer.Instance.SendAction(_Send);
            }
            else if (TGameManager.Instance.e_RequestSynDataType == TGameManager.SYN_DATA_TYPE.MAIL && TSSend_SynchronizeMailData.s_IsSynchronized)
            {
                TGameManager.Instance.e_RequestSynDataType = TGameManager.SYN_DATA_TYPE.STORE_FEEDBACK;
                TSSend_SynchronizeStoreFeedbackData.s_IsSynchronized = false;
                TCSend_RequestStoreFeedbackData _Send = new TCSend_RequestStoreFeedbackData();
                TConnectServer.Instance.SendAction(_Send);
            }
            else if (TSSend_SynchronizeStoreFeedbackData.s_IsSynchronized && TGameManager.Instance.e_RequestSynDataType == TGameManager.SYN_DATA_TYPE.STORE_FEEDBACK)
            {
                TGameManager.Instance.e_RequestSynDataType = TGameManager.SYN_DATA_TYPE.ROLE_RECORD;
                TSSend_SynchronizeRoleRecord.s_IsSynchronized = false;
                TCSend_RequestSynchronizeRoleRecord _Send = new TCSend_RequestSynchronizeRoleRecord();
                TConnectServer.Instance.SendAction(_Send);
            }
            else if (TSSend_SynchronizeRoleRecord.s_IsSynchronized && TGameManager.Instance.e_RequestSynDataType == TGameManager.SYN_DATA_TYPE.ROLE_RECORD)
            {
                // Once the role record reply is in, the whole chain is done and game data
                // initialisation is requested.
                if(m_StatusLabel != null)
                    m_StatusLabel.text = "初始化遊戲資料";

                TGameManager.Instance.InitialGameData();
            }
        }
		else if (TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.UPDATE_DATA_OK)
		{			
			if(m_StatusLabel != null)
				m_StatusLabel.text = "載入資料";
			
			TGameManager.Instance.LoadData();
		}
		else if(TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.LOAD_GAME_DATA_OK)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "同步玩家資料";
            TGameManager.Instance.SynchronizePlayerData();
		}
		else if(TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.INITIAL_OK)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "初始化完成";
				
			// Resume checks need a live connection; offline, this state only updates the label.
			if(TConnectServer.Instance.m_IsConnectToServer && TConnectServer.Instance.IsConnectToInternet)
			{
				// Without the time machine no snapshot can be checked, so startup goes straight to
				// the main menu.
				if(TBattleTimeMachine.Instance == null)
				{
					TDebug.Log("Battle Time Machine Instance is null");
					TGameManager.Instance.GoToMainMenu();
					return;
				}
			
				// The gap tween snapshot is checked first; when one exists, the normal snapshot is
				// not examined at all.
				TGlobal.s_IsGapTweenSnapshotExists = TBattleTimeMachine.Instance.IsGapTweenSnapshotExists();
				if(TGlobal.s_IsGapTweenSnapshotExists == true)
				{
					// A gap snapshot that exists but fails to peek is treated as unusable: compete
					// mode returns to NORMAL, the snapshot is removed and the main menu opens.
					if(TBattleTimeMachine.Instance.PeekGapTweenSnapshot() == false)
					{
						TDebug.Log("Peek Gap Tween Snapshot Is False");
						TGlobal.s_CompeteModeType = TGlobalEnum.COMPETE_MODE_TYPE.NORMAL;
						TGlobal.s_IsGapTweenSnapshotExists = false;
						TBattleTimeMachine.Instance.RemoveGapTweenSnapshot();
						
						TGameManager.Instance.GoToMainMenu();
					}
					else
					{
						// Setting RESUME_WAIT stops this branch from running again next frame
						// while the dialog is open. YES maps to BATTLE_RESTART here, unlike the
						// normal snapshot's BATTLEU_CONTINUE.
						TGlobal.s_IsSnapshotExists = false;
						TGameManager.Instance.InitialType = TGlobalEnum.GAME_INITIAL_TYPE.RESUME_WAIT;
						TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("SYSTEM"),
						                                 TLocalizationSystem.Instance.GetText("BATTLEU_CONTINUE_MSG"),
						                                 TLocalizationSystem.Instance.GetText("YES"), TWarningUIButton.BUTTON_TYPE.BATTLE_RESTART,
						                                 TLocalizationSystem.Instance.GetText("NO"), TWarningUIButton.BUTTON_TYPE.BATTLEU_CLEAR);
					}
				}
				else
				{
					TGlobal.s_IsSnapshotExists = TBattleTimeMachine.Instance.IsSnapshotExists();
					if(TGlobal.s_IsSnapshotExists == true)
					{
						// On a failed peek, the snapshot is removed and m_MaxSupremeSymbol is
						// reset to 5, but no module change happens here. The state stays
						// INITIAL_OK, so this branch runs again next frame and queries the
						// snapshot again.
						if(TBattleTimeMachine.Instance.PeekSnapshot() == false)
						{
							TDebug.Log("Peek Snapshot Is False");
							TGlobal.s_CompeteModeType = TGlobalEnum.COMPETE_MODE_TYPE.NORMAL;
							TGlobal.s_IsSnapshotExists = false;
							TBattleTimeMachine.Instance.RemoveSnapshot();
							TFormula.Instance.m_MaxSupremeSymbol = 5f;
						}
						else
						{
							TGameManager.Instance.InitialType = TGlobalEnum.GAME_INITIAL_TYPE.RESUME_WAIT;
							TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("SYSTEM"),
							                                 TLocalizationSystem.Instance.GetText("BATTLEU_CONTINUE_MSG"),
							                                 TLocalizationSystem.Instance.GetText("YES"), TWarningUIButton.BUTTON_TYPE.BATTLEU_CONTINUE,
							                                 TLocalizationSystem.Instance.GetText("NO"), TWarningUIButton.BUTTON_TYPE.BATTLEU_CLEAR);
						}
					}
					else
					{
						TGameManager.Instance.GoToMainMenu();
					}
				}
			}
		}
	}

	/// <summary>
	/// These methods form a chain, each starting the next: CheckVersionFinish to ConnectServer,
	/// ConnectServerOK to Login, LoginFinish to Download, DownloadFinish to Loading, and
	/// LoadingFinish to InitialData.
	/// </summary>
	private void CheckVersionFinish()
	{
		ConnectServer();
	}

	private void Download()
	{
		if(m_Loading != null)
		{
			m_Loading.StartLoading("下載更新資料");
		}
	}

	/// <summary>
	/// Stops the download panel before Loading reopens the same panel with the load text.
	/// </summary>
	private void DownloadFinish()
	{
		if(m_Loading != null)
			m_Loading.Stop();

		Loading();
	}

	private void Loading()
	{
		if(m_Loading != null)
		{
			m_Loading.StartLoading("載入遊戲資料");
		}
		TGameManager.Instance.LoadData();
	}

	private void LoadingFinish()
	{
		if(m_Loading != null)
			m_Loading.Stop();

		InitialData();
	}

	private void ConnectServer()
	{
		if(m_StatusLabel != null)
			m_StatusLabel.text = "連線到遊戲伺服器";

		TGameManager.Instance.ConnectToServer();
	}

	public void ConnectServerOK()
	{
		Login();
	}

	public void ConnectServerFail()
	{
		if(m_StatusLabel != null)
			m_StatusLabel.text = "連線到遊戲伺服器錯誤";
	}

	private void Login()
	{
		if(m_StatusLabel != null)
			m_StatusLabel.text = "登入遊戲";

		TGameManager.Instance.Login();		
	}
	
	public void LoginFinish()
	{
		Download();
	}
	
	public void LoginFail()
	{

	}

    /// <summary>
    /// Forwards to TLoading, which opens itself with the download text if it is hidden, so progress
    /// shows even if Download has not run.
    /// </summary>
    public void ShowProgress(float iPercentage)
    {
        m_Loading.ShowProgress(iPercentage);
    }

	/// <summary>
	/// Adds test members, friends, invites and rewards through TGameDebug; TGameDebug.Instance must
	/// exist before this is called.
	/// </summary>
	private void InitialData()
	{
		if(m_StatusLabel != null)
			m_StatusLabel.text = "初始化遊戲資料";
		
		TGameDebug.Instance.AddMemberForTest();
		TGameDebug.Instance.AddFriendListForTest();
		TGameDebug.Instance.AddFriendInviteForTest();
		TGameDebug.Instance.AddRewardForTest();
	}

    /// <summary>
    /// Destination priority: the debug play flag goes to MAINMENU, otherwise a first run goes to
    /// SCENARIO, otherwise TITLE. If TGameDebug is missing, an error is logged and no module change
    /// is requested.
    /// </summary>
    private void InitialDataFinish(bool iIsFirst)
    {
        if (TGameDebug.Instance == null)
        {
            TDebug.Error("TGameDebug.Instance == null");
            return;
        }

		if(TGameDebug.Instance.m_IWantPlayAGame)
		{
			TModuleSystem.Instance.ReadyChangeModule((int)TGlobalEnum.MODULE_TYPE.MAINMENU,2.0f);
		}
        else if (iIsFirst == true)
        {
		    TModuleSystem.Instance.ReadyChangeModule((int)TGlobalEnum.MODULE_TYPE.SCENARIO,2.0f);
        }
        else
        {
            TModuleSystem.Instance.ReadyChangeModule((int)TGlobalEnum.MODULE_TYPE.TITLE, 2.0f);
        }
	}
	
	public void OldPlayerReward(string iTargetGameName, string iTargetPublishCode, string iPlayerID)
    {
        StartCoroutine(OldPlayerRewardE(iTargetGameName, iTargetPublishCode, iPlayerID));
	}

    /// <summary>
    /// Posts a form with the reward type, game name, publish code and player id to TBOManager's
    /// FinalURL, then yields until the WWW request completes.
    /// </summary>
    protected IEnumerator OldPlayerRewardE(string iTargetGameName, string iTargetPublishCode, string iPlayerID)
    {
        WWWForm _Form = new WWWForm();
        _Form.AddField("type", "SendHolystoneReward");
        _Form.AddField("game", iTargetGameName);
        _Form.AddField("publish_code", iTargetPublishCode);
        _Form.AddField("id", iPlayerID);

        WWW _WWW = new WWW(TBOManager.Instance.FinalURL, _Form);
        yield return _WWW;

        _WWW = null;
    }
	#endregion
}
