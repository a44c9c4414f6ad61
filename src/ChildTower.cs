/*
 * Defines a tower floor description read from a binary stream, an accessor for the player's tower
 * challenge state and rank list, and a per-child team entry with hp, mp and id. The accessor
 * decides whether challenging is open from start and end timestamps, and it spaces rank pulls with
 * a next-pull time 10 seconds ahead.
 */
using System.Collections.Generic;

public class ChildTower : DescObject
{

    public ChildTower()
    {
    }

    public ChildTower(ChildTower origin) : base(origin)
    {
        mIndex = origin.mIndex;
        mReward = origin.mReward;
        mNum = origin.mNum;
    }

    //静态部分-开始
    private static IChildTowerFetcher mFetcher;

    public static IChildTowerFetcher ChildTowerFetcher
    {
        get { return mFetcher; }
        set
        {
            // Once a fetcher is stored, further assignments are ignored.
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    /// <summary>
    /// Reads the base fields first, then an index byte, a num byte and an int32 reward, in the
    /// stream's order.
    /// </summary>
    public override void Serialize(System.IO.BinaryReader ios)
    {
        base.Serialize(ios);
        mIndex = ios.ReadByte();

        mNum = ios.ReadByte();

        mReward = ios.ReadInt32();
    }

    //静态部分-结束

    //私有全局变量开始
    private int mIndex;
    private int mReward;
    private int mNum;
    //私有全局变量结束
    //动态部分-开始
    public int Index
    {
        get { return mIndex; }
    }
    public int Reward
    {
        get { return mReward; }
    }
    //动态部分-结束
}

public class ChildTowerAccessor : DescObject
{
    public int ChallengNum;

    public int CurRank;

    public int OldRank;

    public int MyRewardSession;

    public int CurRewardSession;

    public long NextFreshTime = 0L;

    public bool IsStartChallenge = false;

    public int CurTowerIndex;

	public NetRankBotting.RankItem ChampionRankItem;

    public Dictionary<int, ChildTowerData> ChildTeamDic = new Dictionary<int, ChildTowerData>();

    public List<NetRankBotting.RankItem> RankList = new List<NetRankBotting.RankItem>();

    public bool IsInit = false;

    public bool IsRankInit = false;


    public long TowerStartTime = 0L;
    public long TowerEndTime = 0L;

    public long mNextPullRankTime = 0L;

    public long NextPullRankTime {
        get{
            return mNextPullRankTime;
        }
    }

    public void ResetNextPullRankTime()
    {
        // The next pull is allowed at now plus 10000 ms. For example, at 1000000 ms it becomes
        // 1010000.
        mNextPullRankTime = AppTimer.CurTimeStampMsSecond + 10000;
    }

    public bool IsCanChallenge
    {
        get
        {
            // Both bounds are exclusive, so challenging is closed at exactly TowerStartTime or
            // TowerEndTime.
            return AppTimer.CurTimeStampMsSecond > TowerStartTime
                && AppTimer.CurTimeStampMsSecond < TowerEndTime;
        }
    }

    /// <summary>
    /// True if any team slot holds childId.
    /// </summary>
    public bool IsChildEquip(int childId)
    {
        foreach (var item in ChildTeamDic)
        {
            if (item.Value.Id == childId) return true;
        }
        return false;
    }

    /// <summary>
    /// Title for team positions 0 to 2. Any other index gives an empty string.
    /// </summary>
    public static string TitleDesc(int index)
    {
        switch (index)
        {
            case 0:
                return "先锋";
            case 1:
                return "中军";
            case 2:
                return "大将";
            default:
                return string.Empty;
        }
    }
}
public class ChildTowerData
{
    public int Id;
    public int Hp;
    public int Mp;

    public ChildTowerData()
    {
    }

    public void ReadFrom(System.IO.BinaryReader ios)
    {
        // Hp and Mp are int16 on the wire, followed by Id as int32.
        Hp = ios.ReadInt16();
        Mp = ios.ReadInt16();
        Id = ios.ReadInt32();
    }
}
