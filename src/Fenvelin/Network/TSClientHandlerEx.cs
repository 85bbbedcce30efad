/*
 * Owns at most one TSClient to a configured or given address and dispatches that client's incoming
 * messages through a TSActionManager. Connect creates and starts a client, then blocks the calling
 * thread, polling every 10 ms, until the client connects or about ten seconds pass. Messages are
 * handled either by DoAction, which receives once and handles at most one message per call, or by
 * OnAction, which drains every queued message. Both disconnect when the link is found down, and
 * Disconnect stops the timers and the client and drops them.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Fenvelin.Network
{
  public class TSClientHandlerEx
  {
    private ISocketEvent ise;
    public TSClientHandlerEx(Dictionary<string, ushort> iAcitons, ISocketEvent iSocketEvent)
      : this(iAcitons)
    {
      ise = iSocketEvent;
    }

    private int m_Port;
    private System.Timers.Timer m_Timer;
    private System.Timers.Timer m_KeepAlive;
    private string m_IP = string.Empty;
    private TSClient m_Client;
    private TSActionManager m_ActionManager;

    public TSClientHandlerEx(Dictionary<string, ushort> iAcitons)
      : base()
    {
      // If the configuration check fails, the action manager stays null, the IP stays empty and
      // the port stays 0.
      if (TSConfig.IsConfigOK())
      {
        m_ActionManager = TSActionManager.Instance(iAcitons);
        m_IP = TSConfig.IP;
        m_Port = TSConfig.PORT;
      }
    }

    public TSClientHandlerEx(TSHandler.SocketEventHandlerConnected iConnected, TSHandler.SocketEventHandlerDisconnected iDisconnected)
        : this()
    {
      m_ConnectedCB = iConnected;
      m_DisconnectedCB = iDisconnected;
    }

    public TSClientHandlerEx()
      : base()
    {
      if (TSConfig.IsConfigOK())
      {
        m_ActionManager = TSActionManager.Instance();
        m_IP = TSConfig.IP;
        m_Port = TSConfig.PORT;
      }
    }

    /// <summary>
    /// This constructor and the next one skip the configuration check and use the given address
    /// directly.
    /// </summary>
    public TSClientHandlerEx(string iIP, int iPort) : base()
    {
      m_ActionManager = TSActionManager.Instance();
      m_IP = iIP;
      m_Port = iPort;
    }

    public TSClientHandlerEx(string iIP, int iPort, Dictionary<string, ushort> iActions)
      : base()
    {
      m_ActionManager = TSActionManager.Instance(iActions);
      m_IP = iIP;
      m_Port = iPort;
    }
    private event TSHandler.SocketEventHandlerConnected m_ConnectedCB;
    private event TSHandler.SocketEventHandlerDisconnected m_DisconnectedCB;

    public bool IsConnected()
    {
      return (m_Client != null && m_Client.IsConnected());
    }

    public bool Connect()
    {
      if (!IsConnected())
      {
        m_Client = null;

        // Passes ise, which stays null unless the ISocketEvent constructor was used.
        m_Client = new TSClient(m_IP, m_Port,ise);


        if (m_Client == null)
        {
          TSDebug.Err("[TSClient] Client can't create!!!"); return false;
        }

        m_Client.Start();


        // Fails once i++ exceeds 1000, after 1002 sleeps of 10 ms, so the wait lasts roughly ten
        // seconds.
        int i = 0;
        while (!IsConnected())
        {
          Thread.Sleep(10);
          if (i++ > 1000)
          {
            TSDebug.Err("[TSClient] Connect timeout."); return false;
          }
        }
        TSDebug.Info("[TSClientHandler] TSClientHandler is Running .....");
      }
      else
      {
        TSDebug.Info("[TSClientHandler] TSClientHandler is already running .....");
        // A false result also means a client was already connected, not only that connecting
        // failed.
        return false;
      }

      return true;
    }

    /// <summary>
    /// Each part is null-checked before it is stopped, so a second call finds nothing left to do.
    /// </summary>
    public void Disconnect()
    {
      if (m_Timer != null)
      {
        m_Timer.Enabled = false;
        m_Timer = null;
      }
      if (m_KeepAlive != null)
      {
        m_KeepAlive.Enabled = false;
        m_KeepAlive = null;
      }
      if (m_Client != null)
      {
        m_Client.Stop();
        m_Client = null;
      }
    }

    public TSClient GetSession()
    {
      if (m_Client != null) return m_Client;
      TSDebug.Err("Cannot get session!");
      return null;
    }

    private void OnAction(object iSender, EventArgs iArgs)
    {
      if (m_Client == null)
      {
        return;
      }     
 
      if (IsConnected())
      {
        TSMessage msg = m_Client.GetMessage();
        // Drains the queue in one call, handing each message to the action manager with this
        // client as the session.
        while (msg != null)
        {
          TSDebug.Info("[TSClientHandlerEx] Get action: " + m_ActionManager.GetActionName(msg.GetAction()) + "(" + msg.GetAction() + ")");
          m_ActionManager.DoAction(msg, m_Client);
          msg = m_Client.GetMessage();
        }
      }
      else
      {
        TSDebug.Info("[TSClientHandlerEx] Disconnected");
        // A dropped link stops and releases the client, so later calls return at the null check.
        Disconnect();
      }
    }

    private void OnKeepAlive(object iSender, EventArgs iArgs)
    {
      m_Client.KeepAlive();
    }

    public void DoAction()
    {
      if (m_Client == null)
      {
        return;
      }
      if (!IsConnected())
      {
        TSDebug.Info("[TSClientHandlerEx] Disconnected");
        Disconnect();
        return;
      }

      // Reads from the socket into the queue first; only one message is handled per call, and any
      // others wait for later calls.
      m_Client.DoReceive();

      TSMessage msg = m_Client.GetMessage();
      if (msg != null)
      {
        m_ActionManager.DoAction(msg, m_Client);
      }
    }
  }
}
