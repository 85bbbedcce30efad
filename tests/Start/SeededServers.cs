// The servers of a play-script test class: one process, its store seeded from data/seed/, and the host program run as
// `bash start.sh` runs it with T2048_INPUT.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Start.Tests
{
    public class SeededServers : IDisposable
    {
        public readonly string Temp = Path.Combine(Path.GetTempPath(), "t2048-play-" + Guid.NewGuid().ToString("N"));
        public readonly int BackOfficePort = StartFlowTests.FreePort();
        public readonly List<Process> Children = new List<Process>();
        // How long the host may run (T2048_MAX_SECONDS): a script that plays a whole battle needs more.
        public int MaxSeconds = 150;
        // Settings the next host runs get besides the fixture's own (a camera image, the debug panel...).
        public readonly Dictionary<string, string> HostSettings = new Dictionary<string, string>();
        // A text of the host's log at which the servers program ends and starts again on the same ports and store (null: never).
        public string RestartServersAt;
        // The servers program's output since its last start.
        public readonly List<string> ServersLog = new List<string>();
        private readonly Dictionary<string, string> m_ServersSettings;

        public SeededServers() : this("players.json")
        {
        }

        // The store seeded with data/seed/<seed>; with a server file, the servers' data is data/ but for data/servers/<serverFile>,
        // which holds serverText.
        protected SeededServers(string seed, string serverFile = null, string serverText = null)
        {
            Directory.CreateDirectory(Path.Combine(Temp, "players"));
            File.Copy(Path.Combine(StartFlowTests.Root, "data", "seed", seed), Path.Combine(Temp, "players", "players.json"));
            m_ServersSettings = new Dictionary<string, string>
            {
                { "T2048_BO_PORT", BackOfficePort.ToString() }, { "T2048_FILE_PORT", StartFlowTests.FreePort().ToString() },
                { "T2048_GAME_PORT", StartFlowTests.FreePort().ToString() }, { "T2048_PLAYER_DIR", Path.Combine(Temp, "players") },
            };
            if (serverFile != null)
            {
                string data = Path.Combine(Temp, "data");
                Directory.CreateDirectory(Path.Combine(data, "servers"));
                Directory.CreateSymbolicLink(Path.Combine(data, "T2048"), Path.Combine(StartFlowTests.Root, "data", "T2048"));
                foreach (string entry in Directory.GetFileSystemEntries(Path.Combine(StartFlowTests.Root, "data", "servers")))
                {
                    if (Path.GetFileName(entry) != serverFile)
                    {
                        File.CreateSymbolicLink(Path.Combine(data, "servers", Path.GetFileName(entry)), entry);
                    }
                }
                File.WriteAllText(Path.Combine(data, "servers", serverFile), serverText);
                m_ServersSettings["T2048_DATA_DIR"] = data;
                m_ServersSettings["T2048_ACTION_XML"] = Path.Combine(StartFlowTests.Root, "Resources", "xml", "T2048Action.xml");
            }
            StartServers();
        }

        private void StartServers()
        {
            StartFlowTests.Start(Children, "Servers", "Fenvelin-Network-Server.dll", ServersLog, m_ServersSettings);
            Assert.True(StartFlowTests.WaitFor(ServersLog, "[servers] ready", 30), string.Join("\n", StartFlowTests.Snapshot(ServersLog)));
        }

        // The host with the play script's lines, on the seeded device, until it stops; its output.
        public List<string> Play(params string[] script)
        {
            return PlayAs("seed-device", script);
        }

        // The same on another device of the store (each device keeps its own saved data).
        public List<string> PlayAs(string device, params string[] script)
        {
            string path = Path.Combine(Temp, Guid.NewGuid().ToString("N") + ".play");
            File.WriteAllLines(path, script);
            List<string> log = new List<string>();
            Dictionary<string, string> env = new Dictionary<string, string>(HostSettings)
            {
                { "T2048_BO_URL", "http://127.0.0.1:" + BackOfficePort + "/" }, { "T2048_RESOURCES", Path.Combine(StartFlowTests.Root, "Resources") },
                { "T2048_DATA_PATH", Path.Combine(Temp, device) }, { "T2048_DEVICE_ID", device },
                { "T2048_INPUT", path }, { "T2048_STEP_SECONDS", "120" }, { "T2048_MAX_SECONDS", MaxSeconds.ToString() },
                { "T2048_SEED", "1" }, // the boards the scripts of data/seed/ were written for
            };
            Process host = StartFlowTests.Start(Children, "Host", "T2048Host.dll", log, env);
            if (RestartServersAt != null)
            {
                Assert.True(StartFlowTests.WaitFor(log, RestartServersAt, MaxSeconds), string.Join("\n", StartFlowTests.Snapshot(log)));
                Children[0].Kill(true);
                Children[0].WaitForExit();
                lock (ServersLog)
                {
                    ServersLog.Clear();
                }
                StartServers();
            }
            Assert.True(host.WaitForExit((MaxSeconds * 2 + 30) * 1000));
            host.WaitForExit();
            List<string> lines = StartFlowTests.Snapshot(log);
            Assert.True(host.ExitCode == 0, string.Join("\n", lines));
            return lines;
        }

        // A play script of data/seed/, its lines.
        public static string[] Lines(string name)
        {
            return File.ReadAllLines(Path.Combine(StartFlowTests.Root, "data", "seed", name));
        }

        // The lines of the log's last `show`, its header included.
        public static List<string> LastShow(List<string> log)
        {
            return Shows(log).Last();
        }

        // The shows of a log, each a list of its lines, its header included.
        public static List<List<string>> Shows(List<string> log)
        {
            List<List<string>> shows = new List<List<string>>();
            for (int i = log.FindIndex(l => l.StartsWith("=== show")); i >= 0; i = log.FindIndex(i + 1, l => l.StartsWith("=== show")))
            {
                shows.Add(log.GetRange(i, log.FindIndex(i, l => l.StartsWith("=== end of show")) - i));
            }
            return shows;
        }

        // The game server's saved players, as JSON text.
        public string Store()
        {
            return File.ReadAllText(Path.Combine(Temp, "players", "players.json"));
        }

        public void Dispose()
        {
            StartFlowTests.Stop(Children, Temp);
        }
    }
}
