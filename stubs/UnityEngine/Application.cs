// Stand-in for UnityEngine.Application (Unity engine): a desktop player whose data folder is FENVERO_DATA
// (default: fenvero/3D Designer in the user's application data folder).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Dutch = 6,
        English = 10,
        French = 14,
        German = 15,
        Unknown = 43
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static string version
        {
            get { return "2.0"; }
        }

        // The platform the player runs on; a test may play another.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        // The machine's language, from its culture.
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "nl":
                        return SystemLanguage.Dutch;
                    case "en":
                        return SystemLanguage.English;
                    case "fr":
                        return SystemLanguage.French;
                    case "de":
                        return SystemLanguage.German;
                    default:
                        return SystemLanguage.Unknown;
                }
            }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("FENVERO_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "fenvero", "3D Designer");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
