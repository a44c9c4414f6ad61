/*
 * Describes one land row read from a binary stream: a type byte, an icon name and a count-prefixed
 * resource list. A static helper maps an index to the land's display name.
 */
using System.IO;

public class CreateLand : DescObject {
    private static ICreateLandFetcher mCreateLandFetcher;

    public CreateLand() : base() {
    }

    public CreateLand(CreateLand origin) : base(origin) {
        // The resource array is shared with origin, not copied.
        mType = origin.mType;
        mResource = origin.mResource;
        mIcon = origin.mIcon;
    }

    public static ICreateLandFetcher CreateLandFetcher {
        get {
            return mCreateLandFetcher;
        }
        set {
            if (mCreateLandFetcher == null) {
                mCreateLandFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios) {
        base.Serialize(ios);
        // The type is stored as a single unsigned byte, so it ranges from 0 to 255.
        mType = ios.ReadByte();
        mIcon = NetUtils.ReadUTF(ios);
        int cnt = ios.ReadByte();
        mResource = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            mResource[i] = ios.ReadInt32();
        }
    }

    public static string GetLandName(int idx) {
        // CreateLandFetcher must be set before this is called. A missing entry gives a fixed
        // placeholder name.
        CreateLand cl = CreateLandFetcher.GetCreateLandByCopy(idx, false);
        return cl != null ? cl.Name : "未知地形";
    }

    public int Type {
        get {
            return mType;
        }
    }

    public string Icon {
        get {
            return mIcon;
        }
    }

    public int[] Resource {
        get {
            return mResource;
        }
    }

    private int mType;
    private int[] mResource;
    private string mIcon;
}
