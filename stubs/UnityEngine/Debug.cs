// Stand-in for Unity's UnityEngine.Debug: log lines go to Player.log in the persistent data
// folder, as a built Unity player writes them, so they stay out of the console's screen; each
// message also reaches Application.logMessageReceived.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly object mLock = new object();

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

        private static void Write(LogType type, object message)
        {
            lock (mLock)
            {
                File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"),
                    string.Format("{0:HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, type, message, Environment.NewLine));
            }
            Exception exception = message as Exception;
            Application.SendLogMessage(string.Concat(message), exception != null ? exception.StackTrace ?? string.Empty : string.Empty, type);
        }
    }
}
