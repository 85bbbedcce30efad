// Stand-in servers program: starts the back office (http), the file server (https) and the game server on 127.0.0.1, ports from environment variables.
using System;
using System.IO;
using System.Threading;

namespace T2048Servers
{
    public sealed class Settings
    {
        public int BackOfficePort = Int("T2048_BO_PORT", 18480);
        public int FilePort = Int("T2048_FILE_PORT", 18443);
        public int GamePort = Int("T2048_GAME_PORT", 19527);
        // The version the back office reports; the game's own version (TSystem.m_VersionCode) must match.
        public string Version = Text("T2048_VERSION", "1.0.0");
        public string DataRoot = Text("T2048_DATA_DIR", FindDataRoot());
        // The "is_open" the back office answers in config: 1 open, 0 closed (the game goes to module MAINTAIN).
        public int IsOpen = Int("T2048_BO_IS_OPEN", 1);
        // The redeem codes the game server accepts, comma-separated (each once per player; data/servers/redeem.json is the reward mail).
        public string RedeemCodes = Text("T2048_REDEEM_CODES", "WELCOME2048");

        private static int Int(string name, int fallback)
        {
            int value;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out value) ? value : fallback;
        }

        private static string Text(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        // The first folder named "data" next to a "Resources" folder, walking up from the current
        // directory, then from the program's folder.
        private static string FindDataRoot()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "data")) && Directory.Exists(Path.Combine(dir.FullName, "src")))
                    {
                        return Path.Combine(dir.FullName, "data");
                    }
                }
            }
            return "data";
        }
    }

    public static class Servers
    {
        // Starts all three; they run until stop is cancelled.
        public static void Start(Settings settings, CancellationToken stop)
        {
            MiniHttpServer bo = new MiniHttpServer("BO", settings.BackOfficePort, false, new BackOffice(settings).Handle);
            MiniHttpServer files = new MiniHttpServer("files", settings.FilePort, true, new FileServer(settings.DataRoot).Handle);
            bo.Start(stop);
            files.Start(stop);
            Console.WriteLine("[servers] back office http://127.0.0.1:" + settings.BackOfficePort + "/ (version " + settings.Version + ")");
            Console.WriteLine("[servers] file server https://127.0.0.1:" + settings.FilePort + "/ serving " + settings.DataRoot);
            GameServer.Start(settings, stop);
        }

        public static void Main(string[] args)
        {
            using (CancellationTokenSource stop = new CancellationTokenSource())
            {
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Cancel();
                };
                AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Cancel();
                Start(new Settings(), stop.Token);
                Console.WriteLine("[servers] ready");
                stop.Token.WaitHandle.WaitOne();
            }
        }
    }
}
