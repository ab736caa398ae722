// Stand-in for UnityEngine.PlayerPrefs (Unity engine), written from the game's calls: kept in prefs.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string folder;

        static Dictionary<string, object> Values()
        {
            var dir = Application.persistentDataPath;
            if (values == null || dir != folder)
            {
                folder = dir;
                var file = Path.Combine(dir, "prefs.json");
                values = File.Exists(file)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file))
                    : new Dictionary<string, object>();
            }
            return values;
        }

        static void Set(string key, object value)
        {
            var v = Values();
            if (key == null) v.Clear();
            else v[key] = value;
            Directory.CreateDirectory(folder);
            // This stub writes to disk on every change. Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            File.WriteAllText(Path.Combine(folder, "prefs.json"), JsonConvert.SerializeObject(v, Formatting.Indented));
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values().TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, (long)value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void DeleteAll()
        {
            Set(null, null);
        }
    }
}
