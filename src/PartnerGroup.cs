/*
 * Partner group record read from a binary table: Serialize reads the base fields, then the open
 * level and two int arrays, in the table's byte order.
 */
using System.IO;

/// <summary>
/// Partner group record for one open level: the partners on the visit wheel and the child
/// bonds (Child ids) the group can form.
/// </summary>
public class PartnerGroup : DescObject
{
    private static IPartnerGroupFetcher mFetcher;

    private int mOpenLevel;
    private int[] mNpcList;
    private int[] mRelation;

    public PartnerGroup()
    {

    }

    public PartnerGroup(PartnerGroup origin)
        : base(origin)
    {
        this.mOpenLevel = origin.mOpenLevel;
        // Only the array references are copied, so the copy and the origin share NpcList and
        // Relation elements.
        this.mNpcList = origin.mNpcList;
        this.mRelation = origin.mRelation;
    }

    public static IPartnerGroupFetcher PartnerGroupFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            // The first non-null fetcher stays; later assignments are ignored.
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        // Reordering these reads would misalign every later field.
        mOpenLevel = ios.ReadInt32();
        mNpcList = ReadBinaryTool.ReadArrayInt(ios);
        mRelation = ReadBinaryTool.ReadArrayInt(ios);
    }

    public int OpenLevel
    {
        get
        {
            return mOpenLevel;
        }
    }

    public int[] NpcList
    {
        get
        {
            return mNpcList;
        }
    }

    public int[] Relation
    {
        get
        {
            return mRelation;
        }
    }
}
