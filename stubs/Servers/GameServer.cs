// Stand-in for the game server: the project's own TSServerHandlerEx (RUNTYPE "Server", GAMENAME "T2048", the game's action list) on
// 127.0.0.1:settings.GamePort, driven by calling its DoAction in a loop; the answers are in Game/GameRules.cs. It is the portal too:
// TSConfig's dispatch server list names this server for T2048/T2048, so TSPortal.Retrive on the client gets its address.
using System;
using System.IO;
using System.Threading;
using Fenvelin.Network;
using T2048Servers.Game;

namespace T2048Servers
{
    public static class GameServer
    {
        // Settings of the game server, besides the port: where the players are saved (T2048_PLAYER_DIR; "-" keeps them in
        // memory only), the action list (T2048_ACTION_XML) and the network library's debug level (T2048_GAME_DEBUG).
        public static string PlayerDir()
        {
            string dir = Environment.GetEnvironmentVariable("T2048_PLAYER_DIR");
            if (dir == "-")
            {
                return null;
            }
            return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "t2048-servers") : dir;
        }

        private static string ActionXml(Settings settings)
        {
            string path = Environment.GetEnvironmentVariable("T2048_ACTION_XML");
            if (!string.IsNullOrEmpty(path))
            {
                return path;
            }
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(settings.DataRoot).TrimEnd(Path.DirectorySeparatorChar)), "Resources", "xml", "T2048Action.xml");
        }

        // Starts the server and returns; it runs on a thread of its own until stop is cancelled. The action classes are
        // compiled in the servers program only (see Game/Actions.cs); elsewhere there is nothing to start.
        public static void Start(Settings settings, CancellationToken stop)
        {
#if T2048_GAME_SERVER
            int debug;
            TSConfig.DEBUGLEVEL = int.TryParse(Environment.GetEnvironmentVariable("T2048_GAME_DEBUG"), out debug) ? debug : 0;
            TSConfig.RUNTYPE = "Server";
            TSConfig.GAMENAME = "T2048";
            TSConfig.IP = "127.0.0.1";
            TSConfig.PORT = settings.GamePort;
            TSConfig.ACTIONXMLNAME = ActionXml(settings);
            // The portal: the library's own dispatch-info system action answers from this list, naming this server itself.
            TSConfig.dispatchServerList.Add(new DispatchServer
            {
                GameName = TSConfig.GAMENAME, CoreName = TSConfig.GAMENAME, IP = TSConfig.IP, Port = TSConfig.PORT,
                AssetsUrl = "https://127.0.0.1:" + settings.FilePort + "/"
            });
            TSDebug.OnDebugMessage += message => Console.WriteLine("[game:net] " + message);

            PlayerStore store = new PlayerStore(PlayerDir());
            GameRules.Init(store, new Tables(Path.Combine(settings.DataRoot, "T2048", "Release", "Android", "DATA")));

            TSServerHandlerEx server = new TSServerHandlerEx(
                () => { },
                () => { },
                session => Console.WriteLine("[game] client connected from " + session.GetIP()),
                session =>
                {
                    GameRules.Disconnected(session);
                    Console.WriteLine("[game] client gone");
                });
            server.Start();
            Console.WriteLine("[servers] game server 127.0.0.1:" + settings.GamePort + " (actions " + TSConfig.ACTIONXMLNAME + "; players "
                + (store.FilePath ?? "in memory") + ", " + store.Players.Count + " known)");

            Thread loop = new Thread(() =>
            {
                while (!stop.IsCancellationRequested)
                {
                    server.DoAction();
                    Thread.Sleep(1);
                }
                server.Stop();
            });
            loop.IsBackground = true;
            loop.Name = "game server";
            loop.Start();
#endif
        }
    }
}
