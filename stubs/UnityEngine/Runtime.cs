// Stands in for UnityEngine's runtime services: Time, Random, Debug, Application, PlayerPrefs, and the
// engine's frame loop (EngineDriver, not a Unity name: the host and the tests drive frames with it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
    public static class EngineDriver
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, float time)> delayed = new List<(Object, float)>();
        internal static readonly List<Action> nextUpdate = new List<Action>();
        internal static bool quitCalled;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static bool QuitRequested { get; private set; }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
            Time.time += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            behaviours.RemoveAll(b => b.destroyed);
            var list = behaviours.ToArray();
            foreach (var b in list)
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var b in list)
                if (b.started && Runs(b)) Send(b, "Update");
            var actions = nextUpdate.ToArray();
            nextUpdate.Clear();
            foreach (var a in actions) a();
            var due = delayed.FindAll(d => d.time <= Time.time);
            delayed.RemoveAll(d => d.time <= Time.time);
            foreach (var d in due) Object.DestroyNow(d.obj);
            if (quitCalled && !QuitRequested)
            {
                QuitRequested = true;
                foreach (var b in behaviours.ToArray())
                    if (b.awoken && !b.destroyed) Send(b, "OnApplicationQuit");
            }
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (var b in behaviours.ToArray())
                if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnApplicationPause", paused);
        }

        public static void Reset()
        {
            foreach (var r in roots.ToArray()) Object.DestroyNow(r);
            roots.Clear();
            behaviours.Clear();
            delayed.Clear();
            nextUpdate.Clear();
            messages.Clear();
            Resources.cache.Clear();
            PlayerPrefs.loadedFrom = null;
            Random.rng = new System.Random(1);
            GoogleMobileAds.Api.RewardedAd.failNext = false;
            AppStore.SetPaidForTest(false);
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.realtimeSinceStartup = 0;
            quitCalled = false;
            QuitRequested = false;
        }

        static bool Runs(MonoBehaviour b) => b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static void AwakeTree(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour mb && go.activeInHierarchy) Awake(mb);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) AwakeTree(child.gameObject);
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        // Unity's messages: found by name also when private, once per type.
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.GetTypeArray(args), null);
                messages[key] = m;
            }
            // An exception thrown by a message is rethrown with its own stack trace and stops the
            // loop that sent it, unlike Unity, which logs it and still sends the message to the
            // other behaviours.
            try { m?.Invoke(b, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1 here and again by EngineDriver.Reset, so every run draws the same numbers,
        /// unlike Unity, which seeds its generator from a varying value at startup.
        /// </summary>
        internal static System.Random rng = new System.Random(1);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (rng.Next(0x1000001) / (float)0x1000000);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        /// <summary>
        /// Writes errors to standard output exactly like Log, unlike Unity, which marks them as
        /// errors in its log.
        /// </summary>
        public static void LogError(object message) => Console.Out.WriteLine(message);
    }

    public enum SystemLanguage
    {
        Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Portuguese = 28,
        Russian = 30, Spanish = 34, Swedish = 35, Turkish = 37, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        static readonly Dictionary<string, SystemLanguage> languages = new Dictionary<string, SystemLanguage>
        {
            ["zh"] = SystemLanguage.ChineseSimplified, ["en"] = SystemLanguage.English, ["ja"] = SystemLanguage.Japanese,
            ["ko"] = SystemLanguage.Korean, ["es"] = SystemLanguage.Spanish, ["fr"] = SystemLanguage.French,
            ["de"] = SystemLanguage.German, ["ru"] = SystemLanguage.Russian, ["pt"] = SystemLanguage.Portuguese,
            ["nl"] = SystemLanguage.Dutch, ["tr"] = SystemLanguage.Turkish, ["sv"] = SystemLanguage.Swedish,
        };

        public static string identifier => Assembly.GetEntryAssembly()?.GetName().Name ?? "";

        /// <summary>
        /// Only sets a flag: the next RunFrame sends OnApplicationQuit and sets QuitRequested, and
        /// nothing exits, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() => EngineDriver.quitCalled = true;

        /// <summary>
        /// Prints the address to standard output instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL " + url);

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // From the machine's UI culture, as Unity reads the system's language.
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                if (culture.Name.StartsWith("zh-Hant") || culture.Name is "zh-TW" or "zh-HK" or "zh-MO") return SystemLanguage.ChineseTraditional;
                return languages.TryGetValue(culture.TwoLetterISOLanguageName, out var l) ? l : SystemLanguage.Unknown;
            }
        }
    }

    public static class PlayerPrefs
    {
        internal static string loadedFrom;
        static Dictionary<string, string> values;

        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != File)
                {
                    values = KeyValueFile.Read(File);
                    loadedFrom = File;
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
            // Every SetInt writes the whole file at once, where Unity keeps changes in memory
            // until Save or quit.
            Save();
        }
        public static void Save() => KeyValueFile.Write(File, Values);
    }

    // Lines `key=value`; a backslash escapes a backslash (\\) or a line break (\n, \r) in the value.
    internal static class KeyValueFile
    {
        internal static Dictionary<string, string> Read(string path)
        {
            var d = new Dictionary<string, string>();
            if (!System.IO.File.Exists(path)) return d;
            foreach (var line in System.IO.File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                var sb = new StringBuilder();
                for (int i = eq + 1; i < line.Length; i++)
                {
                    char c = line[i];
                    if (c == '\\' && i + 1 < line.Length)
                    {
                        c = line[++i];
                        c = c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                    }
                    sb.Append(c);
                }
                d[line.Substring(0, eq)] = sb.ToString();
            }
            return d;
        }

        internal static void Write(string path, Dictionary<string, string> d)
        {
            var sb = new StringBuilder();
            foreach (var kv in d)
                sb.Append(kv.Key).Append('=').Append(kv.Value.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r")).Append('\n');
            System.IO.File.WriteAllText(path, sb.ToString());
        }
    }
}
