// The host played by a script, as `bash start.sh` runs it with T2048_INPUT: one server process for the class, with the
// store seeded with a player whose tutorial is finished (data/seed/players.json).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Start.Tests
{
    public sealed class SeededServers : IDisposable
    {
        public readonly string Temp = Path.Combine(Path.GetTempPath(), "t2048-play-" + Guid.NewGuid().ToString("N"));
        public readonly int BackOfficePort = StartFlowTests.FreePort();
        public readonly List<Process> Children = new List<Process>();

        public SeededServers()
        {
            Directory.CreateDirectory(Path.Combine(Temp, "players"));
            File.Copy(Path.Combine(StartFlowTests.Root, "data", "seed", "players.json"), Path.Combine(Temp, "players", "players.json"));
            List<string> log = new List<string>();
            StartFlowTests.Start(Children, "Servers", "Fenvelin-Network-Server.dll", log, new Dictionary<string, string>
            {
                { "T2048_BO_PORT", BackOfficePort.ToString() }, { "T2048_FILE_PORT", StartFlowTests.FreePort().ToString() },
                { "T2048_GAME_PORT", StartFlowTests.FreePort().ToString() }, { "T2048_PLAYER_DIR", Path.Combine(Temp, "players") },
            });
            Assert.True(StartFlowTests.WaitFor(log, "[servers] ready", 30), string.Join("\n", log));
        }

        // The host with the play script's lines, on the seeded device, until it stops; its output.
        public List<string> Play(params string[] script)
        {
            string path = Path.Combine(Temp, Guid.NewGuid().ToString("N") + ".play");
            File.WriteAllLines(path, script);
            List<string> log = new List<string>();
            Process host = StartFlowTests.Start(Children, "Host", "T2048Host.dll", log, new Dictionary<string, string>
            {
                { "T2048_BO_URL", "http://127.0.0.1:" + BackOfficePort + "/" }, { "T2048_RESOURCES", Path.Combine(StartFlowTests.Root, "Resources") },
                { "T2048_DATA_PATH", Path.Combine(Temp, "device") }, { "T2048_DEVICE_ID", "seed-device" },
                { "T2048_INPUT", path }, { "T2048_STEP_SECONDS", "60" }, { "T2048_MAX_SECONDS", "150" },
            });
            Assert.True(host.WaitForExit(170000));
            host.WaitForExit();
            List<string> lines = StartFlowTests.Snapshot(log);
            Assert.True(host.ExitCode == 0, string.Join("\n", lines));
            return lines;
        }

        public void Dispose()
        {
            StartFlowTests.Stop(Children, Temp);
        }
    }

    [Collection("Start")]
    public class PlayScriptTests : IClassFixture<SeededServers>
    {
        private readonly SeededServers m_Servers;

        public PlayScriptTests(SeededServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void FinishedPlayerReadsTheMainMenuAndClosesTheBulletinWithItsOkButton()
        {
            List<string> log = m_Servers.Play("wait module MAINMENU", "wait BulletinUI(Clone)/Source(Clone)", "tap BulletinUI(Clone)/OK", "wait 2", "show");

            int show = log.FindIndex(l => l.StartsWith("=== show"));
            List<string> screen = log.GetRange(show, log.FindIndex(show, l => l.StartsWith("=== end of show")) - show);
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PlayerName: Seeded"));
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PlayerCoins: 4321"));
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PalyerGems: 65"));
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PlayerEnergy: 17/23"));
            Assert.DoesNotContain(screen, l => l.Contains("BulletinUI"));
        }
    }
}
