// Stand-in for UnityEngine.Debug (Unity engine): the console is standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            // A null message prints an empty line here, unlike Unity, which logs "Null".
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine("Exception: " + exception);
        }
    }
}
