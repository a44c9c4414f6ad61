/*
 * Holds one endless-mode row: a list of loot ids and a list of hero ids read from a binary stream.
 * The copy constructor shares both arrays with its origin.
 */
using System.IO;

public class EndlessMod : DescObject {
    private static IEndlessModFetcher mEndlessModFetcher;
    private int[] mHeroID;
    private int[] mLootID;

    public EndlessMod() : base() {
    }

    public EndlessMod(EndlessMod origin) : base(origin) {
        mHeroID = origin.mHeroID;
        mLootID = origin.mLootID;
    }

    public static IEndlessModFetcher EndlessModFetcher {
        get {
            return mEndlessModFetcher;
        }
        set {
            if (mEndlessModFetcher == null) {
                mEndlessModFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios) {
        base.Serialize(ios);
        // Loot ids come before hero ids in the stream, the reverse of the field order. Each list
        // has a one-byte count, so it holds at most 255 entries.
        int cnt = ios.ReadByte();
        mLootID = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            mLootID[i] = ios.ReadInt32();
        }
        cnt = ios.ReadByte();
        mHeroID = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            mHeroID[i] = ios.ReadInt32();
        }
    }

    public int[] HeroID {
        get {
            return mHeroID;
        }
    }

    public int[] LootID {
        get {
            return mLootID;
        }
    }
}
