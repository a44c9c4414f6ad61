using System.IO;

/// <summary>
/// Nimbus worm record: its stages, each a description and the book spell it grants, read in
/// step by index.
/// </summary>
public class NimbusWorm : DescObject
{
    private static INimbusWormFetcher mFetcher;

    private string[] mDesc;
    private int[] mBookSpell;

    public NimbusWorm()
    {

    }

    public NimbusWorm(NimbusWorm origin)
        : base(origin)
    {
        this.mDesc = origin.mDesc;
        this.mBookSpell = origin.mBookSpell;
    }

    public static INimbusWormFetcher NimbusWormFetcher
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
        mDesc = ReadBinaryTool.ReadArrayString(ios);
        mBookSpell = ReadBinaryTool.ReadArrayInt(ios);
    }

    public string[] Desc
    {
        get
        {
            return mDesc;
        }
    }

    public int[] BookSpell
    {
        get
        {
            return mBookSpell;
        }
    }
}
