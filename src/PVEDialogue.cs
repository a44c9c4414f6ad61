using System.IO;

/// <summary>
/// Battle log text record. Several records may share a Type and DescType; one of them is picked at
/// random for a log line. Desc takes the line's values as {0}, {1}, ….
/// </summary>
public class PVEDialogue : DescObject
{
    private static IPVEDialogueFetcher mFetcher;

    private PVELoggerType mType;
    private int mDescType;
    private string mDesc;

    public PVEDialogue()
    {

    }

    public PVEDialogue(PVEDialogue origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mDescType = origin.mDescType;
        this.mDesc = origin.mDesc;
    }

    public static IPVEDialogueFetcher PVEDialogueFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mType = (PVELoggerType)ios.ReadByte();
        mDescType = ios.ReadByte();
        mDesc = NetUtils.ReadUTF(ios);
    }

    /// <summary>
    /// One key per Type and DescType pair, e.g. type 2 with desc type 5 gives 2005. DescType is one
    /// byte, so keys never collide.
    /// </summary>
    public static int GetKey(PVELoggerType type, int descType)
    {
        return (int)type * 1000 + descType;
    }

    public PVELoggerType Type
    {
        get { return mType; }
    }

    public int DescType
    {
        get { return mDescType; }
    }

    public string Desc
    {
        get { return mDesc; }
    }
}
