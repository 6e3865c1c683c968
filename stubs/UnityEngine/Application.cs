// Stand-in for UnityEngine.Application (Unity engine): a desktop player whose data folder is FENVERO_DATA
// (default: fenvero/3D Designer in the user's application data folder).
using System;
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

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static string version
        {
            get { return "2.0"; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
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
