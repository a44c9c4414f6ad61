// Stand-in for Unity's UnityEngine.Application: the data folders a player reads and writes, its
// package id, quitting, and the log messages' event.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string mPersistentDataPath;
        private static string mDataPath;

        /// <summary>The player's own files (its Resources); the host sets it, else Data in the data folder.</summary>
        public static string dataPath
        {
            get { return mDataPath ?? Path.Combine(persistentDataPath, "Data"); }
            set { mDataPath = value; }
        }

        /// <summary>Files shipped beside the player's data as they are (StreamingAssets under dataPath).</summary>
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        /// <summary>The player's package id; its default is the package the game's Android classes live in.</summary>
        public static string identifier { get; set; } = "com.sylevia.PocketImmortal";

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Each Debug message, as Unity sends it to subscribers.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>Raised by Quit; the host ends the player on it.</summary>
        public static event Action quitting;

        public static void Quit()
        {
            Debug.Log("Quit");
            if (quitting != null)
            {
                quitting();
            }
        }

        internal static void SendLogMessage(string condition, string stackTrace, LogType type)
        {
            LogCallback callback = logMessageReceived;
            if (callback != null)
            {
                callback(condition, stackTrace, type);
            }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>There is no browser here: the address is only logged.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        /// <summary>UNITY_DATA_PATH sets it; else a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (mPersistentDataPath == null)
                {
                    string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                    if (string.IsNullOrEmpty(path))
                    {
                        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameClient");
                    }
                    Directory.CreateDirectory(path);
                    mPersistentDataPath = path;
                }
                return mPersistentDataPath;
            }
            set
            {
                Directory.CreateDirectory(value);
                mPersistentDataPath = value;
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }
}
