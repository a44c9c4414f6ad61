/// <summary>
/// The build's settings: which channel's package this is.
/// </summary>
public class AppSetting
{
    public static ChannelGroupType ChannelGroup = ChannelGroupType.Self;
}
