// Stand-in for UnityEngine's Debug, Application and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine("[Log] " + message);
        public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.Out.WriteLine("[Error] " + message);
        /// <summary>
        /// Only the type name, the message and the first stack-trace line are written, as one error
        /// line on standard output, rather than the full exception Unity logs.
        /// </summary>
        public static void LogException(Exception e) => LogError($"{e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n')[0].Trim()}");
    }

    public enum NetworkReachability
    {
        NotReachable, ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static string persistentDataPath => Environment.GetEnvironmentVariable("RAGEROAD_DATA") ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static string streamingAssetsPath => AppContext.BaseDirectory + "/StreamingAssets";
        /// <summary>
        /// These are fixed values: a player build at version 1.0, whatever the project settings.
        /// </summary>
        public static bool isEditor => false;
        public static string version => "1.0";
        // RAGEROAD_NETWORK=none starts a run with no network.
        public static NetworkReachability internetReachability = Environment.GetEnvironmentVariable("RAGEROAD_NETWORK") == "none"
            ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit()
        {
            PlayerPrefs.Save();
            Debug.Log("Application.Quit");
            EngineLoop.quitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store _store;
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
        static Store S => _store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        internal static void Drop() => _store = null;

        public static int GetInt(string key, int defaultValue = 0) => S.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => S.Floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.Strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) { DeleteKey(key); S.Ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); S.Floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); S.Strings[key] = value; }

        public static void DeleteKey(string key)
        {
            S.Ints.Remove(key);
            S.Floats.Remove(key);
            S.Strings.Remove(key);
        }

        public static void DeleteAll() => _store = new Store();

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(S));
        }
    }
}
