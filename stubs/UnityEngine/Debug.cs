// Stand-in for UnityEngine.Debug: the log goes to standard error, where the host's player
// doesn't read it.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Host and tests: every error and exception logged since the last clear.</summary>
        public static readonly System.Collections.Generic.List<string> Errors = new System.Collections.Generic.List<string>();

        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Errors.Add(Convert.ToString(message));
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Errors.Add(exception.ToString());
            Console.Error.WriteLine(exception);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
