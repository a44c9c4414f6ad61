using System.IO;

/// <summary>
/// One mail in the player's mailbox (MailAccessor.MailList).
/// </summary>
public class Mail
{
    public int MailId;
    public string Title;
    public string Content;

    /// <summary>
    /// Millisecond stamp of sending.
    /// </summary>
    public long SendTime;

    /// <summary>
    /// True once the player has opened the mail.
    /// </summary>
    public bool IsOpened;

    /// <summary>
    /// Reads MailId (int32), Title, Content (UTF), SendTime (int64), IsOpened (bool).
    /// </summary>
    public void ReadFrom(BinaryReader ios)
    {
        MailId = ios.ReadInt32();
        Title = NetUtils.ReadUTF(ios);
        Content = NetUtils.ReadUTF(ios);
        SendTime = ios.ReadInt64();
        IsOpened = ios.ReadBoolean();
    }
}
