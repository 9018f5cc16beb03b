// Stand-in for Unity's Time, Application, Debug, PlayerPrefs, QualitySettings and script attributes (UnityEngine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, LinuxPlayer = 13 }

    // Fixed step: every frame is 0.02 s of game time; nothing waits on the wall clock.
    public static class Time
    {
        public const float Step = 0.02f;
        public static float timeScale = 1f;
        // Summed in double, so that however long a run has gone, its clock keeps to its steps and a wait takes the same frames.
        static double clock, realClock;
        public static float time { get { return (float)clock; } }
        public static float deltaTime { get { return Step * timeScale; } }
        public static float fixedDeltaTime { get { return Step; } }
        public static float realtimeSinceStartup { get { return (float)realClock; } }
        public static int frameCount { get { return Host.FrameCount; } }
        internal static void Advance() { clock += deltaTime; realClock += Step; }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static LogCallback logCallback;
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }
        public static int levelCount { get { return Host.Levels.Length; } }
        // On the Kongregate page stand-in (a user signed in there, HostPage) the game is the web player; else the standalone one.
        public static bool isWebPlayer { get { return HostPage.User() != null; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Fixed value: this stub always reports LinuxPlayer, while Unity reports the platform it
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static string absoluteURL { get { return ""; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }

        public static void LoadLevel(string name) { Host.LoadLevel(name); }
        public static void LoadLevel(int index) { Host.LoadLevel(Host.Levels[index]); }
        public static bool CanStreamedLevelBeLoaded(string levelName) { return Host.Levels.Contains(levelName); }
        public static bool CanStreamedLevelBeLoaded(int levelIndex) { return levelIndex >= 0 && levelIndex < Host.Levels.Length; }
        public static float GetStreamProgressForLevel(string levelName) { return 1f; }
        public static float GetStreamProgressForLevel(int levelIndex) { return 1f; }
        public static void ExternalCall(string functionName, params object[] args) { Host.ExternalCall(functionName, args); }
        public static void ExternalEval(string script) { Host.ExternalEval(script); }
        /// <summary>
        /// Only logs the request; Unity opens the address in a browser.
        /// </summary>
        public static void OpenURL(string url) { Host.Log(LogType.Log, "OpenURL " + url); }
        public static void Quit() { Host.QuitRequested = true; Host.Log(LogType.Log, "Application.Quit"); }
        /// <summary>
        /// Only logs the file name and writes no image, while Unity saves a PNG screenshot.
        /// </summary>
        public static void CaptureScreenshot(string filename) { Host.Log(LogType.Log, "CaptureScreenshot " + filename); }
        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
        internal static void RaiseLog(string text, LogType type)
        {
            LogCallback cb = logCallback;
            if (cb != null) { logCallback = null; try { cb(text, "", type); } finally { logCallback = cb; } }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log(LogType.Log, message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Host.Log(LogType.Warning, message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Host.Log(LogType.Error, message == null ? "Null" : message.ToString()); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Host.LogException(exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    // Values persist in a file: env UNITY_PREFS, else unity-prefs.txt in the temp folder.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PREFS");
                return string.IsNullOrEmpty(p) ? Path.Combine(Path.GetTempPath(), "unity-prefs.txt") : p;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values != null && loadedFrom == path) return values;
                values = new Dictionary<string, object>();
                loadedFrom = path;
                if (!File.Exists(path)) return values;
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] p = line.Split('\t');
                    if (p.Length < 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                    else if (p[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                    else values[key] = v;
                }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                lines.Add(kind + "\t" + Escape(kv.Key) + "\t" + Escape(System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            }
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>
        /// Every set, and every delete below, rewrites the whole file at once, while Unity keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class QualitySettings
    {
        static int level = 5;
        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = Math.Max(0, Math.Min(names.Length - 1, index)); }
        /// <summary>
        /// The flag is ignored here; in Unity it decides whether costly changes such as
        /// anti-aliasing are applied along with the level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
        public static void IncreaseLevel() { SetQualityLevel(level + 1); }
        public static void IncreaseLevel(bool applyExpensiveChanges) { IncreaseLevel(); }
        public static void DecreaseLevel() { SetQualityLevel(level - 1); }
        public static void DecreaseLevel(bool applyExpensiveChanges) { DecreaseLevel(); }
    }

    [AttributeUsage(AttributeTargets.Method)] public sealed class RPC : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}

namespace UnityEngine.Hosting
{
    public static partial class Host
    {
        /// <summary>Answers Application.ExternalCall (the browser page's part); logs it by default.</summary>
        public static Action<string, object[]> ExternalCallHandler;
        /// <summary>Answers Application.ExternalEval (the browser page's part); logs it by default.</summary>
        public static Action<string> ExternalEvalHandler;

        internal static void ExternalCall(string name, object[] args)
        {
            Log(LogType.Log, "ExternalCall " + name + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
            ExternalCallHandler?.Invoke(name, args);
        }

        internal static void ExternalEval(string script)
        {
            Log(LogType.Log, "ExternalEval " + script.Replace("\n", " "));
            ExternalEvalHandler?.Invoke(script);
        }
    }
}
