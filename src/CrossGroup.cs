/*
 * Holds one cross-server group row (map id, two open times and member server ids) read from a
 * binary stream. Static helpers find the group for a server through the shared fetcher and return
 * one of its values. Each helper returns a sentinel when the server has no group.
 */
using System.IO;

public class CrossGroup : DescObject {
    private static ICrossGroupFetcher mCrossGroupFetcher;
    private long mOpenTime;
    private long mKingOpenTime;
    private int[] mServerList;
    private int mMapId;

    public CrossGroup() : base() {
    }

    public CrossGroup(CrossGroup origin) : base(origin) {
        mOpenTime = origin.mOpenTime;
        mKingOpenTime = origin.mKingOpenTime;
        mMapId = origin.mMapId;
        mServerList = origin.mServerList;
    }

    public static ICrossGroupFetcher CrossGroupFetcher {
        get {
            return mCrossGroupFetcher;
        }
        set {
            if (mCrossGroupFetcher == null) {
                mCrossGroupFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios) {
        base.Serialize(ios);
        mMapId = ios.ReadInt32();
        // Both open times are 64-bit signed values, read straight after the map id.
        mOpenTime = ios.ReadInt64();
        mKingOpenTime = ios.ReadInt64();
        int cnt = ios.ReadByte();
        mServerList = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            mServerList[i] = ios.ReadInt32();
        }
    }

    public long OpenTime {
        get {
            return mOpenTime;
        }
    }

    public long KingOpenTime {
        get {
            return mKingOpenTime;
        }
    }

    public int[] ServerList {
        get {
            return mServerList;
        }
    }

    public int MapId {
        get {
            return mMapId;
        }
    }

    /// <summary>
    /// Returns the group's open time, or -1 when the server belongs to no group, so callers must
    /// check for a negative result.
    /// </summary>
    public static long GetCurCrossOpenTime(int serverId) {
        // This one server id is answered with a fixed time and never consults the fetcher.
        if (serverId == 13003) {
            return 1547395200000;
        }
        CrossGroup cg = CrossGroupFetcher.GetCurServerCrossGroup(serverId);
        if (cg != null) {
            return cg.OpenTime;
        }
        return -1;
    }
    public static long GetCurKingOpenTime(int serverId) {
        CrossGroup cg = CrossGroupFetcher.GetCurServerCrossGroup(serverId);
        if (cg != null) {
            return cg.KingOpenTime;
        }
        return -1;
    }

    /// <summary>
    /// Returns 0 rather than -1 when no group is found, so here a map id of 0 means no group.
    /// </summary>
    public static int GetCurCrossMapId(int serverId) {
        CrossGroup cg = CrossGroupFetcher.GetCurServerCrossGroup(serverId);
        if (cg != null) {
            return cg.MapId;
        }
        return 0;
    }
}
