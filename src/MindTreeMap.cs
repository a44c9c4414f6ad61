using System.IO;

/// <summary>
/// Story-tree map record. The table stores one byte before each record, which the loader skips.
/// </summary>
public class MindTreeMap : DescObject
{
    private static IMindTreeMapFetcher mFetcher;

    public MindTreeMap()
    {

    }

    public MindTreeMap(MindTreeMap origin)
        : base(origin)
    {
    }

    public static IMindTreeMapFetcher MindTreeMapFetcher
    {
        get { return mFetcher; }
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
    }

}
