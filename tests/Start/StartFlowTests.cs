// Start-up and sign-in, from the program's start: the host's first scene driven by the frame loop against the
// stand-in servers (a child process on free 127.0.0.1 ports), then the host program itself for the second run and
// for the back office down.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using T2048Host;
using UnityEngine;
using Xunit;

namespace Start.Tests
{
    /// <summary>
    /// DisableParallelization keeps this collection from running alongside any other test
    /// collection. These tests change the host's static state (EngineLoop, TGameManager, Watch, the
    /// data centers) and start child processes.
    /// </summary>
    [CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection
    {
    }

    [Collection("Start")]
    public class StartFlowTests : IDisposable
    {
        /// <summary>
        /// CallerFilePath gives the path of this source file at compile time, and two levels up
        /// from its folder is the repository root. The data and Resources folders are found from
        /// there.
        /// </summary>
        internal static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", ".."));
        /// <summary>
        /// xUnit builds a new class instance for each fact, so every fact gets its own folder,
        /// named with a fresh GUID.
        /// </summary>
        private readonly string m_Temp = Path.Combine(Path.GetTempPath(), "t2048-start-" + Guid.NewGuid().ToString("N"));
        private readonly List<Process> m_Children = new List<Process>();

        /// <summary>
        /// The order is: stop the frame loop and the game manager, clear the static data centers,
        /// then kill the children and delete the temp folder they were using.
        /// </summary>
        public void Dispose()
        {
            EngineLoop.Reset();
            TGameManager.Release();
            // The data centers the download filled are the game's statics; the other tests start without them.
            foreach (Type type in typeof(TGameManager).Assembly.GetTypes())
            {
                // GetMethod without binding flags finds public methods, whether static or not, so
                // the IsStatic check keeps instance Release methods from being invoked with a null
                // target.
                System.Reflection.MethodInfo release = type.Name.EndsWith("DataCenter") ? type.GetMethod("Release", Type.EmptyTypes) : null;
                if (release != null && release.IsStatic)
                {
                    release.Invoke(null, null);
                }
            }
            Stop(m_Children, m_Temp);
        }

        // Kills the programs still running and deletes the folder they used.
        internal static void Stop(List<Process> children, string temp)
        {
            foreach (Process child in children)
            {
                if (!child.HasExited)
                {
                    // Kill(true) also kills the child's own child processes.
                    child.Kill(true);
                }
                child.Dispose();
            }
            // DirectoryNotFoundException derives from IOException, so a temp folder that was never
            // created is ignored, as is a folder still held by a process.
            try
            {
                Directory.Delete(temp, true);
            }
            catch (IOException)
            {
            }
        }

        [Fact]
        public void NewDeviceReachesTheGameThroughEveryStepAndASecondRunLogsIntoTheSameAccount()
        {
            // Three ports are taken: one each for the back office, the file server and the game
            // server. The child process receives them through the environment.
            int bo = FreePort(), files = FreePort(), game = FreePort();
            List<string> servers = new List<string>();
            Process serverProcess = Start(m_Children, "Servers", "Fenvelin-Network-Server.dll", servers, new Dictionary<string, string>
            {
                { "T2048_BO_PORT", bo.ToString() }, { "T2048_FILE_PORT", files.ToString() }, { "T2048_GAME_PORT", game.ToString() },
                { "T2048_DATA_DIR", Path.Combine(Root, "data") }, { "T2048_PLAYER_DIR", Path.Combine(m_Temp, "players") },
            });
            // Waits up to 30 s for the servers' ready line. On failure, the assertion message is
            // the servers' output so far.
            Assert.True(WaitFor(servers, "[servers] ready", 30), string.Join("\n", Snapshot(servers)));

            // The host's part, in this process: its first scene, then frames until the game leaves the title.
            HostSettings settings = Settings(bo);
            List<string> log = new List<string>();
            // Static state is reset before the first scene is built. RethrowExceptions makes an
            // exception raised in a frame fail this test, and log.Add is subscribed before Build
            // so the first lines are captured.
            EngineLoop.Reset();
            EngineLoop.RethrowExceptions = true;
            TGameManager.Release();
            Watch.Reset();
            Watch.OnLine += log.Add;
            try
            {
                FirstScene.Build(settings);
                Stopwatch watch = Stopwatch.StartNew();
                // Each frame lets Watch emit its lines into log, then asks whether to stop.
                EngineLoop.Run(() =>
                {
                    Watch.Frame();
                    // && binds tighter than ||, so the loop stops either when INITIAL_OK has been
                    // logged and the newest line ends in " entered", or after 90 s. The ordered
                    // assertions below then report what was missing.
                    return log.Contains("[T2048Host] start-up step INITIAL_OK") && log[log.Count - 1].EndsWith(" entered") || watch.Elapsed.TotalSeconds > 90;
                }, 0.05f, int.MaxValue, realTime: true);
            }
            finally
            {
                // The handler is removed in finally, so lines from later tests never reach this
                // list, even when the loop throws.
                Watch.OnLine -= log.Add;
            }

            AssertInOrder(log, "module TITLE entered", "CHECK_VERSION_OK", "CONNECT_SERVER_OK", "LOGIN_OK", "screen TITLE shown",
                "CREATE_ACCUNT_OK", "UPDATE_DATA_OK", "LOAD_GAME_DATA_OK", "SYNCHRONIZE_PLAYER_DATA", "INITIAL_OK", "TUTORIAL_1", "module BATTLE entered");
            // Only the first run creates an account, and the step is checked with the spelling the
            // host logs.
            Assert.Contains(log, l => l.EndsWith("step CREATE_ACCUNT"));
            // The servers' output names the same player ID that the host received.
            Assert.Contains(Snapshot(servers), l => l.StartsWith("[game] account created: player " + TPlayer.Instance.PlayerData.m_PlayerID + " "));

            // The synchronized player: a new account on the first island's first stage, with the preset's coins and the preset's role
            // (PreRole, the role table's Number) as its one member.
            TPlayerData player = TPlayer.Instance.PlayerData;
            Assert.Equal(TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1, player.m_ToturialType);
            Assert.Single(player.m_StageStatusData["I001"]);
            // Assert.Single also returns the one member, whose role's Number must equal preset 0's
            // PreRole.
            Assert.Equal(TPlayerPresetDataCenter.Instance.GetData(0).PreRole, TRoleDataCenter.Instance.GetData(Assert.Single(player.m_MemberList).m_RoleID).Number);
            // The selected monster group is the one on the first stage of island I001.
            Assert.Equal(TStageDataCenter.Instance.GetIslandStage("I001")[0].MonsterGroupID, TGlobal.s_SelectMonsterGroupID);
            string id = player.m_PlayerID;
            Assert.False(string.IsNullOrEmpty(id));

            // The second run of the program on the same device logs in with that account and creates none.
            List<string> second = RunHost(bo, "start-up step TUTORIAL_1");
            Assert.Contains(second, l => l.Contains("LoginStatus : LOGIN_OK : NORMAL : " + id));
            AssertInOrder(second, "LOGIN_OK", "screen TITLE shown", "UPDATE_DATA_OK", "INITIAL_OK");
            Assert.DoesNotContain(second, l => l.Contains("step CREATE_ACCUNT"));
        }

        [Fact]
        public void BackOfficeDownFailsTheVersionCheckAndGoesToTheReconnectScreen()
        {
            // No process listens on the fresh port, so every back office request fails.
            List<string> log = RunHost(FreePort(), "module RECONNECT entered");
            AssertInOrder(log, "CHECK_VERSION", "data got from BO with BO_ERROR", "CHECK_VERSION_FAIL", "module RECONNECT entered");
            // The version check fails first, so the host never tries to connect to a game server.
            Assert.DoesNotContain(log, l => l.Contains("CONNECT_SERVER"));
        }

        private HostSettings Settings(int boPort)
        {
            HostSettings settings = new HostSettings();
            // Only the back office URL changes between calls. The device id and the device folder
            // under m_Temp are the same, which is what lets the second run log into the first
            // run's account.
            settings.BackOfficeUrl = "http://127.0.0.1:" + boPort + "/";
            settings.ResourcesPath = Path.Combine(Root, "Resources");
            settings.PersistentDataPath = Path.Combine(m_Temp, "device");
            settings.DeviceId = "start-test-device";
            Directory.CreateDirectory(settings.PersistentDataPath);
            return settings;
        }

        // The host program as `start.sh` runs it, until the log has `last` (or 60 s).
        private List<string> RunHost(int boPort, string last)
        {
            HostSettings settings = Settings(boPort);
            List<string> log = new List<string>();
            // T2048_MAX_SECONDS bounds the host's own run at 60 s. The wait below allows 70 s, so
            // the host has a chance to exit before the wait gives up.
            Start(m_Children, "Host", "T2048Host.dll", log, new Dictionary<string, string>
            {
                { "T2048_BO_URL", settings.BackOfficeUrl }, { "T2048_RESOURCES", settings.ResourcesPath },
                { "T2048_DATA_PATH", settings.PersistentDataPath }, { "T2048_DEVICE_ID", settings.DeviceId }, { "T2048_MAX_SECONDS", "60" },
            });
            // The WaitFor result is ignored. The caller's assertions on the returned lines report
            // a missing step.
            WaitFor(log, last, 70);
            return Snapshot(log);
        }

        // Starts a built program of this repository (artifacts/bin/<project>/<configuration>/) with its output in lines.
        internal static Process Start(List<Process> children, string project, string dll, List<string> lines, Dictionary<string, string> env)
        {
            // Goes from the tests' base folder up two levels, then into the project's folder,
            // under the base folder's last name, which is the configuration. For example, a base
            // of …/bin/X/debug/ gives …/bin/Servers/debug. TrimEnd is needed because GetFileName
            // of a path ending in a separator is empty.
            string bin = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", project, Path.GetFileName(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar))));
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(bin, dll) + "\"")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Root,
            };
            foreach (KeyValuePair<string, string> pair in env)
            {
                info.Environment[pair.Key] = pair.Value;
            }
            Process process = Process.Start(info);
            children.Add(process);
            // One handler serves both stdout and stderr. Its events arrive on other threads, so
            // adds take the same lock as Snapshot. Null Data marks the end of a stream and is
            // skipped.
            DataReceivedEventHandler add = (sender, e) =>
            {
                if (e.Data != null)
                {
                    lock (lines)
                    {
                        lines.Add(e.Data);
                    }
                }
            };
            process.OutputDataReceived += add;
            process.ErrorDataReceived += add;
            // Reading starts only after both handlers are attached, so no early line is lost.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        internal static bool WaitFor(List<string> lines, string text, int seconds)
        {
            // Polls a locked copy of the lines every 100 ms for a substring match, and returns
            // false once the time is up.
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < seconds)
            {
                if (Snapshot(lines).Exists(l => l.Contains(text)))
                {
                    return true;
                }
                System.Threading.Thread.Sleep(100);
            }
            return false;
        }

        internal static List<string> Snapshot(List<string> lines)
        {
            lock (lines)
            {
                // The copy lets callers search the lines without holding the lock while a child
                // keeps writing.
                return new List<string>(lines);
            }
        }

        // Each text is found in a later line than the one before.
        internal static void AssertInOrder(List<string> log, params string[] texts)
        {
            int at = -1;
            foreach (string text in texts)
            {
                int found = log.FindIndex(at + 1, l => l.Contains(text));
                Assert.True(found > at, "'" + text + "' missing after line " + at + ":\n" + string.Join("\n", log));
                at = found;
            }
        }

        internal static int FreePort()
        {
            // Port 0 lets the system pick a free port. The listener is stopped before returning so
            // a child process can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }
    }
}
