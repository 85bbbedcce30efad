// The game's host: the engine's part only. Makes the first scene's objects by code with the values an inspector would set (from environment settings), then runs the engine stand-in's frame loop, playing the player's input from a play script (T2048_INPUT) between frames.
using System;
using System.Threading;
using UnityEngine;

namespace T2048Host
{
    public sealed class HostSettings
    {
        public string BackOfficeUrl = Text("T2048_BO_URL", "http://127.0.0.1:18480/");
        public string GameName = Text("T2048_GAME_NAME", "T2048");
        public string PublishCode = Text("T2048_PUBLISH_CODE", "TWN");
        public string Version = Text("T2048_VERSION", "1.0.0");
        public string ResourcesPath = Text("T2048_RESOURCES", null);
        public string PersistentDataPath = Text("T2048_DATA_PATH", null);
        public string DeviceId = Text("T2048_DEVICE_ID", null);
        public int FirstModule = Int("T2048_FIRST_MODULE", (int)TGlobalEnum.MODULE_TYPE.TRONPYLOGO);
        public int MaxFrames = Int("T2048_MAX_FRAMES", int.MaxValue);
        public float MaxSeconds = Int("T2048_MAX_SECONDS", 0);
        public string Input = Text("T2048_INPUT", null);
        public float StepSeconds = Int("T2048_STEP_SECONDS", 30);
        // 1: the testers' debug panel (TSystem's DebugSystem and TDebug) and the game's debug switch (TGameDebug.m_IsDebug).
        public bool Debug = Int("T2048_DEBUG", 0) == 1;
        // The engine's Random starts from this seed (unset: from the clock), so a play script meets the same boards.
        public int Seed = Int("T2048_SEED", Environment.TickCount);
        // The image file the device's rear camera sees (a PNG); none: the device has no camera.
        public string CameraImage = Text("T2048_CAMERA_IMAGE", null);

        private static string Text(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        private static int Int(string name, int fallback)
        {
            int value;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out value) ? value : fallback;
        }
    }

    public static class Program
    {
        public const float FRAME_TIME = 1f / 30f;

        public static int Main(string[] args)
        {
            HostSettings settings = new HostSettings();
            bool stopped = false;
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stopped = true;
            };
            Play play = settings.Input == null ? null : Play.Load(settings.Input, settings.StepSeconds);
            if (settings.Input != null && play == null)
            {
                return 2;
            }
            FirstScene.Build(settings);
            bool played = false;
            Func<bool> until = () =>
            {
                Watch.Frame();
                played = played || play != null && play.Frame();
                return played || stopped || settings.MaxSeconds > 0 && Time.realtimeSinceStartup >= settings.MaxSeconds;
            };
            EngineLoop.Run(until, FRAME_TIME, settings.MaxFrames, realTime: true);
            Debug.Log("[T2048Host] stopped after " + Time.frameCount + " frames");
            if (play == null)
            {
                return 0;
            }
            play.Stopped();
            return play.ExitCode;
        }
    }
}
