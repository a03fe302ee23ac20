// Stands in for UnityEngine.Debug: logs to the console, lines drawn are counted for the frame.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        static void Write(string kind, object message)
        {
            Console.Error.WriteLine(kind + (message == null ? "null" : message.ToString()));
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
            StandIn.drawnLines++;
        }
    }
}
