// TSPortal: the portal client. The portal's replies (SysAction/SSend_*) fill pi, the asset fields and the ping-pong echo and set their events.
using System;
using System.Threading;
using Fenvelin.Network.SysAction;

namespace Fenvelin.Network
{
    public class TSPortal
    {
        /// <summary>
        /// How long Retrive waits to connect and then for the answer, in milliseconds.
        /// </summary>
        public const int TIMEOUT = 5000;

        public static TSPortalInfo pi = new TSPortalInfo();

        public static AutoResetEvent getPortalDone = new AutoResetEvent(false);
        public static AutoResetEvent getActionDone = new AutoResetEvent(false);
        public static AutoResetEvent getXmlDone = new AutoResetEvent(false);
        // Set by the asset's MD5 answer, then by the asset download's answer.
        public static AutoResetEvent updateGameAssetEvent1 = new AutoResetEvent(false);
        public static AutoResetEvent updateGameAssetEvent2 = new AutoResetEvent(false);
        public static AutoResetEvent pingPongDone = new AutoResetEvent(false);

        /// <summary>
        /// The last ping-pong answer: the bytes, ints and strings the server sent back.
        /// </summary>
        public static TSMessage pingPong = null;

        /// <summary>
        /// The asset download's answer flag: 1 when the asset came, 0 when the server could not
        /// read it.
        /// </summary>
        public static int assetResult = 0;

        public static string serverMD5 = string.Empty;

        /// <summary>
        /// Folder where a downloaded asset is written.
        /// </summary>
        public static string updateTargetTemp = System.IO.Path.GetTempPath();

        /// <summary>
        /// Asks the portal at iIP:iPort which server serves iGameName/iCoreName. Null when the portal
        /// can't be reached, doesn't answer in time or knows no such server.
        /// </summary>
        public static TSPortalInfo Retrive(string iGameName, string iCoreName, string iIP, int iPort)
        {
            TSClient client = null;
            try
            {
                pi = new TSPortalInfo();
                getPortalDone.Reset();

                TSActionManager manager;
                try
                {
                    manager = TSActionManager.Instance();
                }
                catch (Exception)
                {
                    // The portal is asked before the game's action list is loaded; without an
                    // action file the built-in system actions are all it needs.
                    manager = TSActionManager.Instance(null);
                }

                client = new TSClient(iIP, iPort);
                client.Start();
                DateTime deadline = DateTime.Now.AddMilliseconds(TIMEOUT);
                while (!client.IsConnected())
                {
                    if (DateTime.Now > deadline)
                    {
                        TSDebug.Err("[TSPortal] Connect to portal timeout.");
                        return null;
                    }
                    Thread.Sleep(10);
                }

                client.SendAction(new CSend_GetDispatchServerInfoInternal(iGameName, iCoreName));
                deadline = DateTime.Now.AddMilliseconds(TIMEOUT);
                while (!getPortalDone.WaitOne(0))
                {
                    if (DateTime.Now > deadline || !client.IsConnected())
                    {
                        TSDebug.Err("[TSPortal] No answer from portal.");
                        return null;
                    }
                    client.DoReceive();
                    TSMessage msg = client.GetMessage();
                    if (msg != null)
                    {
                        Run(msg, manager, client);
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }

                if (pi.resultCode != TSConfig.RESULT_OK)
                {
                    TSDebug.Info2("[TSPortal] Portal has no server for " + iGameName + "/" + iCoreName);
                    return null;
                }
                return pi;
            }
            catch (Exception e)
            {
                TSDebug.Err("[TSPortal] Retrive failed: " + e.Message);
                TSDebug.Err("[TSPortal] " + e.StackTrace);
                return null;
            }
            finally
            {
                if (client != null)
                {
                    client.Stop();
                }
            }
        }

        /// <summary>
        /// Runs a portal reply with this library's own system action, whatever TSConfig.RUNTYPE is yet.
        /// </summary>
        private static void Run(TSMessage iMsg, TSActionManager iManager, TSClient iClient)
        {
            if (iMsg.GetAction() >= 1000)
            {
                return;
            }
            Type t = typeof(TSPortal).Assembly.GetType("Fenvelin.Network.SysAction." + iManager.GetActionName(iMsg.GetAction()));
            if (t == null)
            {
                return;
            }
            TSActionBase action = (TSActionBase)Activator.CreateInstance(t);
            action.parse(iMsg);
            action.run(iClient);
        }
    }
}
