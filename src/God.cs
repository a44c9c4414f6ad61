/*
 * Describes one godhood rank: its kind, level, level name, description, NPC ids and bonus type and
 * value lists, all read from a binary stream. Strings and bonus arrays start empty, so an instance
 * not yet serialized gives empty values. The copy constructor shares arrays with its origin.
 * GetGodhoodName maps an id to a display name through the shared fetcher.
 */
using System.IO;

public class God : DescObject {
    public enum GodType {
        None,
        Normal,
        Special,
        Max
    }

    private static IGodFetcher mFetcher;
    private GodType mType;
    private int mLevel;
    private int mTotalNum;
    private int[] mNpcID;
    private int mNormalGod;
    private string mLevelName = string.Empty;
    private string mDesc = string.Empty;
    private PromType[] mPromType = new PromType[0];
    private int[] mPromValue = new int[0];

    public God() : base() {
    }

    public God(God origin) : base(origin) {
        mType = origin.mType;
        mLevel = origin.mLevel;
        mLevelName = origin.mLevelName;
        mDesc = origin.mDesc;
        mPromType = origin.mPromType;
        mPromValue = origin.mPromValue;
        mTotalNum = origin.mTotalNum;
        mNpcID = origin.mNpcID;
        mNormalGod = origin.mNormalGod;
    }

    public static IGodFetcher GodFetcher {
        get {
            return mFetcher;
        }
        set {
            if (mFetcher == null) {
                mFetcher = value;
            }
        }
    }

    /// <summary>
    /// Ids of zero or less skip the lookup and return a fixed placeholder name. An id the fetcher
    /// cannot find returns the same placeholder.
    /// </summary>
    public static string GetGodhoodName(int idx) {
        God god = null;
        if (idx > 0) {
            god = GodFetcher.GetGodByCopy(idx);
        }
        return god != null ? god.Name : "暂无";
    }

    public override void Serialize(BinaryReader ios) {
        base.Serialize(ios);

        // Type and TotalNum come from single bytes (0 to 255), and Level from a signed 16-bit
        // value. This order must match the stream.
        mType = (GodType)ios.ReadByte();
        mTotalNum = ios.ReadByte();
        mLevel = ios.ReadInt16();
        mLevelName = NetUtils.ReadUTF(ios);
        mDesc = NetUtils.ReadUTF(ios);
        int cnt = ios.ReadByte();
        mNpcID = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            mNpcID[i] = ios.ReadInt32();
        }
        // Bonus types and values have separate count bytes. Code that pairs them by index relies
        // on the data giving them equal lengths.
        cnt = ios.ReadByte();
        mPromType = new PromType[cnt];
        for (int i = 0; i < cnt; ++i) {
            mPromType[i] = (PromType)ios.ReadByte();
        }
        cnt = ios.ReadByte();
        mPromValue = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            mPromValue[i] = ios.ReadInt32();
        }
    }

    public GodType Type {
        get {
            return mType;
        }
    }

    public int TotalNum {
        get {
            return mTotalNum;
        }
    }

    public int Level {
        get {
            return mLevel;
        }
    }

    public int[] NpcId {
        get {
            return mNpcID;
        }
    }

    public string LevelName {
        get {
            return mLevelName;
        }
    }

    public string Desc {
        get {
            return mDesc;
        }
    }

    public PromType[] PromType {
        get {
            return mPromType;
        }
    }

    public int[] PromValue {
        get {
            return mPromValue;
        }
    }
}
