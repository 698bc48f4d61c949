// Stand-in for UnityEngine's Debug and Logger (engine not available here): messages go to standard
// error so that the screen printed on standard output stays clean; setting
// Debug.unityLogger.logEnabled to false silences them all.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly Logger logger = new Logger();

        public static Logger unityLogger { get { return logger; } }

        public static void Log(object message)
        {
            logger.Write(null, message);
        }

        public static void LogWarning(object message)
        {
            logger.Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            logger.Write("Error: ", message);
        }
    }

    public class Logger
    {
        public bool logEnabled = true;

        internal void Write(string prefix, object message)
        {
            if (!logEnabled)
            {
                return;
            }
            Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
    }
}
