// Stand-in for the Unity engine: PlayerPrefs, small saved values. They are kept in
// PlayerPrefs.json under Application.persistentDataPath, written on every set, so they survive a
// restart; a changed persistentDataPath reads that folder's file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        public static string GetString(string key, string defaultValue)
        {
            return Values().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        private static Dictionary<string, string> Values()
        {
            string path = FilePath;
            if (values == null || loadedFrom != path)
            {
                values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>();
                loadedFrom = path;
            }
            return values;
        }
    }
}
