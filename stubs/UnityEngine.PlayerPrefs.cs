// Stand-in for Unity's PlayerPrefs: kept in prefs.json of the data folder (env PLAYER_DATA, else
// ~/.player-data), written at each change.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values;

        // The data folder, made where it is missing.
        internal static string Folder()
        {
            string dir = Environment.GetEnvironmentVariable("PLAYER_DATA");
            if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".player-data");
            Directory.CreateDirectory(dir);
            return dir;
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    string file = Path.Combine(Folder(), "prefs.json");
                    values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : null;
                    values = values ?? new Dictionary<string, object>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Unity writes changed prefs to disk only on Save or when the application quits, while
            // this stub writes prefs.json at each SetInt or SetString.
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(Path.Combine(Folder(), "prefs.json"), JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        // A value of another kind reads as the default, as in Unity.
        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is long ? (int)(long)v : v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }
}
