using System.IO;

/// <summary>
/// Achievement point reward: Idx is the point total that unlocks it.
/// </summary>
public class AchieveReward : DescObject
{
    private static IAchieveRewardFetcher mFetcher;

    public AchieveReward()
    {

    }

    public AchieveReward(AchieveReward origin)
        : base(origin)
    {

    }

    public static IAchieveRewardFetcher AchieveRewardFetcher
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
    }
}
