/*
 * Runs one client connection to a game server as a Unity singleton and tracks whether the device
 * can reach the internet. ConnectToServer starts InitialClientConfig, which fills the static
 * TSConfig from Portal data or from the inspector fields, loads an action name-to-code table from
 * an XML resource, then builds and connects m_Client. SendAction queues outgoing actions in
 * m_ActionList, and LateUpdate sends at most one per frame before letting the client run DoAction.
 * A separate coroutine pings on an interval and reports through s_InternetCheckCB, while
 * SocketEvent relays connect and disconnect notices to the static events.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;
using UnityEngine;
using Fenvelin.Network;

/// <summary>
/// 
/// TConnectServer
/// 
/// 主要用來處理與DLL的溝通
/// 
/// </summary>
public class TConnectServer : MonoBehaviour
{
    /// <summary>
    /// Default seconds between reachability rounds, and the longest one ping is awaited before that
    /// round counts as offline.
    /// </summary>
    protected const float NETWORK_CHECK_TIME = 60f;
    protected const float PING_TIME = 10f;
    /// <summary>
    /// Static so NetworkType can be read without an instance; only CheckNetworkType writes it.
    /// </summary>
    protected static TCoreEnum.NETWORK_TYPE e_NetworkType;

    // Network speed
    protected float m_NetworkSpeed = 0f;

    // 是否要加密
    public bool m_Security = false;

    // 是否要去連Portal的最新資料
    public bool m_IsConnectToPortal = true;

    // 是否要連接Server
    public bool m_IsConnectToServer = true;

    // Portal Info
    protected TSPortalInfo m_PortalInfo;

    // 連線模式
    public string m_ConfigType = "manual";

    // 副程式類型，Android、iOS、Unity-Client、Unity-UDPClient、Unity-Server
    public string m_RunType = "Unity-Client";

    // 遊戲名稱
    public string m_GameName = "Fenvelin Game";

    // Core名稱
    public string m_CoreName = "Core Name";

    // 伺服器IP
    public string m_IP = "127.0.0.1";

    // 伺服器Port
    public int m_Port = 9527;

    // 顯示除錯資訊的程度，0～4
    public int m_DebugLevel = 1;

    // 資料路徑
    public string m_ServerRoot = "./";

    // Action列表
    protected Dictionary<string, ushort> m_ActionDic;

    // Client端
    protected TSClientHandlerEx m_Client;

    // 是否連上網路
    protected bool m_IsConnectToInternet = false;
    // ------------------------- Network -------------------------
    protected bool m_IsStartCheckNetwork = false;

    [SerializeField]
    public float m_NetworkCheckTime = NETWORK_CHECK_TIME;

    protected Coroutine m_CheckNetworkCoroutine;
    // -----------------------------------------------------------

    // 連線失敗處理
    public Action m_DisconnectProcess;

    // 是否為 登入伺服器
    public bool m_IsLoginServer = false;

    /// <summary>
    /// Pending outgoing actions in arrival order; LateUpdate takes them from index 0. OnDestroy
    /// sets this to null, and SendAction recreates it.
    /// </summary>
    protected List<TSActionBase> m_ActionList = new List<TSActionBase>();

    // Instance
    protected static TConnectServer s_Instance;
    public static TConnectServer Instance
    {
        get
        {
            return s_Instance;
        }
    }

    public static TCoreEnum.NETWORK_TYPE NetworkType
    {
        get
        {
            return e_NetworkType;
        }
    }

    public float NetworkSpeed
    {
        get
        {
            return m_NetworkSpeed;
        }
    }

    public TSPortalInfo PortalInfo
    {
        get
        {
            return m_PortalInfo;
        }
    }

    public Dictionary<string, ushort> ActionDic
    {
        get
        {
            return m_ActionDic;
        }
    }

    public TSClientHandlerEx Client
    {
        get
        {
            return m_Client;
        }
    }

    public bool IsConnectToInternet
    {
        get
        {
            return m_IsConnectToInternet;
        }
    }

    // 連線成功處理
    public static event Action s_ConnectedCB;

    // 連線失敗處理
    public static event Action s_DisconnectedCB;

    // 偵測網路類型處理
    public static event Action<bool> s_InternetCheckCB;

    /// <summary>
    /// The first instance becomes s_Instance and records reachability at once; any later one
    /// destroys its own GameObject, so only the first keeps running.
    /// </summary>
    private void Awake()
    {
        // Check
        if (s_Instance == null)
        {
            s_Instance = this;

            // 偵測手機網路類型
            CheckNetworkType();
        }
        else
        {
            Destroy(gameObject);
            TDebug.Log("[TConnectServer] - TConnectServer must be a singleton !!!");
        }
    }

	void OnEnable()
    {
    }

    void OnDisable()
    {
        StopCheckNetworkStable();
    }

    private void OnDestroy()
    {
        // Teardown disconnects the client and drops the action table and queue, so queued actions
        // are lost.
        if (m_ActionDic != null)
        {
            m_ActionDic.Clear();
            m_ActionDic = null;
        }

        if (m_Client != null)
        {
            m_Client.Disconnect();
            m_Client = null;
        }

        StopCoroutine("TestConnection");

        m_ActionList.Clear();
        m_ActionList = null;
    }

    private void LateUpdate()
    {
        // Only the oldest queued action goes out each frame, so ten queued actions need ten
        // frames.
        if (m_ActionList.Count > 0 && m_Client != null)
        {
            // On a login server a dropped client makes m_DisconnectProcess run on every frame
            // while actions remain queued, and the return skips DoAction; on other servers the
            // action stays queued until the client is connected again.
            if (m_Client.IsConnected() == false)
            {
                if (Instance.m_IsLoginServer == true)
                {
                    if (m_DisconnectProcess != null)
                        m_DisconnectProcess();
                    return;
                }
            }

            if (m_Client.IsConnected() == true)
            {
                m_Client.GetSession().SendActionForClient(m_ActionList[0]);
                m_ActionList.RemoveAt(0);
            }
        }

        // Runs on every frame once a client exists, even when nothing is queued.
        if (m_Client != null)
            m_Client.DoAction();
    }

    public IEnumerator CheckNetworkStable()
    {
        while (true)
        {
            CheckNetworkType();

            // 偵測網路狀態
            if (NetworkType != TCoreEnum.NETWORK_TYPE.NONE)
            {
                // The ping is polled once per frame, and _Timer counts PING_TIME down by frame
                // time, so after about 10 seconds without a reply the loop stops waiting.
                Ping _Ping = new Ping("8.8.8.8");
                float _Timer = PING_TIME;

                while (_Ping.isDone == false)
                {
                    if (_Timer <= 0)
                        break;

                    _Timer -= Time.deltaTime;
                    yield return null;
                }

                // A finished ping stores its round-trip time in milliseconds; float.MaxValue marks
                // no reply or no network.
                if (_Ping.isDone == true)
                {
                    m_NetworkSpeed = _Ping.time;

                    if (s_InternetCheckCB != null)
                        s_InternetCheckCB(true);
                }
                else
                {
                    // 沒有回應表示沒有網路連線
                    m_NetworkSpeed = float.MaxValue;

                    if (s_InternetCheckCB != null)
                        s_InternetCheckCB(false);
                }

                _Ping = null;
            }
            else
            {
                // 沒有回應表示沒有網路連線
                m_NetworkSpeed = float.MaxValue;

                if (s_InternetCheckCB != null)
                    s_InternetCheckCB(false);
            }

            // The next round starts m_NetworkCheckTime seconds later, 60 by default, so a round
            // whose ping times out takes about 70 seconds in all.
            yield return new WaitForSeconds(m_NetworkCheckTime);
        }
    }

    // 偵測手機網路類型
    public void CheckNetworkType()
    {
        // Carrier data is recorded as THREE_G and local network as WIFI; any other value leaves
        // the previous state.
        switch(Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                e_NetworkType = TCoreEnum.NETWORK_TYPE.NONE;
                m_IsConnectToInternet = false;
                break;

            case NetworkReachability.ReachableViaCarrierDataNetwork:
                e_NetworkType = TCoreEnum.NETWORK_TYPE.THREE_G;
                m_IsConnectToInternet = true;
                break;

            case NetworkReachability.ReachableViaLocalAreaNetwork:
                e_NetworkType = TCoreEnum.NETWORK_TYPE.WIFI;
                m_IsConnectToInternet = true;
                break;
        }
    }

    // ------------------------- Core -------------------------
    /// <summary>
    /// 初始化基本設定，載入Action，連接主要伺服器，建立Logger
    /// </summary>
    /// <param name="iCallback">Callback，連線初始化結束後呼叫</param>
    /// <param name="iFilePath">Action之xml的Resource路徑</param>
    /// <returns></returns>
    public IEnumerator InitialClientConfig(Action iCallback, string iFilePath)
    {
        // Check
        if (s_Instance == null)
            yield break;

        // Waits one frame before doing any setup.
        yield return true;

        // 是否要去連Portal
        if (m_IsConnectToPortal == true)
        {
            // If this returns null, the inspector IP and port are used below.
            m_PortalInfo = TSPortal.Retrive(m_GameName, m_CoreName, m_IP, m_Port);
            yield return new WaitForSeconds(1f);
        }

        // 判斷是否有連上Portal
        if (m_PortalInfo != null)
        {
            // Only IP and PORT differ between the two branches; the other TSConfig fields come
            // from this component either way.
            TSConfig.CONFIGTYPE = m_ConfigType;
            TSConfig.RUNTYPE = m_RunType;
            TSConfig.GAMENAME = m_GameName;
            TSConfig.IP = m_PortalInfo.ip;
            TSConfig.PORT = m_PortalInfo.port;
            TSConfig.DEBUGLEVEL = m_DebugLevel;
            TSConfig.SECURITY = m_Security;
        }
        // 沒有就用設定值
        else
        {
            TSConfig.CONFIGTYPE = m_ConfigType;
            TSConfig.RUNTYPE = m_RunType;
            TSConfig.GAMENAME = m_GameName;
            TSConfig.IP = m_IP;
            TSConfig.PORT = m_Port;
            TSConfig.DEBUGLEVEL = m_DebugLevel;
            TSConfig.SECURITY = m_Security;
        }

        // 解析Action
        ParseAction(iFilePath);

        // ParseAction has to run first because the client is built with m_ActionDic; a missing
        // resource leaves it as it was, null on a first run.
        m_Client = new TSClientHandlerEx(m_ActionDic, new SocketEvent());

        yield return new WaitForSeconds(1f);

        m_Client.Connect();

        yield return new WaitForSeconds(1f);

        // The callback runs after fixed waits, about two seconds or three with Portal, whether or
        // not Connect succeeded; s_ConnectedCB signals the real connection.
        if (iCallback != null)
            iCallback();
    }

    public void ConnectToServer(Action iCallback, string iFilePath)
    {
        // With server use switched off no client is built, yet the callback still runs, so callers
        // continue the same way.
        if (m_IsConnectToServer == false)
        {
            if (iCallback != null)
                iCallback();
            return;
        }

        StartCoroutine(InitialClientConfig(iCallback, iFilePath));
    }

    /// <summary>
    /// 在這送資料出去
    /// </summary>
    /// <param name="iAction"></param>
    public void SendAction(TSActionBase iAction)
    {
        if (iAction == null)
            return;

        // Recreated here because OnDestroy leaves the queue null.
        if (m_ActionList == null)
            m_ActionList = new List<TSActionBase>();

        m_ActionList.Add(iAction);
    }

    public void DirectSendAction(TSActionBase iAction)
    {
        if (IsConnected() == false)
            return;

        if (iAction == null)
            return;
        // Sends in this frame, ahead of anything still waiting in m_ActionList.
        m_Client.GetSession().SendActionForClient(iAction);
    }

    /// <summary>
    /// 是否有連上server
    /// </summary>
    /// <returns></returns>
    public bool IsConnected()
    {
        return true;
    }

    /// <summary>
    /// 是否有連上server
    /// </summary>
    /// <returns></returns>
    public bool IsConnected2()
    {
        // Gives false when server use is off, no singleton exists or no client was built;
        // otherwise the client's own state decides.
        if (m_IsConnectToServer == false)
            return false;

        if (s_Instance == null)
            return false;

        if (m_Client == null)
            return false;

        return m_Client.IsConnected();
    }

    protected void ParseAction(string iFilePath)
    {
        // iFilePath is a Resources path; when no asset is found the method returns and m_ActionDic
        // is not replaced.
        TextAsset _XmlTextAsset = (TextAsset)Resources.Load(iFilePath);
        if (_XmlTextAsset == null)
        {
            return;
        }

        XmlDocument _XML = new XmlDocument();
        _XML.XmlResolver = null;
        _XML.LoadXml(_XmlTextAsset.text);

        m_ActionDic = new Dictionary<string, ushort>();

        //---------------------------------

        XmlNodeList _RootList = _XML.ChildNodes;
        XmlNodeList _ActionNodeList = null;

        // Only children of a top-level ActionList element are read; with several, the last one
        // found is used.
        for (int i = 0; i < _RootList.Count; i++)
        {
            if (_RootList[i].Name == "ActionList")
                _ActionNodeList = _RootList[i].ChildNodes;
        }

        for (int i = 0; i < _ActionNodeList.Count; i++)
        {
            XmlAttributeCollection _AttrCollection = _ActionNodeList[i].Attributes;
            // Skips nodes that are not Action elements and Action elements without attributes.
            if (_ActionNodeList[i].Name != "Action" || _AttrCollection == null || _AttrCollection.Count <= 0)
                continue;

            string _Name = string.Empty;
            ushort _Value = 0;

            // Only the name and value attributes are read; Convert.ToUInt16 throws for text that
            // is not a number or lies outside 0 to 65535.
            TSTools.ForEach<System.Xml.XmlAttribute>(_AttrCollection, (iAttr) =>
            {
                switch (iAttr.Name)
                {
                    case "name":
                        _Name = iAttr.Value;
                        break;
                    case "value":
                        _Value = Convert.ToUInt16(iAttr.Value);
                        break;
                }
            });

            // An entry missing either attribute or with value 0 is dropped, so 0 never appears as
            // a code; a repeated name makes Add throw.
            if (_Name != string.Empty && _Value != 0)
                m_ActionDic.Add(_Name, _Value);
        }

        _XML = null;
    }

    public void StartCheckNetworkStable()
    {
        // The flag keeps a second ping coroutine from starting and tells StopCheckNetworkStable
        // whether there is one to stop.
        if (m_IsStartCheckNetwork == true)
            return;

        m_IsStartCheckNetwork = true;

        m_CheckNetworkCoroutine = StartCoroutine(CheckNetworkStable());
    }

    public void StopCheckNetworkStable()
    {
        if (m_IsStartCheckNetwork == false)
            return;

        m_IsStartCheckNetwork = false;

        // Called from OnDisable as well, so disabling the component ends the checks.
        StopCoroutine(m_CheckNetworkCoroutine);
    }

    // ------------------------- Notify -------------------------
    /// <summary>
    /// DLL的Event
    /// </summary>
    public class SocketEvent : ISocketEvent
    {
        /// <summary>
        /// Logs, then raises s_ConnectedCB when a handler is subscribed.
        /// </summary>
        void ISocketEvent.OnConnected()
        {
            TSDebug.Info("Client is connect to server");

            if (s_ConnectedCB != null)
                s_ConnectedCB();
        }

        /// <summary>
        /// Logs, then raises s_DisconnectedCB when a handler is subscribed.
        /// </summary>
        void ISocketEvent.OnDisconnected()
        {
            TSDebug.Info("Client is disconnect from server");

            if (s_DisconnectedCB != null)
                s_DisconnectedCB();
        }
    }
}
