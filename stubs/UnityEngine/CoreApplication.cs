// Stand-in for UnityEngine.Time (the simulated clock of the engine stand-in), Application (plain platform values,
// a build not installed from a store; Quit asks the host to stop) and Debug (log to standard output).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return EngineCore.s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return EngineCore.s_InFixedUpdate ? EngineCore.s_FixedDeltaTime : EngineCore.s_UnscaledDeltaTime; } }
        public static float time { get { return EngineCore.s_InFixedUpdate ? (float)EngineCore.s_FixedTime : (float)EngineCore.s_Time; } }
        public static float realtimeSinceStartup { get { return (float)EngineCore.s_UnscaledTime; } }

        public static float timeScale
        {
            get { return EngineCore.s_TimeScale; }
            set { EngineCore.s_TimeScale = value < 0f ? 0f : (value > 100f ? 100f : value); }
        }

        public static float fixedDeltaTime
        {
            get { return EngineCore.s_FixedDeltaTime; }
            set { EngineCore.s_FixedDeltaTime = value < 0.0001f ? 0.0001f : value; }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum ApplicationInstallMode { Unknown = 0, Store = 1, DeveloperBuild = 2, Adhoc = 3, Enterprise = 4, Editor = 5 }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0"; } }
        public static string productName { get { return "Game"; } }
        internal static string companyName { get { return "Company"; } }
        public static bool isPlaying { get { return true; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        // Not installed from a store: the game's store-install checks stay in force.
        public static ApplicationInstallMode installMode { get { return ApplicationInstallMode.DeveloperBuild; } }
        public static string installerName { get { return ""; } }

        // UNITY_DATA_PATH chooses the folder (tests point it at a temp folder).
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", companyName, productName);
                return p;
            }
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit() { EngineCore.RequestQuit(); }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    internal sealed class Logger : ILogger
    {
        public bool logEnabled { get; set; }
        public Logger() { logEnabled = true; }
    }

    public static class Debug
    {
        static readonly Logger s_Logger = new Logger();
        static readonly object s_Lock = new object();

        public static ILogger unityLogger { get { return s_Logger; } }

        public static void Log(object message)
        {
            if (s_Logger.logEnabled) WriteLine(Format(message), false);
        }

        public static void LogWarning(object message)
        {
            if (s_Logger.logEnabled) WriteLine("WARNING: " + Format(message), false);
        }

        public static void LogError(object message)
        {
            if (s_Logger.logEnabled) WriteLine("ERROR: " + Format(message), false);
        }

        static string Format(object message)
        {
            if (message == null) return "Null";
            if (message is Object o && o == null) return "null";
            return message.ToString();
        }

        internal static void WriteLine(string line, bool always)
        {
            if (!always && !s_Logger.logEnabled) return;
            lock (s_Lock) Console.Out.WriteLine(line);
        }
    }
}
