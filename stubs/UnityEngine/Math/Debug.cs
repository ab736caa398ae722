// Stand-in for UnityEngine.Debug (Unity engine), written from the game's calls: Log to stdout, warnings and errors to stderr, one line each.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Line(message));
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine(Line(message));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(Line(message));
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        private static string Line(object message)
        {
            return message == null ? "Null" : message.ToString().Replace("\r\n", " ").Replace('\n', ' ');
        }
    }
}
