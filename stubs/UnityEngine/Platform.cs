// Part of a plain stand-in for the Unity engine: input, screen, application, device, logging and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Home = 278,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
        /// <summary>
        /// A name that matches no KeyCode gives false here, whereas Unity throws for an unknown key
        /// name.
        /// </summary>
        public static bool GetKeyDown(string name) =>
            Enum.TryParse(name, true, out KeyCode key) && Engine.keys.Contains(key);
        public static int touchCount => Engine.touchCount;
        /// <summary>
        /// Every touch reports the same phase, and its fingerId is its index. No range check is
        /// made, unlike Unity, which throws for an index outside the current touches.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { fingerId = index, phase = Engine.touchPhase };
        public static Vector3 mousePosition => Engine.MousePosition;
    }

    public struct Resolution { public int width, height; }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static float dpi = 420f;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int targetFrameRate = -1;
        public static void Quit() { Engine.QuitRequested = true; Engine.Record("quit", ""); }
        public static void OpenURL(string url) => Engine.Record("url", url);
    }

    public static class QualitySettings { public static int vSyncCount = 1; }

    public static class Handheld { public static void Vibrate() => Engine.Record("vibrate", ""); }

    public class AndroidJavaClass : IDisposable
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args) => Engine.Record("java", className + "." + methodName);
        public void Dispose() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Record("log", message == null ? "Null" : message.ToString());
    }

    // Values are kept with a type letter (i, f, s) in a plain text file: one "key<TAB>value" line each, escaped.
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
        static Dictionary<string, string> data;
        static string loadedFrom;

        static Dictionary<string, string> Data
        {
            get
            {
                if (data != null && loadedFrom == path) return data;
                data = new Dictionary<string, string>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) data[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return data;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each change is written to the file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, char type, string value) { Data[key] = type + value; Save(); }
        static string Get(string key, char type) =>
            Data.TryGetValue(key, out var v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static int GetInt(string key, int defaultValue = 0) =>
            Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save() => File.WriteAllLines(path, Data.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
    }
}
