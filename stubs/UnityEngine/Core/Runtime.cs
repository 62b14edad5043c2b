// Stand-in for UnityEngine (Unity engine): Debug, Time, Application, PlayerPrefs, SystemInfo, Screen, Random.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, type == LogType.Log ? "" : Environment.StackTrace, type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// Every overload that takes a context object drops it; Unity uses it to highlight that
        /// object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        /// <summary>
        /// Both bodies are empty, while Unity pauses the editor on Break and draws the ray in the
        /// Scene view.
        /// </summary>
        public static void Break() { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Time
    {
        internal static double s_Time, s_Unscaled;
        static float s_Scale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)s_Time; } }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        // The player's real time is the frames' unscaled time, so that runs are reproducible.
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; }
        public static float timeScale { get { return s_Scale; } set { if (value < 0) throw new ArgumentException("Time.timeScale can't be negative"); s_Scale = value; } }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * s_Scale;
            s_Unscaled += dt;
            s_Time += deltaTime;
        }
        internal static void Reset() { s_Time = s_Unscaled = 0; s_Scale = 1; deltaTime = unscaledDeltaTime = 0; frameCount = 0; fixedDeltaTime = 0.02f; }
        static Time() { Reset(); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage { English = 10 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void ClearLogHandlers() { logMessageReceived = null; }
        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            LogCallback h = logMessageReceived;
            if (h == null) return;
            try { h(condition, stackTrace, type); } catch (Exception e) { Console.WriteLine("Exception: " + e); }
        }
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                // The folder comes from the PERSISTENT_DATA_PATH variable or a "persistent" folder
                // under the current directory, and is created on every read; Unity gives a fixed
                // folder for each platform.
                p = Path.GetFullPath(string.IsNullOrEmpty(p) ? "persistent" : p);
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// These are fixed answers whatever the host is, unlike Unity, which reports the running
        /// player.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate { get; set; }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        /// <summary>
        /// No file is written, unlike Unity, which saves a PNG screenshot.
        /// </summary>
        public static void CaptureScreenshot(string filename) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Prefs;
        static string s_File;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
        // Read again whenever the persistent folder changes (another device in the same process).
        static Dictionary<string, string> Prefs
        {
            get
            {
                string file = FilePath;
                if (s_Prefs != null && s_File == file) return s_Prefs;
                s_File = file;
                s_Prefs = new Dictionary<string, string>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) s_Prefs[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return s_Prefs;
            }
        }
        static string Get(string key) { string v; return Prefs.TryGetValue(key, out v) ? v : null; }
        /// <summary>
        /// Each change is written to disk at once, whereas Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { Prefs[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) { int r; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { float r; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out r) ? r : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save() { var all = Prefs; File.WriteAllLines(s_File, all.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value))); }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in device"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Random
    {
        static readonly System.Random s_Rng = new System.Random();
        public static float value { get { return (float)s_Rng.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned; Unity's float Range includes
        /// max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_Rng.NextDouble() * (max - min); }
    }
}
