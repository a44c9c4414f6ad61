/*
 * Describes a cross-server map as a set of per-city arrays (size, city kind, defending and
 * attacking team, score, terrain type and name), read from a binary stream in a fixed order. Each
 * array carries its own one-byte count, so their lengths are not forced to match. Code that reads
 * them by the same city index relies on the data keeping them aligned. The copy constructor shares
 * every array with its origin.
 */
using System.IO;

public class CrossMap : DescObject {
    private static ICrossMapFetcher mCrossMapFetcher;
    private int[] mSize;
    private int[] mDefTeam;
    private int[] mAtkTeam;
    private string[] mTerrainType;
    private string[] mTerrainName;
    private CrossCityEnum[] mType;
    private int[] mScore;

    /// <summary>
    /// Values are cast from one stream byte. A byte outside the listed members still converts,
    /// giving an unnamed enum value.
    /// </summary>
    public enum CrossCityEnum {
        None,
        PlayerMain, // 玩家主城
        NpcCity, // Npc城
        ChampionCity, // 冠军城
        PVPCity, // pvp城
        BOSS1, // Boss1城
        BOSS2, // Boss2城
        CrossChild, // 宗族子城
    }

    public CrossMap() : base() {
    }

    public CrossMap(CrossMap origin) : base(origin) {
        mSize = origin.mSize;
        mDefTeam = origin.mDefTeam;
        mAtkTeam = origin.mAtkTeam;
        mTerrainType = origin.mTerrainType;
        mTerrainName = origin.mTerrainName;
        mType = origin.mType;
        mScore = origin.mScore;
    }

    public static ICrossMapFetcher CrossMapFetcher {
        get {
            return mCrossMapFetcher;
        }
        set {
            if (mCrossMapFetcher == null) {
                mCrossMapFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios) {
        base.Serialize(ios);
        int cnt = ios.ReadByte();
        mSize = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            // Size and team entries are single unsigned bytes (0 to 255) widened to int.
            mSize[i] = ios.ReadByte();
        }
        cnt = ios.ReadByte();
        mType = new CrossCityEnum[cnt];
        for (int i = 0; i < cnt; ++i) {
            mType[i] = (CrossCityEnum)ios.ReadByte();
        }
        cnt = ios.ReadByte();
        mDefTeam = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            mDefTeam[i] = ios.ReadByte();
        }
        cnt = ios.ReadByte();
        mAtkTeam = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            mAtkTeam[i] = ios.ReadByte();
        }
        cnt = ios.ReadByte();
        mScore = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            // Scores are signed 16-bit values, so they can be negative and stay within -32768 to
            // 32767.
            mScore[i] = ios.ReadInt16();
        }
        cnt = ios.ReadByte();
        mTerrainType = new string[cnt];
        for (int i = 0; i < cnt; ++i) {
            mTerrainType[i] = NetUtils.ReadUTF(ios);
        }
        cnt = ios.ReadByte();
        mTerrainName = new string[cnt];
        for (int i = 0; i < cnt; ++i) {
            mTerrainName[i] = NetUtils.ReadUTF(ios);
        }
    }

    public int[] Size {
        get {
            return mSize;
        }
    }

    public int[] DefTeam {
        get {
            return mDefTeam;
        }
    }

    public int[] AtkTeam {
        get {
            return mAtkTeam;
        }
    }

    public CrossCityEnum[] Type {
        get {
            return mType;
        }
    }

    public int[] Score {
        get {
            return mScore;
        }
    }

    public string[] TerrainType {
        get {
            return mTerrainType;
        }
    }

    public string[] TerrainName {
        get {
            return mTerrainName;
        }
    }
}
