using System.IO;

/// <summary>
/// One named game constant. Name is the key; Value is the raw text that GameConstUtils parses.
/// </summary>
public class GameConst : DescObject
{
    private static IGameConstFetcher mFetcher;

    public GameConst()
    {

    }

    public GameConst(GameConst origin)
        : base(origin)
    {
        this.mValue = origin.mValue;
    }

    public static IGameConstFetcher GameConstFetcher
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
        mValue = NetUtils.ReadUTF(ios);
    }

    private string mValue;
    public string Value
    {
        get { return mValue; }
    }
}
