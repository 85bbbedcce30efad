/*
 * Wraps one socket connection, either an already accepted Socket or an outgoing connection to an
 * IP and port, in a TSCoreSocket whose received data feeds a TSMessageQueue owned by this object.
 * Each constructor wires the core socket's connected, received and disconnected events and then
 * creates the user object. Start opens the socket and Stop closes it and empties the queue.
 * Outgoing actions are turned into a TSMessage through the action's non-public GetMessage method,
 * encoded and sent, while incoming messages are pulled one at a time with GetMessage until it
 * returns null.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Fenvelin.Network;

namespace Fenvelin.Network
{
  public class TSClient
  {
    private TSUser user;
    public DateTime lastActivtyTime = DateTime.Now;
    private const int KEEPALIVE = 3000;
    /// <summary>
    /// Countdown for KeepAlive: each call lowers it by one, and the call that finds it at zero or
    /// below sends a keep-alive and resets it to KEEPALIVE.
    /// </summary>
    protected int m_KeepAliveCount = KEEPALIVE;
    private TSCoreSocket m_CoreSocket;
    private string m_IP;
    private TSMessageQueue queue = new TSMessageQueue();
    public TSClient(Socket iSocket, TSHandler.SocketEventHandlerConnected iCon, TSHandler.SocketEventHandlerDisconnected iDis) : this(iSocket)
    {
      // Besides the event subscription made in the chained constructor, the core socket also gets
      // a direct reference to the same queue.
      m_CoreSocket.m_Queue = queue;
    }

    public TSClient(Socket iSocket)
    {
      m_CoreSocket = new TSCoreSocket(iSocket);
      // The socket must already be connected to an IP endpoint, otherwise the cast or the Address
      // access throws.
      m_IP = ((IPEndPoint)iSocket.RemoteEndPoint).Address.ToString();

      m_CoreSocket.OnConnected += OnConnected;
      m_CoreSocket.OnReceived += queue.OnSocketReceived;
      m_CoreSocket.OnDisconnected += OnDisconnected;
      InitUser();
    }

    public TSClient(string iIP, int iPort, ISocketEvent iSE)
      : this(iIP, iPort)
    {
      m_IP = iIP;
      // The ISocketEvent and the queue are handed to the core socket only after the chained
      // constructor has created it.
      m_CoreSocket.m_SocketEvent = iSE;
      m_CoreSocket.m_Queue = queue;
    }
    public TSClient(string iIP, int iPort)
    {
      user = null;

      m_IP = iIP;

      m_CoreSocket = new TSCoreSocket(iIP, iPort);
      m_CoreSocket.OnConnected += OnConnected;
      m_CoreSocket.OnReceived += queue.OnSocketReceived;
      m_CoreSocket.OnDisconnected += OnDisconnected;
      InitUser();
    }

    private void InitUser()
    {
      try
      {
        // A plain TSUser is used unless this runs as "Server" with a USERTYPE other than "TSUser"
        // of at least three non-blank characters; a null USERTYPE on a server throws at Trim and
        // ends in the catch below.
        if (TSConfig.USERTYPE == "TSUser" || TSConfig.RUNTYPE != "Server" || TSConfig.USERTYPE.Trim().Length < 3)
        {
          user = new TSUser();
        }
        else
        {
          // The custom type must live in the configured assembly under
          // Fenvelin.Network.<GAMENAME>.<USERTYPE> and derive from TSUser.
          Type t = TSConfig.GetAssembly().GetType("Fenvelin.Network." + TSConfig.GAMENAME + "." + TSConfig.USERTYPE);
          // If the type is not found, GetType returns null and CreateInstance throws; a type not
          // derived from TSUser fails the cast; both end in the catch.
          user = (TSUser)Activator.CreateInstance(t);
        }
      }
      catch (Exception e)
      {
        // Any failure is logged and replaced by a plain TSUser, so GetUser never returns null once
        // construction has finished.
        TSDebug.Err("[TSClient] InitUser failed: " + e.Message);
        TSDebug.Err("[TSClient] " + e.StackTrace);
        user = new TSUser();
      }
    }

    public TSUser GetUser()
    {
      return user;
    }
    public string GetIP()
    {
      return m_IP;
    }
    public bool IsConnected()
    {
      return m_CoreSocket != null && m_CoreSocket.IsConnected();
    }
    public void Start()
    {
      m_CoreSocket.Open();
    }
    public void Stop()
    {
      m_CoreSocket.Close();
      queue.Clear();
    }

    public void KeepAlive()
    {
      // With KEEPALIVE 3000, the first 3000 calls only count down and the 3001st sends, so one
      // keep-alive goes out every 3001 calls.
      if (m_KeepAliveCount <= 0)
      {
        SendAction(new Fenvelin.Network.SysAction.Socket_KeepAlive(0, 0, "0"));
        m_KeepAliveCount = KEEPALIVE;
      }
      else
      {
        m_KeepAliveCount--;
      }
    }

    public void SendAction(TSActionBase iAB)
    {
      if (!IsConnected())
      {
        TSDebug.Warning("[TSClient.SendAction] Cannot send action, disconnected.");
        return;
      }

      if (iAB == null)
      {
        TSDebug.Err("[TSClient.SendAction] Null action");
        return;
      }

      // Locking the core socket serializes concurrent SendAction calls, and connection is checked
      // again inside the lock because it may drop after the first check.
      lock (m_CoreSocket)
      {
        if (IsConnected())
        {
          Type t = iAB.GetType();
          // GetMessage must be an instance method reachable on the action's runtime type; if the
          // lookup returns null, the Invoke call throws.
          MethodInfo getMsgInfo = t.GetMethod("GetMessage", BindingFlags.Instance
              | BindingFlags.NonPublic | BindingFlags.InvokeMethod);
          TSMessage message = (TSMessage)getMsgInfo.Invoke(iAB, null);

          byte[] data = TSMessage.Encode(message);

          // A null encoding is skipped without any log entry.
          if (data != null)
          {            
              m_CoreSocket.Send(data);
              TSDebug.Info("[TSClient.SendAction] " + iAB.GetType().Name + "(" + iAB.GetAction() + ") Send. Package Size is : " + data.Length.ToString());
          }          
        }
        else
        {
          TSDebug.Err("[TSClient.SendAction] Client is not connected!");
        }
      }
    }

    /// <summary>
    /// Works like SendAction but takes no lock and calls DoSend instead of Send, so concurrent
    /// callers are not serialized here.
    /// </summary>
    public void SendActionForClient(TSActionBase iAB)
    {
      if (!IsConnected())
      {
        TSDebug.Warning("[TSClient.SendAction] Cannot send action, disconnected.");
        return;
      }

      if (iAB == null)
      {
        TSDebug.Err("[TSClient.SendAction] Null action");
        return;
      }

      if (IsConnected())
      {
        Type t = iAB.GetType();
        MethodInfo getMsgInfo = t.GetMethod("GetMessage", BindingFlags.Instance
            | BindingFlags.NonPublic | BindingFlags.InvokeMethod);
        TSMessage message = (TSMessage)getMsgInfo.Invoke(iAB, null);

        byte[] data = TSMessage.Encode(message);

        if (data != null)
        {
          m_CoreSocket.DoSend(data);
          TSDebug.Info("[TSClient.SendAction] " + iAB.GetType().Name + "(" + iAB.GetAction() + ") Send. Package Size is : " + data.Length.ToString());
        }          
      }
      else
      {
        TSDebug.Err("[TSClient.SendAction] Client is not connected!");
      }
    }
    /// <summary>
    /// Returns null while disconnected, otherwise whatever the queue yields next.
    /// </summary>
    public TSMessage GetMessage()
    {
      if (IsConnected())
      {
        return queue.GetMessage();
      }

      return null;
    }

    public void OnConnected()
    {
      TSDebug.Info("[TSClient.OnConnected] OnConnected called.");

    }
    public void OnDisconnected()
    {
      TSDebug.Info("[TSClient.OnDisconnected] OnDisconnected called");
      // Clearing on disconnect drops any received messages that were not yet read.
      queue.Clear();
    }
    public static string ParseDomain(string domain)
    {
      try
      {
        // Only the first resolved address is returned; a lookup failure or an empty result ends in
        // the catch and gives null.
        IPAddress[] addresses = Dns.GetHostAddresses(domain);
        return (addresses[0].ToString());
      }
      catch (Exception e)
      {
        TSDebug.Err("[TSClient.ParseDomain] " + e.Message);
        TSDebug.Err(e.StackTrace);
        return null;
      }
    }

    public void DoReceive()
    {
      m_CoreSocket.DoReceive();
    }
    public bool IaAvailable()
    {
      // Available is the number of bytes that can be read without blocking.
      return m_CoreSocket.m_Socket.Available > 0 ? true : false;
    }
  }
}
