// Stand-in for Unity's Application, PlayerPrefs, Screen, Cursor and QualitySettings: data path from UNITY_PERSISTENT_DATA_PATH, prefs in a file there, OpenURL / Quit recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The environment variable that sets persistentDataPath (read each time).</summary>
        public const string PersistentDataPathVariable = "UNITY_PERSISTENT_DATA_PATH";
        static readonly string runFolder = Path.Combine(Path.GetTempPath(), "unity-persistent-" + Environment.ProcessId);

        /// <summary>The folder saves go to: $UNITY_PERSISTENT_DATA_PATH if set, else a folder of this run's own
        /// under the temp folder. It is created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                p = string.IsNullOrEmpty(p) ? runFolder : Path.GetFullPath(p).TrimEnd('/', '\\');
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>Every URL the game asked to open, in order; lastOpenedURL is the latest.</summary>
        public static readonly List<string> openedURLs = new List<string>();
        public static string lastOpenedURL => openedURLs.LastOrDefault();
        /// <summary>Set once the game asks to quit; the host decides what to do with it.</summary>
        public static bool quitRequested { get; private set; }
        public static int quitExitCode { get; private set; }

        public static void OpenURL(string url) => openedURLs.Add(url);
        public static void Quit() => Quit(0);
        public static void Quit(int exitCode) { quitRequested = true; quitExitCode = exitCode; }
        /// <summary>Host side: forgets recorded URLs and quit requests (a fresh run).</summary>
        public static void ResetRecords() { openedURLs.Clear(); quitRequested = false; quitExitCode = 0; }

        public static int targetFrameRate = -1;
    }

    /// <summary>Kept in memory and written by Save() to PlayerPrefs.txt in persistentDataPath; read again
    /// whenever persistentDataPath has changed.</summary>
    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedFrom;

        static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, FileName);
                if (path != loadedFrom) { loadedFrom = path; values = Load(path); }
                return values;
            }
        }
        // One key a line: type (i, f or s), tab, key, tab, value; key and string value with \ escapes.
        static Dictionary<string, object> Load(string path)
        {
            var d = new Dictionary<string, object>();
            if (!File.Exists(path)) return d;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                if (parts[0] == "i" && int.TryParse(parts[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int i)) d[key] = i;
                else if (parts[0] == "f" && float.TryParse(parts[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f)) d[key] = f;
                else if (parts[0] == "s") d[key] = Unescape(parts[2]);
            }
            return d;
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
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

        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save()
        {
            var lines = Values.Select(p =>
                (p.Value is int i ? "i\t" + Escape(p.Key) + "\t" + i.ToString(System.Globalization.CultureInfo.InvariantCulture)
                : p.Value is float f ? "f\t" + Escape(p.Key) + "\t" + f.ToString("R", System.Globalization.CultureInfo.InvariantCulture)
                : "s\t" + Escape(p.Key) + "\t" + Escape((string)p.Value)));
            File.WriteAllLines(loadedFrom, lines);
        }
    }

    public struct Resolution
    {
        public int width, height;
        public RefreshRate refreshRateRatio;
        public override string ToString() => $"{width} x {height} @ {refreshRateRatio.value}Hz";
    }
    public struct RefreshRate
    {
        public uint numerator, denominator;
        public double value => denominator == 0 ? 0 : (double)numerator / denominator;
    }
    public enum FullScreenMode { FullScreenWindow = 1, Windowed = 3 }

    /// <summary>The window and the display: SetResolution and fullScreen change the window at once.</summary>
    public static class Screen
    {
        static readonly RefreshRate hz60 = new RefreshRate { numerator = 60, denominator = 1 };
        /// <summary>The display's resolution (host side may set it).</summary>
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080, refreshRateRatio = hz60 };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static bool fullScreen
        {
            get => fullScreenMode != FullScreenMode.Windowed;
            set => fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }
        public static void SetResolution(int width, int height, bool fullscreen) =>
            SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width; Screen.height = height; fullScreenMode = fullscreenMode;
        }
    }

    public enum CursorLockMode { None = 0, Locked = 1 }
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }
}
