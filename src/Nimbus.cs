using System.IO;

/// <summary>
/// Nimbus record, one per NimbusType: the attribute each nimbus point raises and by how much.
/// </summary>
public class Nimbus : DescObject
{
    private static INimbusFetcher mFetcher;

    private NimbusType mType;
    private PromType mPromType;
    private int mPromValue;

    public Nimbus()
    {

    }

    /// <summary>
    /// Copies every field, so a copy reads the same attribute and value as its origin.
    /// </summary>
    public Nimbus(Nimbus origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mPromType = origin.mPromType;
        this.mPromValue = origin.mPromValue;
    }

    public static INimbusFetcher NimbusFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            // Only the first non-null fetcher sticks; later assignments are ignored without error.
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    /// <summary>
    /// Field order must match the data layout: the base fields, then two bytes, then a 4-byte int.
    /// </summary>
    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        // One byte each, so only values 0 to 255 can reach these enums, and no range check is
        // made.
        mType = (NimbusType)ios.ReadByte();
        mPromType = (PromType)ios.ReadByte();
        mPromValue = ios.ReadInt32();
    }

    public NimbusType Type
    {
        get
        {
            return mType;
        }
    }

    public PromType PromType
    {
        get
        {
            return mPromType;
        }
    }

    public int PromValue
    {
        get
        {
            return mPromValue;
        }
    }
}
