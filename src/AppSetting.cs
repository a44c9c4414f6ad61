/// <summary>
/// The build's settings: which channel's package this is, and its version.
/// </summary>
public class AppSetting
{
    public static ChannelGroupType ChannelGroup = ChannelGroupType.Self;

    /// <summary>The newest version, the one the login screen tells older builds to update to.</summary>
    public static string Version = "2.1";
}
