// Stand-in for Unity's UnityEngine.Debug: log lines go to Player.log in the persistent data
// folder, as a built Unity player writes them, so they stay out of the console's screen.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly object mLock = new object();

        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }

        private static void Write(string level, object message)
        {
            lock (mLock)
            {
                File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"),
                    string.Format("{0:HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, level, message, Environment.NewLine));
            }
        }
    }
}
