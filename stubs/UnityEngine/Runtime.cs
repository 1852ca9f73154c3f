// Stand-in for the Unity engine: Time, Debug, Application, PlayerPrefs, Screen, Input, LayerMask, clipboard, Android bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public const float Step = 1f / 30f;
        static float _timeScale = 1;
        public static float timeScale { get => _timeScale; set => _timeScale = value; }
        /// <summary>
        /// deltaTime here is a fixed 1/30 second times timeScale, unlike Unity, where it is the
        /// measured length of the last frame; time moves only when Advance is called.
        /// </summary>
        public static float deltaTime => Step * _timeScale;
        public static float fixedDeltaTime { get; set; } = Step;
        public static float time { get; private set; }
        internal static void Advance() { time += deltaTime; }
        internal static void ResetTime() { time = 0; _timeScale = 1; fixedDeltaTime = Step; }
    }

    public enum LogType { Error, Log, Exception }

    public static class Debug
    {
        // log lines go to standard error (standard output is the host's screen)
        static void Write(LogType type, object message) => Console.Error.WriteLine(type == LogType.Log ? Convert.ToString(message, CultureInfo.InvariantCulture) : type + ": " + message);
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string s && s.Length > 0 ? s : "./save");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>
        /// A fixed version string here, unlike Unity, which reports the version set in the
        /// project's player settings.
        /// </summary>
        public static string version => "1.0";
        public static SystemLanguage systemLanguage
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("GAME_SYSTEM_LANGUAGE");
                if (!string.IsNullOrEmpty(env) && Enum.TryParse(env, true, out SystemLanguage l)) return l;
                return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
            }
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        static bool _loaded;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        // file: one entry a line, "key<TAB>type<TAB>value", tabs/newlines/backslashes escaped
        internal static void Reload()
        {
            _values.Clear(); _loaded = true;
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                string k = Unescape(p[0]), v = Unescape(p[2]);
                _values[k] = p[1] == "int" ? int.Parse(v, CultureInfo.InvariantCulture)
                    : p[1] == "float" ? float.Parse(v, CultureInfo.InvariantCulture) : v;
            }
        }
        static void Load() { if (!_loaded) Reload(); }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        public static void Save()
        {
            Load();
            var sb = new StringBuilder();
            foreach (var kv in _values)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t')
                  .Append(Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
            }
            string tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, sb.ToString(), Encoding.UTF8);
            File.Move(tmp, FilePath, true);
        }
        static void Set(string key, object value)
        {
            Load();
            if (_values.TryGetValue(key, out var old) && old.Equals(value)) return;
            _values[key] = value;
            // Each changed value is written to the file at once here, while Unity keeps changes in
            // memory until Save is called or the application quits.
            Save();
        }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { Load(); return _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) { Load(); return _values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) { Load(); return _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes and dpi here, unlike Unity, which reports the actual display.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 160;
    }

    /// <summary>No device input: the host drives the game through the UI (Engine.Click etc.) and tilts the phone.</summary>
    public static class Input
    {
        // the phone lying flat, until the host tilts it sideways: x from -1 (left) to 1 (right)
        public static Vector3 acceleration { get; set; } = new Vector3(0, 0, -1);
    }

    public struct LayerMask
    {
        static readonly List<string> _names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        // layers are made up on first ask (the project's layer names live in its settings, not here)
        public static int NameToLayer(string layerName)
        {
            int i = _names.IndexOf(layerName);
            // An unknown name gets a new layer here, while Unity's NameToLayer returns -1 for a
            // name not defined in the project.
            if (i < 0) { if (_names.Count >= 32) return -1; _names.Add(layerName); i = _names.Count - 1; }
            return i;
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class TextEditor
    {
        public string text { get; set; } = "";
        /// <summary>
        /// SelectAll does nothing and Copy copies all of text here; Unity's TextEditor copies only
        /// the selected part.
        /// </summary>
        public void SelectAll() { }
        public void Copy() => GUIUtility.systemCopyBuffer = text;
    }

    /// <summary>The Android bridge: records each native call and logs it as "native: Class.Method(args)".</summary>
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        readonly string _className;
        public AndroidJavaObject(string className, params object[] args) { _className = className; }
        public void CallStatic(string methodName, params object[] args)
        {
            string line = _className + "." + methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a is string s ? "\"" + s + "\"" : Convert.ToString(a, CultureInfo.InvariantCulture))) + ")";
            Calls.Add(line);
            Debug.Log("native: " + line);
        }
        public void Dispose() { }
    }
}
