/*
 * Holds one festival row with start and end times and a list of sub-festival ids.
 * GetSubFestivityList resolves those ids through the sub-festival fetcher. GetRecentFestivity
 * scans the current server's festival ids to find the one that starts soonest after a given time.
 */
using System.IO;
using System.Collections.Generic;

public class Festivity : DescObject {
    private static IFestivityFetcher mFetcher;
    private long mStartTime;
    private long mEndTime;
    private int[] mSubFestivity;

    public Festivity() : base() {
    }


    public Festivity(Festivity origin) : base(origin) {
        mStartTime = origin.mStartTime;
        mEndTime = origin.mEndTime;
        mSubFestivity = origin.mSubFestivity;
    }

    public static IFestivityFetcher FestivityFetcher {
        get {
            return mFetcher;
        }
        set {
            if (mFetcher == null) {
                mFetcher = value;
            }
        }
    }

    public Festivity Clone() {
        return this.MemberwiseClone() as Festivity;
    }

    public override void Serialize(BinaryReader ios) {
        base.Serialize(ios);
        mStartTime = ios.ReadInt64();
        mEndTime = ios.ReadInt64();
        int cnt = ios.ReadByte();
        mSubFestivity = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            mSubFestivity[i] = ios.ReadInt32();
        }
    }

    public long StartTime {
        get {
            return mStartTime;
        }
    }

    public long EndTime {
        get {
            return mEndTime;
        }
    }

    public int[] MSubFestivity {
        get {
            return mSubFestivity;
        }
    }

    public List<SubFestivity> GetSubFestivityList() {
        List<SubFestivity> list = new List<SubFestivity>();
        SubFestivity sf = null;
        // Ids the fetcher cannot resolve are dropped, so the list can be shorter than the id
        // array. Serialize must have run first, so that the id array exists.
        for (int i = 0, imax = mSubFestivity.Length; i < imax; ++i) {
            sf = SubFestivity.SubFestivityFetcher.GetSubFestivityByCopy(mSubFestivity[i]);
            if (sf != null) {
                list.Add(sf);
            }
        }
        return list;
    }

    /// <summary>
    /// Returns null when the current server has no setting, or when no festival starts strictly
    /// after curTime.
    /// </summary>
    public static Festivity GetRecentFestivity(long curTime) {
        ServerSetting ss = ServerSetting.ServerSettingFetcher.GetServerSettingByNoCopy(PlayerPrefsBridge.Instance.PlayerData.CurServerId);
        if (ss == null) {
            return null;
        }
        Festivity rf = null;
        // Zero marks that nothing is chosen yet, which works because only positive intervals are
        // stored. Example: curTime 100 with starts 150, 120 and 90 skips 90 (already started) and
        // picks 120, interval 20.
        long timeInterval = 0;
        for (int i = 0; i < ss.FestivityList.Count; ++i) {
            Festivity f = FestivityFetcher.GetFestivityByCopy(ss.FestivityList[i]);
            if (f != null) {
                long interval = f.StartTime - curTime;
                if (interval > 0) {
                    // Ties keep the first festival found, because the comparison is strict.
                    if (timeInterval == 0 || interval < timeInterval) {
                        timeInterval = interval;
                        rf = f;
                    }
                }
            }
        }
        return rf;
    }
}
