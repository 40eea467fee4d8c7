// Stand-in for UnityEngine.Debug (Unity engine): log messages, one line each on standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            string s = message == null ? "Null" : message.ToString();
            // Line breaks become spaces so each message is one line; Unity keeps multi-line
            // messages as they are.
            Console.Out.WriteLine(prefix + s.Replace("\r\n", " ").Replace('\n', ' '));
        }

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            string at = exception.StackTrace == null ? "" : " " + exception.StackTrace.Split('\n')[0].Trim();
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message + at);
        }
    }
}
