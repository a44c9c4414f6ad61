// Stand-in for Unity's UnityEngine.Application: the data folder a player writes to.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string mPersistentDataPath;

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
}
