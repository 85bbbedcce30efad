// Example of the network library as a caller uses it: a server on its TSServerHandlerEx and a client on 127.0.0.1
// (port from T2048_EXAMPLE_PORT), the library's system actions, then documents through TSDatabase/TSCollection.
extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Fenvelin.Network;
using Fenvelin.Network.SysAction;
using ServerConfig = server::Fenvelin.Network.TSConfig;
using ServerHandler = server::Fenvelin.Network.TSServerHandlerEx;
using ServerDatabase = server::Fenvelin.Network.TSDatabase;

namespace NetworkExample
{
    /// <summary>
    /// Document type for the players collection below. It derives from the server alias's
    /// TSDocumentBase because the collection comes from the server copy of the library.
    /// </summary>
    public class Player : server::Fenvelin.Network.TSDocumentBase
    {
        public string Name { get; set; }
        public int Score { get; set; }
    }

    public static class Program
    {
        private const string IP = "127.0.0.1";
        /// <summary>
        /// Both handlers are statics so that Wait can pump them between the requests Main sends.
        /// </summary>
        private static ServerHandler s_Server;
        private static TSClientHandlerEx s_Client;

        public static void Main()
        {
            string setting = Environment.GetEnvironmentVariable("T2048_EXAMPLE_PORT");
            // An unset or empty variable falls back to 19600. Any other text must be a whole
            // number, or int.Parse throws before anything starts.
            int port = string.IsNullOrEmpty(setting) ? 19600 : int.Parse(setting);

            // The server serves xml/ and assets/ from the folder beside this program.
            ServerConfig.RUNTYPE = "Server";
            // The server copy's TSConfig is filled in before its handler is made. The extern alias
            // makes the server's TSConfig and the unaliased client TSConfig two separate static
            // types, so each side keeps its own RUNTYPE in one process.
            ServerConfig.SERVERROOT = AppContext.BaseDirectory;
            ServerConfig.ACTIONXMLNAME = Path.Combine(AppContext.BaseDirectory, "xml", "ExampleAction.xml");
            s_Server = new ServerHandler(IP, port, ServerConfig.ACTIONXMLNAME);
            s_Server.Start();

            // The client knows only the library's own system actions.
            TSConfig.RUNTYPE = "Client";
            // Connects to the same IP and port the server listens on, so the server has to be
            // started first.
            s_Client = new TSClientHandlerEx(IP, port, null);
            s_Client.Connect();
            // Every request below goes out through this one session.
            TSClient session = s_Client.GetSession();

            // Sends one byte, one int and one string. The echo is then read back at index 0 of
            // each kind.
            session.SendAction(new CSend_PingPong(7, 2048, "rune"));
            Wait(TSPortal.pingPongDone);
            TSMessage echo = TSPortal.pingPong;
            Console.WriteLine("ping-pong: byte " + echo.GetByte(0) + ", int " + echo.GetInt(0) + ", string " + echo.GetString(0));

            session.SendAction(new CSend_GetRemoteActionList());
            Wait(TSPortal.getActionDone);
            // remoteActions maps each action name the server reported to its ushort id.
            foreach (KeyValuePair<string, ushort> kv in TSPortal.pi.remoteActions)
            {
                Console.WriteLine("action list: " + kv.Key + " = " + kv.Value);
            }

            session.SendAction(new CSend_GetRemoteXml("ExampleAction.xml"));
            Wait(TSPortal.getXmlDone);
            // The reply is stored under the same file name that was requested.
            Console.Write("remote xml ExampleAction.xml:\n" + TSPortal.pi.remoteXmls["ExampleAction.xml"]);

            // The folder has to be set and created before the request, because the downloaded
            // hello.tar.gz is looked for inside it.
            TSPortal.updateTargetTemp = Path.Combine(Path.GetTempPath(), "fenvelin-example");
            Directory.CreateDirectory(TSPortal.updateTargetTemp);
            session.SendAction(new CSend_GetAssetInternal("example", "hello"));
            // updateGameAssetEvent2 is an AutoResetEvent. This Wait uses up its signal, so the
            // second asset request waits for a fresh one.
            Wait(TSPortal.updateGameAssetEvent2);
            string asset = Path.Combine(TSPortal.updateTargetTemp, "hello.tar.gz");
            Console.WriteLine("asset example/hello: flag " + TSPortal.assetResult + ", " + new FileInfo(asset).Length + " bytes in " + asset);
            // Wait returns for a name the server lacks as well, and here only assetResult is
            // printed.
            session.SendAction(new CSend_GetAssetInternal("example", "missing"));
            Wait(TSPortal.updateGameAssetEvent2);
            Console.WriteLine("asset example/missing: flag " + TSPortal.assetResult);

            // The client disconnects before the server stops. The collection work that follows
            // needs neither of them.
            s_Client.Disconnect();
            s_Server.Stop();

            // Only the server's run type keeps documents; here the MongoDB driver stand-in holds them in memory.
            server::Fenvelin.Network.TSCollection<Player> players = ServerDatabase.Instance.Collection<Player>("players");
            Player ann = new Player { Name = "ann", Score = 10 };
            Player bob = new Player { Name = "bob", Score = 20 };
            players.Add(ann);
            players.Add(bob);
            Player found = players.FindOne("Name", "ann");
            Console.WriteLine("found: " + found.Name + " " + found.Score);
            players.Update("Score", found.Score, 15);
            players.Remove(bob);
            foreach (Player p in players.GetAll())
            {
                // _id comes from TSDocumentBase, not from Player.
                Console.WriteLine("collection: " + p._id + " " + p.Name + " " + p.Score);
            }
        }

        /// <summary>
        /// Runs the server and the client until the answer sets iDone.
        /// </summary>
        private static void Wait(AutoResetEvent iDone)
        {
            // The deadline is wall-clock time, ten seconds for each request.
            DateTime end = DateTime.Now.AddSeconds(10);
            // WaitOne(0) tests the event without blocking, and a true result also resets it, so
            // nothing stays signalled for the next Wait.
            while (!iDone.WaitOne(0))
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("No answer from the server.");
                }
                // Both sides only advance when they are pumped here on this thread. Without these
                // calls the event would stay unset and the loop would end in the TimeoutException.
                s_Server.DoAction();
                s_Client.DoAction();
                // The 1 ms sleep keeps the loop from spinning at full speed while no answer has
                // arrived.
                Thread.Sleep(1);
            }
        }
    }
}
