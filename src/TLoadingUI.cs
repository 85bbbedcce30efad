/*
 * Runs a shorter startup flow than TInitialUI. Online, it requests a version check, and Update
 * then polls TGameManager.Instance.InitialType each frame to connect and log in. Offline, it loads
 * data at once and changes module. Login success and login failure are handled the same way: data
 * is loaded, test data is added and the module changes, so a failed login still enters the game.
 * The Finish and OK methods chain like the initial screen's: connect, login, download, load,
 * initialise.
 */
using UnityEngine;
using System;
using MongoDB.Bson;
using MongoDB.Driver;
using Holoville.HOTween;

public class TLoadingUI : MonoBehaviour 
{
	public static TLoadingUI s_Instance;
	public static TLoadingUI Instance
	{
		get
		{
			return s_Instance;
		}
	}

	public UILabel m_StatusLabel;
	public TTips m_Tips;
	public TLoading m_Loading;

#region Function
	/// <summary>
	/// The first instance becomes the singleton; a later duplicate destroys this component.
	/// </summary>
	private void Awake ()
	{
		if (s_Instance == null) s_Instance = this;
		else Destroy(this);
	}

	private void OnDestroy ()
	{
		if (s_Instance == this) s_Instance = null;
	}

	private void Loaded ()
	{
	}

	/// <summary>
	/// CheckVersion here only sets the label; the actual request goes through the game manager on
	/// the line before.
	/// </summary>
	private void Initial()
	{
		TConnectServer.Instance.CheckNetworkType();
		
		if(TConnectServer.Instance.m_IsConnectToServer && TConnectServer.Instance.IsConnectToInternet)		
		{
			TGameManager.Instance.CheckVersion();
			CheckVersion();
		}
		else
		{
			// Without a connection, the server steps are skipped and the game continues with
			// locally loaded data.
			TGameManager.Instance.LoadData();
			InitialData();

			InitialDataFinish();
		}
	}

	private void Update()
	{
		// CONNECT_SERVER_FAIL only changes the label, so startup stays there until the manager's
		// state changes.
		if(TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.CHECK_VERSION_OK)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "Connect To Server";

			TGameManager.Instance.ConnectToServer();
		}
		else if(TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.CONNECT_SERVER_OK)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "Login";
			
			TGameManager.Instance.Login();
		}
		else if (TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.CONNECT_SERVER_FAIL)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "Connect To Server Error";
		}
		else if(TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.LOGIN_OK)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "Login Success";
			
			TGameManager.Instance.LoadData();
			InitialData();
			InitialDataFinish();
		}
		else if (TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.LOGIN_FAIL)
		{
			if(m_StatusLabel != null)
				m_StatusLabel.text = "Login Error";
			
			TGameManager.Instance.LoadData();
			InitialData();
			InitialDataFinish();
		}
	}

	private void CheckVersion()
	{
		if(m_StatusLabel != null)
			m_StatusLabel.text = "Check Version";
	}
	
	private void CheckVersionFinish()
	{
		ConnectServer();
	}

	private void Download()
	{
		if(m_Loading != null)
		{
			m_Loading.StartLoading("Downloading");
		}
	}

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
			m_Loading.StartLoading("Loading");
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
			m_StatusLabel.text = "Connect To Server";

		TGameManager.Instance.ConnectToServer();
	}

	public void ConnectServerOK()
	{			
		Login();
	}

	public void ConnectServerFail()
	{
		if(m_StatusLabel != null)
			m_StatusLabel.text = "Connect To Server Error";
	}

	private void Login()
	{
		if(m_StatusLabel != null)
			m_StatusLabel.text = "Login";

		TGameManager.Instance.Login();		
	}
	
	public void LoginFinish()
	{
		Download();
	}
	
	public void LoginFail()
	{

	}

	private void InitialData()
	{
		if(m_StatusLabel != null)
			m_StatusLabel.text = "Initialize";
		
		TGameDebug.Instance.AddMemberForTest();
		TGameDebug.Instance.AddFriendListForTest();
		TGameDebug.Instance.AddFriendInviteForTest();
		TGameDebug.Instance.AddRewardForTest();
	}

	/// <summary>
	/// The debug play flag leads to MAINMENU, otherwise SCENARIO; unlike the initial screen, there
	/// is no title route.
	/// </summary>
	private void InitialDataFinish()
	{
		if(TGameDebug.Instance.m_IWantPlayAGame)
		{
			TModuleSystem.Instance.ReadyChangeModule((int)TGlobalEnum.MODULE_TYPE.MAINMENU,2.0f);
		}
		else
		{
		    TModuleSystem.Instance.ReadyChangeModule((int)TGlobalEnum.MODULE_TYPE.SCENARIO,2.0f);
		}
	}
#endregion
}
