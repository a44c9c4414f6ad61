/*
 * Holds a boss flag and an array of long max-HP values for one record, read from a stream after
 * the base fields. The copy constructor shares the HP array with its source, and the static
 * fetcher keeps its first non-null value.
 */
using System.IO;

/// <summary>
/// 描述
/// </summary>
public class SageBoss : DescObject
{
    public bool IsBoss { get; private set; }
    //对应十个境界爬塔的血量
    public long[] MaxHp { get; private set; }

    private static ISageBossFetcher mSageBossFetcher;

    public SageBoss()
    {
    }

    public SageBoss(SageBoss origin) : base(origin)
    {
        IsBoss = origin.IsBoss;
        MaxHp = origin.MaxHp;
    }

    public static ISageBossFetcher SageBossFetcher
    {
        get
        {
            return mSageBossFetcher;
        }
        set
        {
            if (mSageBossFetcher == null)
            {
                mSageBossFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        // ReadBoolean consumes one byte; the HP array length is a single byte, so it holds at most
        // 255 entries, each read as Int64.
        IsBoss = ios.ReadBoolean();
        int length = ios.ReadByte();
        MaxHp = new long[length];
        for (int i = 0; i < length; i++)
        {
            MaxHp[i] = ios.ReadInt64();
        }
    }
}
