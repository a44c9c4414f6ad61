using System.IO;

/// <summary>
/// Tower floor record, keyed by Order, the floor number.
/// </summary>
public class Tower : DescObject
{
    private static ITowerFetcher mFetcher;

    public Tower()
    {

    }

    public Tower(Tower origin)
        : base(origin)
    {
        this.mOrder = origin.mOrder;
        this.mSpeReward = origin.mSpeReward;
    }

    public static ITowerFetcher TowerFetcher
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
        mOrder = ios.ReadInt16();
        mSpeReward = ios.ReadInt32();
    }

    private int mOrder;
    public int Order
    {
        get { return mOrder; }
    }

    private int mSpeReward;
    /// <summary>
    /// Loot id of the floor's special reward; 0 for none.
    /// </summary>
    public int SpeReward
    {
        get { return mSpeReward; }
    }
}
