// Stand-in for UnityEngine.PlayerPrefs (Unity engine): kept in prefs/playerprefs.json under the data folder, out of
// reach of the app's file lists, as Unity keeps them apart from the app's files.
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
            get { return Path.Combine(Application.persistentDataPath, "prefs", "playerprefs.json"); }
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
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Ints));
        }

        internal static void Clear()
        {
            ints = null;
        }
    }
}
