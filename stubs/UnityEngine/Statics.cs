// Stand-in for UnityEngine's static services: Time, Debug, Application, Screen, SystemInfo, Input, PlayerPrefs, Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return EngineLoop.FrameTime; } }
        public static float time { get { return (float)EngineLoop.now; } }
        /// <summary>
        /// Uses the same simulated clock as time, so it does not advance within a frame, unlike
        /// Unity's wall-clock value.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)EngineLoop.now; } }
        public static int frameCount { get { return EngineLoop.frame; } }
    }

    public static class Debug
    {
        public static readonly List<string> Errors = new List<string>();
        static readonly bool echo = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
        /// <summary>
        /// Output goes to standard error only when GAME_LOG is 1; otherwise messages are dropped,
        /// though errors are still kept in Errors.
        /// </summary>
        static void Write(string kind, object m) { if (echo) Console.Error.WriteLine("[" + kind + "] " + m); }
        public static void Log(object message) { Write("log", message); }
        public static void LogFormat(string format, params object[] args) { Write("log", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("warning", message); }
        public static void LogError(object message) { Errors.Add("" + message); Write("error", message); }
        public static void LogException(Exception e) { Errors.Add(e.ToString()); Write("exception", e); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }

    public static class Application
    {
        /// <summary>
        /// These are writable fields with fixed defaults, where Unity's are read-only and reflect
        /// the device.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
        public static string persistentDataPath
        {
            get { var p = Path.GetFullPath(Path.Combine(EngineLoop.DataFolder, "persistent")); Directory.CreateDirectory(p); return p; }
        }
        /// <summary>
        /// Records the URL instead of opening it.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only records the request in QuitRequested and logs it.
        /// </summary>
        public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
        public static void LoadLevel(string name) { EngineLoop.pendingScene = name; }
        internal static void ResetState()
        {
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            OpenedUrls.Clear();
            QuitRequested = false;
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
        public static int width = 640, height = 1136;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "0123456789abcdef0123456789abcdef";
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public int fingerId { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static readonly Queue<Touch> queued = new Queue<Touch>();
        static readonly List<KeyCode> queuedKeys = new List<KeyCode>(), keys = new List<KeyCode>();
        static Touch? current;
        static Vector3 mouse;

        public static void PushTouch(TouchPhase phase, Vector2 screenPos) { lock (queued) queued.Enqueue(new Touch { phase = phase, position = screenPos }); }
        public static void PushKey(KeyCode key) { lock (queued) queuedKeys.Add(key); }

        internal static void NextFrame()
        {
            lock (queued)
            {
                // Takes at most one queued touch per frame: pushing Began then Ended gives Began
                // in one frame, Ended in the next, then no touch, whereas Unity reports a held
                // finger every frame.
                current = queued.Count > 0 ? queued.Dequeue() : null;
                keys.Clear(); keys.AddRange(queuedKeys); queuedKeys.Clear();
            }
            if (current != null) mouse = current.Value.position;
        }
        internal static void Clear()
        {
            lock (queued) { queued.Clear(); queuedKeys.Clear(); }
            keys.Clear(); current = null; mouse = Vector3.zero;
        }

        public static int touchCount { get { return current != null ? 1 : 0; } }
        public static Touch[] touches { get { return current != null ? new[] { current.Value } : new Touch[0]; } }
        public static Touch GetTouch(int i) { return touches[i]; }
        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButtonDown(int b) { return b == 0 && current?.phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && current?.phase == TouchPhase.Ended; }
        public static bool GetMouseButton(int b) { var p = current?.phase; return b == 0 && (p == TouchPhase.Began || p == TouchPhase.Moved || p == TouchPhase.Stationary); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string FilePath { get { return Path.Combine(EngineLoop.DataFolder, "playerprefs.txt"); } }
        static Dictionary<string, string> Data { get { if (data == null) Reload(); return data; } }

        // One "key<TAB>value" line per key; tabs, newlines and backslashes escaped.
        internal static void Reload()
        {
            data = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int i = line.IndexOf('\t');
                if (i > 0) data[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
            }
        }
        public static void Save()
        {
            Directory.CreateDirectory(EngineLoop.DataFolder);
            File.WriteAllLines(FilePath, Data.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes the file on every set, where Unity writes only on Save or on quit.
        /// </summary>
        public static void SetString(string key, string value) { Data[key] = value; Save(); }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out var v) ? v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Data.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
    }

    public static class Resources
    {
        public static Func<string, Type, Object> Provider;
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            var o = Provider?.Invoke(path, type);
            if (o != null) return o;
            // When the Provider gives nothing, a Sprite request gets a new empty Sprite named
            // after the path instead of Unity's null.
            return type == typeof(Sprite) ? new Sprite { name = path } : null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
