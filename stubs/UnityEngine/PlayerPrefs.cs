// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file (PlayerPrefs.json) under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        /// <summary>
        /// Every call takes this lock, so any thread may use PlayerPrefs here, while Unity allows
        /// PlayerPrefs calls only from the main thread.
        /// </summary>
        private static readonly object s_Lock = new object();
        private static Store s_Store;
        private static string s_LoadedFrom;
        private static bool s_Dirty;

        public static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        // Loaded on first use, and again when persistentDataPath points somewhere else.
        private static Store Data
        {
            get
            {
                string file = FilePath;
                if (s_Store == null || s_LoadedFrom != file)
                {
                    s_Store = Read(file);
                    s_LoadedFrom = file;
                    s_Dirty = false;
                }
                return s_Store;
            }
        }

        private static Store Read(string file)
        {
            if (File.Exists(file))
            {
                try
                {
                    Store store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file));
                    if (store != null)
                    {
                        store.Ints = store.Ints ?? new Dictionary<string, int>();
                        store.Floats = store.Floats ?? new Dictionary<string, float>();
                        store.Strings = store.Strings ?? new Dictionary<string, string>();
                        return store;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + e.Message);
                }
            }
            return new Store();
        }

        private static void Remove(Store s, string key)
        {
            s.Ints.Remove(key);
            s.Floats.Remove(key);
            s.Strings.Remove(key);
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                Remove(Data, key);
                s_Dirty = true;
            }
        }

        public static void SetInt(string key, int value)
        {
            lock (s_Lock)
            {
                Store s = Data;
                Remove(s, key);
                s.Ints[key] = value;
                s_Dirty = true;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (s_Lock)
            {
                int v;
                return Data.Ints.TryGetValue(key, out v) ? v : defaultValue;
            }
        }

        public static void SetFloat(string key, float value)
        {
            lock (s_Lock)
            {
                Store s = Data;
                Remove(s, key);
                s.Floats[key] = value;
                s_Dirty = true;
            }
        }

        public static float GetFloat(string key, float defaultValue)
        {
            lock (s_Lock)
            {
                float v;
                return Data.Floats.TryGetValue(key, out v) ? v : defaultValue;
            }
        }

        public static void SetString(string key, string value)
        {
            lock (s_Lock)
            {
                Store s = Data;
                Remove(s, key);
                s.Strings[key] = value ?? string.Empty;
                s_Dirty = true;
            }
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            lock (s_Lock)
            {
                string v;
                return Data.Strings.TryGetValue(key, out v) ? v : defaultValue;
            }
        }

        // Writes the file. The frame loop also writes at the end of a frame when something changed.
        public static void Save()
        {
            lock (s_Lock)
            {
                string file = FilePath;
                Store s = Data;
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                string tmp = file + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
                File.Move(tmp, file, true);
                s_Dirty = false;
            }
        }

        internal static void SaveIfDirty()
        {
            if (s_Dirty)
            {
                Save();
            }
        }
    }
}
