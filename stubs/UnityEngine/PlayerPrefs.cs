// Stands in for UnityEngine.PlayerPrefs: kept as JSON in a file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs = new Dictionary<string, string>();
        static string loadedFrom;

        static string file
        {
            get { return Path.Combine(StandIn.persistentDataPath, "PlayerPrefs.json"); }
        }

        internal static void Load()
        {
            loadedFrom = file;
            prefs = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
        }

        static Dictionary<string, string> Prefs()
        {
            if (loadedFrom != file)
                Load();
            return prefs;
        }

        static void Save()
        {
            Directory.CreateDirectory(StandIn.persistentDataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }

        public static string GetString(string key)
        {
            return Prefs().TryGetValue(key, out string v) ? v : "";
        }

        public static void SetString(string key, string value)
        {
            Prefs()[key] = value;
            // Written to disk at once, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save or the player quits.
            Save();
        }

        public static void DeleteAll()
        {
            Prefs().Clear();
            Save();
        }
    }
}
