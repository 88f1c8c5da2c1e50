// Engine stand-in (not Unity): PlayerPrefs kept in <persistentDataPath>/playerprefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefsException : System.Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        private static Store Data
        {
            get
            {
                if (s_Store != null) return s_Store;
                try { s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : null; }
                catch (JsonException) { s_Store = null; }
                return s_Store ?? (s_Store = new Store());
            }
        }

        /// <summary>Forgets the cached values (tests that switch run folders).</summary>
        internal static void Reload() { s_Store = null; }

        private static void Drop(string key) { Data.Int.Remove(key); Data.Float.Remove(key); Data.String.Remove(key); }

        public static void SetInt(string key, int value) { Drop(key); Data.Int[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Drop(key); Data.Float[key] = value; Save(); }
        public static void SetString(string key, string value) { Drop(key); Data.String[key] = value ?? ""; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Data.Int.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Data.Float.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Data.String.TryGetValue(key, out string v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Data.Int.ContainsKey(key) || Data.Float.ContainsKey(key) || Data.String.ContainsKey(key); }
        public static void DeleteKey(string key) { Drop(key); Save(); }
        public static void DeleteAll() { s_Store = new Store(); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
    }
}
