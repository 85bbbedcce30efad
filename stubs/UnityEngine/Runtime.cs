// Stand-in for the Unity engine's runtime services: Application, Screen, SystemInfo, Debug and their enums; an Android device with nothing drawn.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    [Flags]
    public enum HideFlags
    {
        None = 0
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Every Debug message; tests may listen to catch errors.
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Settable here so tests can pick a platform; in Unity this property is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get; set; }
        public static bool isPlaying { get; set; } = true;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string lastOpenedURL { get; private set; }

        private static string s_PersistentDataPath;

        // Settable; else the UNITY_PERSISTENT_DATA_PATH environment variable; else a folder under the
        // system temp folder. The folder is made when read.
        public static string persistentDataPath
        {
            get
            {
                string path = s_PersistentDataPath;
                if (string.IsNullOrEmpty(path))
                {
                    path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                }
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
                }
                Directory.CreateDirectory(path);
                return path;
            }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>
        /// This stub only logs and sets a flag; in a Unity player the application exits.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit()");
            EngineLoop.QuitRequested = true;
        }

        /// <summary>
        /// This stub only records and logs the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("Application.OpenURL(" + url + ")");
        }

        // Nothing is drawn here, so no picture is written.
        public static void CaptureScreenshot(string filename, int superSize = 0)
        {
            Debug.Log("Application.CaptureScreenshot(" + filename + "): nothing is drawn, no file written");
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Both sizes are settable fixed numbers here; in Unity they are read-only and follow the
        /// real window.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum NPOTSupport
    {
        None = 0
    }

    public static class SystemInfo
    {
        private static string s_DeviceId;

        // Settable; else UNITY_DEVICE_UNIQUE_IDENTIFIER; else an id made once and kept in
        // persistentDataPath/device_id.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (!string.IsNullOrEmpty(s_DeviceId))
                {
                    return s_DeviceId;
                }
                string env = Environment.GetEnvironmentVariable("UNITY_DEVICE_UNIQUE_IDENTIFIER");
                if (!string.IsNullOrEmpty(env))
                {
                    return env;
                }
                string file = Path.Combine(Application.persistentDataPath, "device_id");
                if (File.Exists(file))
                {
                    string saved = File.ReadAllText(file).Trim();
                    if (saved.Length > 0)
                    {
                        return saved;
                    }
                }
                string id = Guid.NewGuid().ToString("N");
                File.WriteAllText(file, id);
                return id;
            }
            set { s_DeviceId = value; }
        }
        public static int graphicsDeviceID { get { return 0; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static UnityEngine.Rendering.GraphicsDeviceType graphicsDeviceType { get { return UnityEngine.Rendering.GraphicsDeviceType.Null; } }
        public static string graphicsDeviceVendor { get { return "None"; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0 [stand-in]"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static bool graphicsMultiThreaded { get { return false; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.None; } }
        public static bool supportsImageEffects { get { return false; } }
    }

    public static class Debug
    {
        // False silences the console output; logMessageReceived still gets every message.
        public static bool logEnabled { get; set; } = true;

        private static readonly object s_Lock = new object();

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (logEnabled)
            {
                lock (s_Lock)
                {
                    switch (type)
                    {
                        case LogType.Log:
                            Console.WriteLine(text);
                            break;
                        case LogType.Warning:
                            Console.WriteLine("Warning: " + text);
                            break;
                        default:
                            Console.WriteLine(type + ": " + text);
                            break;
                    }
                }
            }
            // The stack trace is always empty here, whereas Unity's logMessageReceived handlers
            // can receive a call stack.
            Application.RaiseLog(text, string.Empty, type);
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        /// <summary>
        /// The context object is ignored here; in the Unity Editor it highlights that object.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception);
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        Null = 4
    }
}
