/*
 * Recovers from a dropped server connection. DisconnectProcess masks the screen and refetches data
 * from the BO manager. On success it checks account status, the open flag and the version, then
 * tests the internet link, reconnects and sends a re-login. A failure leads to the game manager's
 * reconnect UI, and a version mismatch leads to VersionNeedUpdate. The BO completion event and the
 * internet-check event are borrowed for one round each and then handed back, so the steps must run
 * in this order.
 */
using UnityEngine;

public class TBreakLineProcess
{
#region singleton
    protected static TBreakLineProcess s_Instance = null;

    protected TBreakLineProcess()
    {
        // The disconnect callback is hooked here, so nothing reacts to a drop until Instance or
        // Create has been called once; after Release, the next access builds a new instance and
        // hooks it again.
        TConnectServer.Instance.m_DisconnectProcess = DisconnectProcess;
    }

    public static TBreakLineProcess Instance
    {
        get
        {
            Create();
            return s_Instance;
        }
    }

    ~TBreakLineProcess()
    {
    }

    public static void Create()
    {
        if (null == s_Instance)
        {
            s_Instance = new TBreakLineProcess();
        }
    }

    public static void Release()
    {
        if (null != s_Instance)
        {
            s_Instance = null;
        }
    }
#endregion

    public void DisconnectProcess()
    {
        TConnectServer.Instance.m_IsLoginServer = false;
        TDebug.Log(TGameManager.Instance.InitialType.ToString());
        TDebug.Error("Network Is Disconnect ---- Now Check Network");

        // select UI
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);

        TGameManager.s_eOnlineType = TGlobalEnum.ONLINE_TYPE.WAIT_CONNECT;

        // Swaps the BO completion listener so the refetch result reaches this class instead of the
        // game manager; removing first keeps the game manager's handler from also running, and
        // OnDataGotFromBO swaps it back.
        TBOManager.m_OnGetDataFinished -= TGameManager.Instance.OnDataGotFromBO;
        TBOManager.m_OnGetDataFinished += OnDataGotFromBO;
        TBOManager.Instance.GetDataFromBO();
    }

    public void OnDataGotFromBO(int iResult)
    {
        BO_RETURN eResult = (BO_RETURN)iResult;
        TDebug.Log("data got from BO with " + eResult);

        TBOManager.m_OnGetDataFinished -= OnDataGotFromBO;
        // Restored before branching, so whichever path follows, the next BO result goes to the
        // game manager again.
        TBOManager.m_OnGetDataFinished += TGameManager.Instance.OnDataGotFromBO;

        if (BO_RETURN.SUCCESS == eResult)
        {
            CheckVersionFinish();
        }
        else
        {
            TGameManager.Instance.GoToReconnectUI();
        }
    }

    public void CheckVersionFinish()
    {
        if (null == TPlayer.Instance)
            TPlayer.Create();

        // An account not in OK status ends recovery here with a warning dialog, and no reconnect
        // is tried.
        if (PLAYER_ACCUNT_STATUS.ACCUNT_STATUS_OK != TBOManager.Instance.GetPlayerAccuntStatus())
        {
            TMaskUI.Instance.EnableWarningUI("帳號異常",
                "帳號發生異常狀況，請聯繫客服人員\n\n您的ID：" + TBOManager.Instance.GetPlayerID() + "\n\n客服聯繫方式：service@support.example",
                TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                TWarningUIButton.BUTTON_TYPE.ACCUNT_STATUS_ERROR,
                string.Empty,
                TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }

        // IsOpen 1 passes straight on; 0 always stops, and 2 stops unless m_AllowConnect is set.
        // When stopping, module 11 is requested only if a module is loaded, it is not already 11,
        // and no fade is running.
        if (TBOManager.Instance.IsOpen() != 1)
        {
            if (TBOManager.Instance.IsOpen() == 0 || (TBOManager.Instance.IsOpen() == 2 && !TGameManager.Instance.m_AllowConnect)) // 2 : TEST
            {
                if (null != TModuleSystem.Instance.CurrentModule() && TModuleSystem.Instance.CurrentModule().ModuleID != 11 && TFadeSystem.FADE_TYPE.NONE == TFadeSystem.Instance.FadeType)
                {
                    TModuleSystem.Instance.ReadyChangeModule(11, 2.0f);
                }
                return;
            }
        }

        string cServerVersionCode = TBOManager.Instance.GetVersion();
        // A server version of "FOR DEBUG" skips the comparison; otherwise the local version code
        // must match exactly, or the update path is taken.
        if (true == cServerVersionCode.Equals("FOR DEBUG") || true == TSystem.Instance.m_VersionCode.Equals(cServerVersionCode))
        {
            // Subscribed for this one check only; InternetCheckCB unsubscribes itself on its first
            // call.
            TConnectServer.s_InternetCheckCB += InternetCheckCB;
            TConnectServer.Instance.StartCheckNetworkStable();
        }
        else
        {
            TGameManager.Instance.VersionNeedUpdate();
        }
    }

    protected void BreakLineReConnectCB()
    {
        // Runs once ConnectToServer finishes; the mask raised in DisconnectProcess stays up until
        // ReLoginOK clears it.
        if (TConnectServer.Instance.IsConnected2())
        {
            TDebug.Error("Network Is Disconnect ---- TCSend_ReLogin");
            TConnectServer.Instance.DirectSendAction(new Fenvelin.Network.T2048.TCSend_ReLogin());
        }
        else
        {
            TDebug.Error("Network Is Disconnect ---- Server is not connect");
            TGameManager.Instance.GoToReconnectUI();
        }
    }

    public void ReLoginOK()
    {
        TDebug.Error("Network Is Disconnect ---- ReLoginOK");
        // Logged in again (TSSend_ReLogin): a later drop is handled the same way.
        TConnectServer.Instance.m_IsLoginServer = true;
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
    }

    void InternetCheckCB(bool iIsOnline)
    {
        // Unsubscribing first makes the handler one-shot, so later stability-check results do not
        // re-enter this recovery path.
        TConnectServer.s_InternetCheckCB -= InternetCheckCB;

        TConnectServer.Instance.StopCheckNetworkStable();
        if (false != iIsOnline)
        {
            TDebug.Error("Network Is Disconnect ---- Internet Check is online");
            TConnectServer.Instance.ConnectToServer(BreakLineReConnectCB, "xml/T2048Action");
            return;
        }
        else
        {
            TDebug.Error("Network Is Disconnect ---- Internet Check is not online");
            TGameManager.Instance.GoToReconnectUI();
        }
    }
}
