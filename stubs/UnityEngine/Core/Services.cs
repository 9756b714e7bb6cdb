// Stand-in for the Unity engine: Time, Debug, Application, Input, GUIUtility, Resources and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double _time, _unscaledTime;
        internal static float _deltaTime, _unscaledDeltaTime, _timeScale = 1f;
        internal static int _frameCount;
        public static float deltaTime => _deltaTime;
        public static float unscaledDeltaTime => _unscaledDeltaTime;
        public static float time => (float)_time;
        public static float unscaledTime => (float)_unscaledTime;
        public static float timeScale { get => _timeScale; set => _timeScale = value < 0f ? 0f : value; }
        public static int frameCount => _frameCount;
    }

    // Each message is one line on standard output.
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.WriteLine("[warn] " + Text(message));
        public static void LogError(object message) => Console.WriteLine("[error] " + Text(message));
        public static void LogException(Exception e) => Console.WriteLine("[error] " + Text(e.ToString()));
        static string Text(object m) => (m?.ToString() ?? "Null").Replace("\r", "").Replace("\n", " | ");
    }

    public static class Application
    {
        public static bool isPlaying => true;
        /// <summary>
        /// This only prints the address. Unity hands it to the operating system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public static class GUIUtility
    {
        /// <summary>
        /// This is a plain in-process string. Unity reads and writes the system clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class Input
    {
        internal static bool _mousePending, _mouseDown;
        /// <summary>
        /// Only the left button (0) can ever report true here. Unity reports every mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;
    }

    // Load<T> gives a blank placeholder named after the path's last part, cached per path and type.
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();

        /// <summary>
        /// This never returns null, because an unknown path still yields a placeholder. Unity
        /// returns null when no asset exists at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (_cache.TryGetValue((path, type), out Object o) && o != null) return (T)o;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject)) o = EngineHost.BuildPrefab(last, null);
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
            else if (typeof(Component).IsAssignableFrom(type)) o = EngineHost.BuildPrefab(last, null).AddComponent(type);
            else
            {
                try { o = (Object)Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
            }
            o.name = last;
            _cache[(path, type)] = o;
            return (T)o;
        }
    }

    // Kept in a JSON file outside the repository, written through on every change.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store _store;
        static string _path;

        public static string FilePath
        {
            get
            {
                if (_path == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_STANDIN_PREFS");
                    string dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    if (string.IsNullOrEmpty(dir)) dir = Path.GetTempPath();
                    _path = !string.IsNullOrEmpty(env) ? env : Path.Combine(dir, "unity-stand-in", "playerprefs.json");
                }
                return _path;
            }
            set { _path = value; _store = null; }
        }

        static Store S
        {
            get
            {
                if (_store != null) return _store;
                try { _store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : null; }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + FilePath + ": " + e.Message); }
                return _store ??= new Store();
            }
        }

        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(S));
        }

        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => S.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); S.strings[key] = value ?? ""; Save(); }
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { _store = new Store(); Save(); }
        static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
    }
}
