/*
 * Wraps one TSActionTestServer and drives its clients through a TSActionManager that turns each
 * received TSMessage into an action. One constructor takes its settings from TSConfig and attaches
 * four connect and disconnect callbacks. The other takes an explicit address, port and action XML
 * file. DoAction is a single polling pass: it either accepts a pending connection or services
 * every client once, queuing failed or disconnected clients and removing them after the loop.
 * OnAction is an endless worker loop over a strided slice of the client list that removes clients
 * at once. Both kick-out methods lock on the server object.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Fenvelin.Network
{
    /// <summary>
    ///
    /// 自定義 TSServerHandlerEx
    ///
    /// </summary>
    public class TSServerHandlerEx
    {
        /// <summary>
        /// The wrapped server. Every public method goes through it, and both kick-out methods lock
        /// on this same object.
        /// </summary>
        private TSActionTestServer m_Server;
        /// <summary>
        /// Dispatches each received message for its client; a false result from DoAction on it
        /// makes the client get kicked out.
        /// </summary>
        private TSActionManager mActionManager;
        /// <summary>
        /// If this timer is set, Stop disables, closes and clears it.
        /// </summary>
        private System.Timers.Timer m_DoActionTimer;
        /// <summary>
        /// Guard for DoAction. It is set on entry and cleared on every exit of a pass, including
        /// the outer catch, so a call made while a pass is running returns at once.
        /// </summary>
        protected bool m_IsDoAction;

        private static object m_Lock = new object();


        private Thread[] m_ThreadArray = new Thread[TSConfig.THREADING];


        /// <summary>
        /// Raised just before and just after DoAcceptClient, and only on DoAction calls that find a
        /// pending connection.
        /// </summary>
        public event Action m_PreAcceptClient;
        public event Action m_PostAcceptClient;

        /// <summary>
        /// Raised around the per-client loop of DoAction; PostDoAction fires before queued
        /// kick-outs are processed.
        /// </summary>
        public event Action m_PreDoAction;
        public event Action m_PostDoAction;

        public TSServerHandlerEx(TSHandler.SocketEventHandlerConnected iConnect, TSHandler.SocketEventHandlerDisconnected iDisconnect, TSHandler.GameEventHandlerConnected iGameConnect, TSHandler.GameEventHandlerDisconnected iGameDisconnect)
        {
            // Both TSConfig values must be set beforehand, or the constructor throws before any
            // server is created; the action manager here comes from the parameterless Instance().
            if (TSConfig.ACTIONXMLNAME == null || TSConfig.IP == null)
                throw new System.Exception("Action XML Path or IP address not be initialized.");

            this.mActionManager = TSActionManager.Instance();

            m_Server = new TSActionTestServer(TSConfig.IP, TSConfig.PORT);
            m_Server.m_SocketConnectedCB += iConnect;
            m_Server.m_SocketDisconnectedCB += iDisconnect;
            m_Server.m_GameConnectedCB += iGameConnect;
            m_Server.m_GameDisconnectedCB += iGameDisconnect;
        }


        /// <summary>
        /// No socket or game connect and disconnect callbacks are attached by this overload. The
        /// actions come from iActionXmlPath instead of TSConfig.ACTIONXMLNAME.
        /// </summary>
        public TSServerHandlerEx(string iIP, int iPort, string iActionXmlPath)
        {
            // The action table is read from the given file, so that file must have an ActionList
            // root for ParseAction to succeed.
            this.mActionManager = TSActionManager.Instance(TSXmlParser.ParseAction(iActionXmlPath));
            m_Server = new TSActionTestServer(iIP, iPort);
        }

		public int GetClientCount()
		{
			return m_Server.m_ClientList.Count;
		}
		
		public List<TSClient> GetAllClient()
		{
			// Returns the server's own list object, so callers see later removals, and any changes
			// they make affect the server.
			return m_Server.m_ClientList;
		}

        public void Start()
        {
            TSDebug.Info2("[TSServerHandlerEx] " + TSConfig.GAMENAME + " server starting .....");
            this.m_Server.Start();    
        }

        public void Stop()
        {
            TSDebug.Info2("[TSServerHandlerEx] " + TSConfig.GAMENAME + " server stopping .....");
            // Clients are kicked out while the server is still running, then the server is
            // stopped, and only then is the timer released.
            KickOutAllClient();

            this.m_Server.Stop();

            if (this.m_DoActionTimer != null)
            {
                this.m_DoActionTimer.Enabled = false;
                this.m_DoActionTimer.Close();
                this.m_DoActionTimer = null;
            }

            TSDebug.Info("[TSServerHandlerEx] " + TSConfig.GAMENAME + " server stopped.");
        }

        public bool isStarted()
        {
            return m_Server.IsStarted();
        }


		/// <summary>
		/// iObj must be a boxed int base index. The worker visits indices id, id+THREADING,
		/// id+2*THREADING and so on; with THREADING 4 and id 1 it visits 1, 5, 9. It returns only
		/// if there is no server at entry, and otherwise sweeps forever.
		/// </summary>
		void OnAction(object iObj)
		{
			if(m_Server == null)
                return;

            int id = (int)iObj;
            TSDebug.Info(TSConfig.GAMENAME + " server is Running at base " + id);

            while (true)
            {
                // The 0 <= j test covers j after the step-backs below; Count is read again on
                // every step because removals shrink the list.
                for (int j = id; 0 <= j && j < m_Server.m_ClientList.Count; j += TSConfig.THREADING)
                {
                    TSClient theClient = m_Server.m_ClientList[j];

                    if (theClient == null)
                        continue;

                    try
                    {
                        if (!theClient.IsConnected())
                        {
                            KickOutClient(theClient);
                            // Stepping back by the stride cancels the loop increment, so the same
                            // index is checked again after the removal instead of being skipped.
                            j -= TSConfig.THREADING;
                            TSDebug.Info2("[TSServerHandler] A disconnected client removed from server.");
                            continue;
                        }

                        TSMessage msg = theClient.GetMessage();
                        if (msg != null)
                        {
                            if (!mActionManager.DoAction(msg, theClient))
                            {
                                TSDebug.Err("[TSServerHandler] Something wrong, disconnect this client.");
                                KickOutClient(theClient);
                                j -= TSConfig.THREADING;
                                continue;
                            }
                            // The activity time is stamped only after a message was dispatched
                            // successfully.
                            theClient.lastActivtyTime = System.DateTime.Now;
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception while handling this client ends in its removal; unlike the
                        // two paths above, j is not stepped back here.
                        TSDebug.Err("[TSCoreSocket.Open] Open socket failed: " + e.ToString());
                        TSDebug.Err("[TSCoreSocket.Open] " + e.StackTrace);
                        KickOutClient(theClient);
                    }
                }

                // 50 ms pause between full sweeps of the slice.
                System.Threading.Thread.Sleep(50);
			}
		}


        /// <summary>
        ///  kick out specific client who need to be refused
        /// </summary>
        /// <param name="iClient"></param>
        public void KickOutClient(TSClient iClient)
        {
            // kick out client thread-safe issue
            lock (m_Server)
            {
                // The client is stopped before it is removed from the server. Setting iClient to
                // null below clears only this parameter, not the caller's reference.
                TSDebug.Info("[TSServerHandlerEx] - Kick Out Client IP : " + iClient.GetIP());

                TSDebug.Info2("[TSServerHandlerEx] - Client current count: " + m_Server.m_ClientList.Count);
                iClient.Stop();                
                m_Server.RemoveClient(iClient);
                iClient = null;
                TSDebug.Info2("[TSServerHandlerEx] - Client new count: " + m_Server.m_ClientList.Count);                

            }
        }


        public void KickOutAllClient()
        {
            // Takes the same lock as KickOutClient. Each client is stopped and passed to the
            // server's own KickOutClient.
            lock (m_Server)
            {
                TSDebug.Info("[TSServerHandlerEx.KickOutAllClient] " + TSConfig.GAMENAME + " Kick out all clients begin");

                TSDebug.Info("[TSServerHandlerEx.KickOutAllClient] " + TSConfig.GAMENAME + " thread all abort");
                

                foreach (TSClient theClient in m_Server.m_ClientList)
                {
                    if (theClient == null)
                        continue;

                    TSDebug.Info("[TSServerHandlerEx] - Kick Out Client IP : "+theClient.GetIP());

                    theClient.Stop();
                    m_Server.KickOutClient(theClient);
                }

                TSDebug.Info("[TSServerHandlerEx.KickOutAllClient] " + TSConfig.GAMENAME + " clear all");
                // Clearing after the loop leaves the list empty whatever the per-client calls did
                // to it.
                m_Server.m_ClientList.Clear();

                TSDebug.Info("[TSServerHandlerEx.KickOutAllClient] " + TSConfig.GAMENAME + " Kick out all clients end");
            }
        }

        /// <summary>
        /// One pass that either accepts or services clients, never both. Removals are deferred with
        /// AddKickOutClient and applied by ProcessKickOutClient after the loop, so indices stay
        /// stable while the loop runs.
        /// </summary>
        public void DoAction()
        {
            try
            {
                // thread safe issue
                if (this.m_IsDoAction == true)
                {
                    return;
                }
                this.m_IsDoAction = true;

                if (!this.m_Server.IsStarted())
                {
                    // The flag is cleared before this early return, so a later call can run once
                    // the server is started.
                    this.m_IsDoAction = false;
                    return;
                }
                // While a connection is pending, this call only accepts it; clients are serviced
                // on a later call that finds nothing pending.
                if (this.m_Server.Server.Pending())
                {
                    if (this.m_PreAcceptClient != null)
                    {
                        this.m_PreAcceptClient();
                    }

                    this.m_Server.DoAcceptClient();

                    if (this.m_PostAcceptClient != null)
                    {
                        this.m_PostAcceptClient();
                    }
                }
                else
                {
                    if (this.m_PreDoAction != null)
                    {
                        this.m_PreDoAction();
                    }

                    for (int i = 0; i < this.m_Server.m_ClientList.Count; i++)
                    {
                        TSClient theClient = this.m_Server.m_ClientList[i];

                        if (theClient == null)
                            continue;

                        try
                        {
                            // check connection
                            if (!theClient.IsConnected())
                            {
                                this.m_Server.AddKickOutClient(theClient);
                                continue;
                            }

                            // Receiving comes before GetMessage, and at most one message is
                            // dispatched per client per pass.
                            theClient.DoReceive();

                            TSMessage msg = theClient.GetMessage();
                            if (msg != null)
                            {
                                if (!this.mActionManager.DoAction(msg, theClient))
                                {
                                    this.m_Server.AddKickOutClient(theClient);
                                    // A failed dispatch ends the loop, so the remaining clients
                                    // wait until the next pass; PostDoAction and
                                    // ProcessKickOutClient still run.
                                    break;
                                }
                                theClient.lastActivtyTime = System.DateTime.Now;
                            }
                            else
                            {
                                // Clients with no message this pass get KeepAlive instead.
                                theClient.KeepAlive();
                            }                    
                        }
                        catch (Exception e)
                        {
                            TSDebug.Err("[TSCoreSocket.Open] Open socket failed: " + e.ToString());
                            TSDebug.Err("[TSCoreSocket.Open] " + e.StackTrace);
                            this.m_Server.AddKickOutClient(theClient);
                        }
                        
                    }
                    if (this.m_PostDoAction != null)
                    {
                        this.m_PostDoAction();
                    }

                    // Queued clients are removed only here, after the loop and after PostDoAction.
                    this.m_Server.ProcessKickOutClient();
                }

                this.m_IsDoAction = false;
            }
            catch (System.Exception e)
            {
                // Clearing the flag here keeps one failed pass from blocking all later ones.
                this.m_IsDoAction = false;
                TSDebug.Err("[TSServerHandlerEx.DoAction] DoAction failed: " + e.ToString());
                TSDebug.Err("[TSServerHandlerEx.DoAction] " + e.StackTrace);
            }
        }
    }
}
