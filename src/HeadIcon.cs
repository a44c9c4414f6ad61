using System.IO;

/// <summary>
/// Head icon record: the atlas sprite and the large texture of the icon for each sex.
/// </summary>
public class HeadIcon : DescObject
{
    private static IHeadIconFetcher mFetcher;

    private string mIconMan;
    private string mIconWoman;
    private string mBigIconMan;
    private string mBigIconWoman;

    public HeadIcon()
    {

    }

    public HeadIcon(HeadIcon origin)
        : base(origin)
    {
        this.mIconMan = origin.mIconMan;
        this.mIconWoman = origin.mIconWoman;
        this.mBigIconMan = origin.mBigIconMan;
        this.mBigIconWoman = origin.mBigIconWoman;
    }

    public static IHeadIconFetcher HeadIconFetcher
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

    /// <summary>
    /// Asset name of a head icon: the sprite in HeadIconAtlas, or with isBig the large texture.
    /// An unknown icon gives an empty string.
    /// </summary>
    public static string GetHeadIcon(int idx, Hero.Sex sex, bool isBig)
    {
        HeadIcon headIcon = HeadIconFetcher.GetHeadIconByCopy(idx);
        if (headIcon == null)
        {
            return string.Empty;
        }
        bool isWoman = sex == Hero.Sex.Female;
        if (isBig)
        {
            return isWoman ? headIcon.mBigIconWoman : headIcon.mBigIconMan;
        }
        return isWoman ? headIcon.mIconWoman : headIcon.mIconMan;
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mIconMan = NetUtils.ReadUTF(ios);
        mIconWoman = NetUtils.ReadUTF(ios);
        mBigIconMan = NetUtils.ReadUTF(ios);
        mBigIconWoman = NetUtils.ReadUTF(ios);
    }
}
