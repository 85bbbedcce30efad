/*
 * A TCP listener that turns accepted connections into TSClient objects and tracks them in lists.
 * Start opens the listener; DoAcceptClient accepts one connection per call into m_ClientList,
 * while AcceptThread loops and queues connections in m_NewClient, which Add_GetClientNew(null)
 * drains. Clients put in m_KickOutClient are stopped and removed by a later ProcessKickOutClient
 * call. Connect and disconnect handlers are raised around these steps.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Fenvelin.Network
{
    class TSActionTestServer
    {
        public enum ACCEPT_CLEAR : int
        {
            NONE = 0,
            CLEAR = 1,
        }

        private TcpListener m_Server;
        private string m_IP;
        private int m_Port;
        private bool m_IsStarted;
        private Thread m_AcceptThread;

        /// <summary>
        /// Connected clients; its Count is what the MAXCONNECTION limit is checked against.
        /// </summary>
        public List<TSClient> m_ClientList = new List<TSClient>();
        /// <summary>
        /// Clients accepted by AcceptThread and not yet taken; guarded by lock(this) in
        /// Add_GetClientNew.
        /// </summary>
        public List<TSClient> m_NewClient = new List<TSClient>();
        /// <summary>
        /// Clients waiting to be stopped by ProcessKickOutClient.
        /// </summary>
        public List<TSClient> m_KickOutClient = new List<TSClient>();

        public event TSHandler.SocketEventHandlerConnected m_SocketConnectedCB;
        public event TSHandler.SocketEventHandlerDisconnected m_SocketDisconnectedCB;
        public event TSHandler.GameEventHandlerConnected m_GameConnectedCB;
        public event TSHandler.GameEventHandlerDisconnected m_GameDisconnectedCB;

        public TSActionTestServer(string iIP, int iPort)
        {
            // Capacities only preallocate; the lists still grow past them.
            m_ClientList.Capacity = 10000;
            m_NewClient.Capacity = 1000;
            m_KickOutClient.Capacity = 10000;
            m_IP = iIP;
            m_Port = iPort;
        }

        public TcpListener Server
        {
            get
            {
                return m_Server;
            }
        }

        /// <summary>
        /// Iterates m_ClientList directly, so the list must not change while this runs.
        /// </summary>
        private void OnKeepAlive(object sender, EventArgs args)
        {
            foreach (TSClient client in m_ClientList)
            {
                client.KeepAlive();
                TSDebug.Info3("OnKeepAlive: " + client.GetIP());
            }
        }

        ~TSActionTestServer()
        {
            m_ClientList.Clear();
            m_ClientList = null;
            m_NewClient.Clear();
            m_NewClient = null;
            m_KickOutClient.Clear();
            m_KickOutClient = null;
            if (m_Server != null)
            {
                m_Server.Stop();
                m_Server = null;
            }
            if (m_AcceptThread != null)
            {
                m_AcceptThread.Abort();
                m_AcceptThread = null;
            }
        }

        public bool IsStarted()
        {
            return m_IsStarted;
        }

        /// <summary>
        /// Calling this again once started does nothing. The listener gets 8 MiB buffers, infinite
        /// timeouts (-1), Nagle's algorithm left on (NoDelay false) and TCP keep-alive; no accept
        /// loop is started here, so connections are taken by DoAcceptClient or AcceptThread.
        /// </summary>
        public void Start()
        {
            if (IsStarted())
            {
                return;
            }

            m_Server = new TcpListener(IPAddress.Parse(m_IP), m_Port);
            m_Server.Server.ReceiveBufferSize = 8388608;
            m_Server.Server.SendBufferSize = 8388608;
            m_Server.Server.SendTimeout = -1;
            m_Server.Server.ReceiveTimeout = -1;
            m_Server.Server.Ttl = 255;
            m_Server.Server.NoDelay = false;
            m_Server.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
            m_Server.Start();
            m_IsStarted = true;
        }

        /// <summary>
        /// Runs until Stop clears m_IsStarted; at MAXCONNECTION it sleeps 3 seconds between checks
        /// instead of accepting. AcceptTcpClient blocks, so a cleared flag is seen only after the
        /// next connection arrives or when the thread is aborted.
        /// </summary>
        private void AcceptThread()
        {
            if (m_Server == null)
            {
                return;
            }

            while (m_IsStarted)
            {
                if (m_ClientList.Count >= TSConfig.MAXCONNECTION)
                {
                    TSDebug.Info("[TSActionTestServer] Connection is maxmium, sleep for 3 seconds.");
                    Thread.Sleep(3000);
                    continue;
                }

                TSDebug.Info("[TSActionTestServer] Waiting for a connection at " + m_IP + ", " + m_Port + " .....");
                TcpClient tcpClient = m_Server.AcceptTcpClient();
                if (tcpClient == null)
                {
                    continue;
                }

                try
                {
                    // Each accepted socket gets 1 MiB buffers and the same timeout, TTL, Nagle and
                    // keep-alive settings as the listener.
                    tcpClient.Client.SendBufferSize = 1048576;
                    tcpClient.Client.ReceiveBufferSize = 1048576;
                    tcpClient.Client.ReceiveTimeout = -1;
                    tcpClient.Client.SendTimeout = -1;
                    tcpClient.Client.Ttl = 255;
                    tcpClient.Client.NoDelay = false;
                    tcpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);

                    // The socket-level handler takes no arguments and fires before the TSClient
                    // exists; the game-level handler below receives the new client.
                    if (m_SocketConnectedCB != null)
                    {
                        m_SocketConnectedCB();
                    }

                    TSClient client = new TSClient(tcpClient.Client, m_SocketConnectedCB, m_SocketDisconnectedCB);
                    // Queued in m_NewClient rather than m_ClientList, so the limit check above
                    // does not count it.
                    Add_GetClientNew(client);

                    if (m_GameConnectedCB != null)
                    {
                        m_GameConnectedCB(client);
                    }
                    TSDebug.Info("[TSActionTestServer] A client is connected from " + ((IPEndPoint)tcpClient.Client.RemoteEndPoint).Address.ToString());
                }
                catch (Exception ex)
                {
                    // A failure while setting up one connection is logged, and the loop goes on
                    // with the next connection.
                    TSDebug.Err("[TSActionTestServer] In while: " + ex.Message);
                    TSDebug.Err("[TSActionTestServer] " + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Requires Start to have run, since m_Server is created there. Clearing the flag ends
        /// AcceptThread's loop, and closing the listener socket stops further accepts.
        /// </summary>
        public void Stop()
        {
            m_IsStarted = false;
            if (m_AcceptThread != null)
            {
                m_AcceptThread.Abort();
                m_AcceptThread = null;
            }
            if (m_Server.Server.Connected)
            {
                m_Server.Server.Shutdown(SocketShutdown.Both);
            }
            m_Server.Server.Close();
            TSDebug.Info2("[TSActionTestServer] Server stopped.");
        }

        /// <summary>
        /// Raises the disconnect handler before removing, so the handler still finds the client in
        /// m_ClientList.
        /// </summary>
        public void RemoveClient(TSClient iClient)
        {
            if (m_GameDisconnectedCB != null)
            {
                m_GameDisconnectedCB(iClient);
            }
            m_ClientList.Remove(iClient);
        }

        /// <summary>
        /// Only raises the disconnect handler; the client stays in m_ClientList and is not stopped.
        /// </summary>
        public void KickOutClient(TSClient iClient)
        {
            if (m_GameDisconnectedCB != null)
            {
                m_GameDisconnectedCB(iClient);
            }
        }

        /// <summary>
        /// The argument chooses between two roles: a client is appended and the live queue
        /// returned, while null returns a copy of the queued clients and empties the queue. For
        /// example, after two accepts a null call returns both clients and the next null call
        /// returns an empty list.
        /// </summary>
        public List<TSClient> Add_GetClientNew(TSClient iClient)
        {
            lock (this)
            {
                if (iClient != null)
                {
                    m_NewClient.Add(iClient);
                    return m_NewClient;
                }

                List<TSClient> newClients = new List<TSClient>();
                foreach (TSClient client in m_NewClient)
                {
                    newClients.Add(client);
                }
                m_NewClient.Clear();
                return newClients;
            }
        }

        public void AddKickOutClient(TSClient iClient)
        {
            if (iClient == null)
            {
                return;
            }
            m_KickOutClient.Add(iClient);
        }

        /// <summary>
        /// Stops each queued client and removes it through RemoveClient, which raises the
        /// disconnect handler, then empties the queue.
        /// </summary>
        public void ProcessKickOutClient()
        {
            if (m_KickOutClient.Count == 0)
            {
                return;
            }

            foreach (TSClient client in m_KickOutClient)
            {
                client.Stop();
                RemoveClient(client);
            }
            m_KickOutClient.Clear();
            TSDebug.Info("[TSActionTestServer.ProcessKickOutClient] Kick Out Count : " + m_KickOutClient.Count.ToString());
        }

        public void SetNewClientClear()
        {
        }

        /// <summary>
        /// Blocks in AcceptSocket until a connection arrives. At MAXCONNECTION the pending
        /// connection is accepted and closed at once, so it is refused rather than left waiting.
        /// </summary>
        public void DoAcceptClient()
        {
            if (m_ClientList.Count >= TSConfig.MAXCONNECTION)
            {
                Socket rejected = m_Server.AcceptSocket();
                if (rejected == null)
                {
                    return;
                }
                rejected.Shutdown(SocketShutdown.Both);
                rejected.Close();
                return;
            }

            try
            {
                Socket socket = m_Server.AcceptSocket();
                // A socket that is already disconnected is dropped without handlers or logging.
                if (socket == null || !socket.Connected)
                {
                    return;
                }

                socket.SendBufferSize = 1048576;
                socket.ReceiveBufferSize = 1048576;
                socket.ReceiveTimeout = -1;
                socket.SendTimeout = -1;
                socket.Ttl = 255;
                socket.NoDelay = false;
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);

                if (m_SocketConnectedCB != null)
                {
                    m_SocketConnectedCB();
                }

                TSClient client = new TSClient(socket, m_SocketConnectedCB, m_SocketDisconnectedCB);
                // Unlike in AcceptThread, the client goes straight into m_ClientList.
                m_ClientList.Add(client);

                if (m_GameConnectedCB != null)
                {
                    m_GameConnectedCB(client);
                }
                TSDebug.Info("[TSActionTestServer]  A client is connected from " + ((IPEndPoint)socket.RemoteEndPoint).Address.ToString());
            }
            catch (Exception ex)
            {
                TSDebug.Err("[TSActionTestServer] In while: " + ex.Message);
                TSDebug.Err("[TSActionTestServer] " + ex.StackTrace);
            }
        }
    }
}
