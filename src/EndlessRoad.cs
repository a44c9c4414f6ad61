/*
 * Holds one endless-road row whose only own data is a description string, read after the base
 * fields. A copy shares that string with its origin.
 */
using System.IO;

public class EndlessRoad : DescObject {
    private static IEndlessRoadFetcher mEndlessRoadFetcher;
    private string mDesc;

    public EndlessRoad(): base() {
    }

    public EndlessRoad(EndlessRoad origin) : base(origin) {
        mDesc = origin.mDesc;
    }

    public static IEndlessRoadFetcher EndlessRoadFetcher {
        get {
            return mEndlessRoadFetcher;
        }
        set {
            if (mEndlessRoadFetcher == null) {
                mEndlessRoadFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios) {
        base.Serialize(ios);
        mDesc = NetUtils.ReadUTF(ios);
    }

    public string Desc {
        get {
            return mDesc;
        }
    }
}
