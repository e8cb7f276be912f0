// Stand-in for Unity's UnityEngine.Debug: log lines printed to the console (warnings and errors marked).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Writes to standard output only, without the stack trace that Unity's log records.
        /// </summary>
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }
}
