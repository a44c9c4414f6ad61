/*
 * Holds one level record: combat stats, a score, a sort value, and parallel Sect and Loot arrays,
 * all read from a stream after the base fields. GetLootIdBySect uses the two arrays as a lookup
 * from a player's sect to a loot id. The copy constructor shares both arrays, and the static
 * fetcher keeps its first non-null value.
 */
using System.IO;
/// <summary>
/// 描述
/// </summary>
public class SageLevel : DescObject
{
    public int Score { get; private set; }
    public int[] Loot { get; private set; }
    public int[] Sect { get; private set; }
    //生命
    public int Hp { get; private set; }
    //攻击
    public int Attack { get; private set; }
    //物理防御
    public int DefPhysical { get; private set; }
    //法术防御
    public int DefMagic { get; private set; }
    public int Sort { get; private set; }

    private static ISageLevelFetcher mSageLevelFetcher;

    public SageLevel()
    {
    }

    public SageLevel(SageLevel origin) : base(origin)
    {
        Score = origin.Score;
        Loot = origin.Loot;
        Sect = origin.Sect;
        Hp = origin.Hp;
        Attack = origin.Attack;
        DefPhysical = origin.DefPhysical;
        DefMagic = origin.DefMagic;
        Sort = origin.Sort;
    }

    public static ISageLevelFetcher SageLevelFetcher
    {
        get
        {
            return mSageLevelFetcher;
        }
        set
        {
            if (mSageLevelFetcher == null)
            {
                mSageLevelFetcher = value;
            }
        }
    }

    public int GetLootIdBySect(int playerSect)
    {
        // Returns the loot at the index of the first matching sect, or 0 if none matches. Example:
        // Sect {1, 3}, Loot {501, 502}, playerSect 3 gives 502. Loot must be at least as long as
        // the matched index.
        for (int i = 0; i < Sect.Length; i++)
        {
            if (Sect[i] == playerSect)
            {
                return Loot[i];
            }
        }
        return 0;
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);

        // Wire order differs from declaration order: attack, physical defense, magic defense, hp,
        // score, sort, each an Int32.
        Attack = ios.ReadInt32();
        DefPhysical = ios.ReadInt32();
        DefMagic = ios.ReadInt32();
        Hp = ios.ReadInt32();
        Score = ios.ReadInt32();
        Sort = ios.ReadInt32();

        // Sect entries are single bytes widened to int while Loot entries are Int32; each array
        // has its own byte length prefix, so the two lengths are read independently.
        int length = ios.ReadByte();

        Sect = new int[length];
        for (int i = 0; i < length; i++)
        {
            Sect[i] = ios.ReadByte();
        }

        length = ios.ReadByte();

        Loot = new int[length];
        for (int i = 0; i < length; i++)
        {
            Loot[i] = ios.ReadInt32();
        }
    }
}
