// Stand-in for UnityEngine's static services: Time, Input/KeyCode, Screen, Debug, PlayerPrefs (in memory or in $GAME_PREFS), AsyncOperation.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 30f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
    }

    // Keys are fed by the host (Engine.PressKey) and hold for one frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static Vector3 mousePosition { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        Keypad0 = 256, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 960 by 640 here, unlike Unity, which reports the actual
        /// window or display size.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    // Everything goes to stderr, so that stdout carries only the host's screens.
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("WARNING: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("ERROR: " + message); }
    }

    // In memory; when $GAME_PREFS names a file, read from it at first use and rewritten on each change (Unity keeps them on disk).
    public static class PlayerPrefs
    {
        static readonly string file = Environment.GetEnvironmentVariable("GAME_PREFS");
        static readonly Dictionary<string, object> prefs = Load();
        static Dictionary<string, object> Load()
        {
            var d = new Dictionary<string, object>();
            if (!string.IsNullOrEmpty(file) && System.IO.File.Exists(file))
                foreach (var line in System.IO.File.ReadAllLines(file))
                {
                    var p = line.Split(new[] { '\t' }, 3);
                    if (p.Length == 3) d[p[1]] = p[0] == "i" ? (object)int.Parse(p[2]) : p[2];
                }
            return d;
        }
        static void Store()
        {
            if (string.IsNullOrEmpty(file)) return;
            var lines = new List<string>();
            foreach (var kv in prefs) lines.Add((kv.Value is int ? "i\t" : "s\t") + kv.Key + "\t" + kv.Value.ToString().Replace('\n', ' '));
            System.IO.File.WriteAllLines(file, lines.ToArray());
        }
        static T Get<T>(string key, T def) { object v; lock (prefs) return prefs.TryGetValue(key, out v) && v is T ? (T)v : def; }
        static void Set(string key, object v) { lock (prefs) { prefs[key] = v; Store(); } }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        /// <summary>
        /// Save does nothing, since every SetInt or SetString already rewrites the file, whereas
        /// Unity writes prefs to disk on Save and on quit.
        /// </summary>
        public static void Save() { }
    }

    public class YieldInstruction { }
    public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } }
}
