using UnityEngine;

/// <summary>
/// The platform the game runs on, as its login flows tell them apart.
/// </summary>
public class PlatformUtils
{
    public static EnviormentType EnviormentTy
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return EnviormentType.Android;
                case RuntimePlatform.IPhonePlayer:
                    return EnviormentType.iOS;
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.LinuxEditor:
                    return EnviormentType.Editor;
                default:
                    return EnviormentType.Standalone;
            }
        }
    }

    /// <summary>The channel number the app's info (support groups and the like) is kept under: the channel group's own.</summary>
    public static int GetAppInfoChannel(int channelGroup)
    {
        return channelGroup;
    }

    public static PlatformType PlatformTy
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return PlatformType.Android;
                case RuntimePlatform.IPhonePlayer:
                    return PlatformType.iOS;
                case RuntimePlatform.WindowsEditor:
                    return PlatformType.WindowsEditor;
                default:
                    return PlatformType.None;
            }
        }
    }
}
