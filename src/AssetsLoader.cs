using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Hands the shipped table assets to ConfigHelper, one loading thread each. A table that fails
/// on its thread is recorded here and reported on the main thread.
/// </summary>
public class AssetsLoader
{
    private static readonly AssetsLoader mInstance = new AssetsLoader();
    private static readonly object mLock = new object();

    private Exception mConfigError;

    public static AssetsLoader Instance
    {
        get { return mInstance; }
    }

    /// <summary>The first table failure, if any; read it once loading is over.</summary>
    public Exception ConfigError
    {
        get { lock (mLock) { return mConfigError; } }
    }

    public void LoadConfig()
    {
        foreach (TextAsset asset in Resources.LoadAll<TextAsset>("Config"))
        {
            ConfigHelper.Instance.InitByThread(asset.name, new BinaryReader(new MemoryStream(asset.bytes)));
        }
    }

    public void ConfigInitError(Exception e)
    {
        lock (mLock)
        {
            if (mConfigError == null)
            {
                mConfigError = e;
            }
        }
    }

    /// <summary>
    /// A lookup found its table empty: the local data is marked to be loaded again at the next
    /// start. Marking again changes nothing, however many lookups miss.
    /// </summary>
    public static void ResetWhenMissGameData()
    {
        PlayerPrefs.SetInt("ResetGameData", 1);
    }
}
