/// <summary>
/// The Mi channel's SDK glue; this slice reads only the channel user's id, empty until that SDK logs in.
/// </summary>
public class ChannelSDKActivityMi
{
    public static string channelUserId = string.Empty;
}
