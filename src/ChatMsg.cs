/*
 * Holds one chat message (the sender's title, sect, name, text, channel and color) and reads it
 * from a binary stream in a fixed field order. A copy constructor clones the main fields.
 */
using System.IO;

/// <summary>
/// 消息结构,发送过程: NetMsgOpChatMsg -> ChatMsg -> NetMsgOpChatMsg
/// NetMsgOpChatMsg,负责数据组装与获得
/// ChatMsg,负责具体消息类容实例,系统发送消息或者为了参数完整,会实例化这个类
/// </summary>
public class ChatMsg
{
    public int TitleId;
    public Sect.SectType Sect;
    public string PlayerName;
    public string Content;
    public ChannelType ChannelType;
    public LobbyUIMsgType systemMsgType;//系统消息类型
    public int Color = -1;//聊天颜色

    public ChatMsg()
    {
    }

    /// <summary>
    /// Copies title, sect, name, content and channel only. systemMsgType and Color are not copied,
    /// so Color stays -1 in the copy.
    /// </summary>
    public ChatMsg(ChatMsg origin)
    {
        TitleId = origin.TitleId;
        Sect = origin.Sect;
        PlayerName = origin.PlayerName;
        Content = origin.Content;
        ChannelType = origin.ChannelType;
    }

    /// <summary>
    /// 反序列化Msg
    /// </summary>
    /// <param name="ios"></param>
    public void ReadForm(BinaryReader ios)
    {
        // The channel is one boolean on the wire: true means Sect and false means World, so no
        // other channel can come from a read.
        if (ios.ReadBoolean()) ChannelType = ChannelType.Sect;
        else ChannelType = ChannelType.World;

        // Order must match the stream: channel flag, sect byte, int32 title, then the name and
        // content strings.
        Sect = (Sect.SectType)ios.ReadByte();
        TitleId = ios.ReadInt32();
        PlayerName = NetUtils.ReadUTF(ios);
        Content = NetUtils.ReadUTF(ios);
    }

    /// <summary>
    /// 本类toString,用于监控输出
    /// </summary>
    /// <returns></returns>
    public string ToString()
    {
        return string.Format("TitleId:{0}|Sect:{1}|PlayerName:{2}|Content:{3}|ChannelType:{4}", TitleId, Sect, PlayerName, Content, ChannelType);
    }
}
