// Stand-in for Unity's UnityEngine.Application: the data folder a player writes to.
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
