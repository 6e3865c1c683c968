// Stand-in for UnityEngine.PlayerPrefs (Unity engine): kept in playerprefs.json in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        static Dictionary<string, int> Ints
        {
            get
            {
                if (ints == null)
                {
                    ints = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
                }
                return ints;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Ints));
        }

        internal static void Clear()
        {
            ints = null;
        }
    }
}
