/*
 * Describes a cross-server choice pair read from a binary stream and builds a two-digit key from
 * it.
 */
using System.IO;

public class CrossProm : DescObject {
    private static ICrossPromFetcher mCrossPromFetcher;
    private int[] mChoice;

    public CrossProm() : base() {
    }

    public CrossProm(CrossProm origin) : base(origin) {
        mChoice = origin.mChoice;
    }

    public static ICrossPromFetcher CrossPromFetcher {
        get {
            return mCrossPromFetcher;
        }
        set {
            if (mCrossPromFetcher == null) {
                mCrossPromFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios) {
        base.Serialize(ios);
        int cnt = ios.ReadByte();
        // Choice always has two slots. When the count byte is below 2, the unread slots stay 0.
        mChoice = new int[2];
        for (int i = 0; i < cnt; ++i) {
            mChoice[i] = ios.ReadByte();
        }
    }

    public int[] Choice {
        get {
            return mChoice;
        }
    }

    /// <summary>
    /// Example: Choice {1,3} gives 13. The static form adds one to zero-based indices, so (0,2)
    /// also gives 13. Keys stay distinct only while each second value is below 10.
    /// </summary>
    public int GetCrossPromKey() {
        return mChoice[0] * 10 + mChoice[1];
    }

    public static int GetCrossPromKey(int firstIndex, int secondIndex) {
        return (firstIndex + 1) * 10 + (secondIndex + 1);
    }
}
