/*
 * Describes one buildable structure type. Serialize reads its scalar settings and six
 * count-prefixed arrays from a binary stream, and GetLevelUpSource turns the three per-level cost
 * arrays into a display string. The copy constructor copies array references, so a copy shares the
 * same arrays with its origin. A static fetcher, settable once, is the shared lookup for these
 * records.
 */
using System.IO;

public class CreateBuilding : DescObject {
    private static ICreateBuildingFetcher mCreateBuildingFetcher;

    public enum FuncEnum {
        None,
        JingYanShouHuo, // 经验收获加成
        DaoLvZhaoMu, // 道率招募加成
        DaoLvCaiJi, // 道率采集加成
        DaoLvShiJian, // 道率事件加成
        JingYanJiaCheng, // 经验驿站加成
        Max
    }

    public CreateBuilding() : base() {
    }

    public CreateBuilding(CreateBuilding origin) : base(origin) {
        Type = origin.Type;
        NeedLand = origin.NeedLand;
        Sort = origin.Sort;
        Level = origin.Level;
        NeedBuild = origin.NeedBuild;
        Resource = origin.Resource;
        LevelResourceA = origin.LevelResourceA;
        LevelResourceB = origin.LevelResourceB;
        LevelResourceC = origin.LevelResourceC;
        Icon = origin.Icon;
        Destroy = origin.Destroy;
        Prom = origin.Prom;
        Desc = origin.Desc;
        ItemId = origin.ItemId;
    }

    public static ICreateBuildingFetcher CreateBuildingFetcher {
        get {
            return mCreateBuildingFetcher;
        }
        set {
            if (mCreateBuildingFetcher == null) {
                mCreateBuildingFetcher = value;
            }
        }
    }

    public FuncEnum Type {
        get;
        private set;
    }

    public int NeedLand {
        get;
        private set;
    }

    public int Sort {
        get;
        private set;
    }

    public int Level {
        get;
        private set;
    }

    public int NeedBuild {
        get;
        private set;
    }

    public int[] Resource {
        get;
        private set;
    }

    public int[] LevelResourceA {
        get;
        private set;
    }

    public int[] LevelResourceB {
        get;
        private set;
    }

    public int[] LevelResourceC {
        get;
        private set;
    }

    public string[] Icon {
        get;
        private set;
    }

    public bool Destroy {
        get;
        private set;
    }

    public string Desc {
        get;
        private set;
    }

    public int[] Prom {
        get;
        private set;
    }

    public int ItemId {
        get;
        private set;
    }

    public override void Serialize(BinaryReader ios) {
        base.Serialize(ios);
        // Stream order differs from declaration order. Reordering these reads would misalign every
        // field read after the change.
        Destroy = ios.ReadBoolean();
        Level = ios.ReadInt32();
        Sort = ios.ReadInt32();
        NeedBuild = ios.ReadInt32();
        Type = (FuncEnum)ios.ReadInt32();
        NeedLand = ios.ReadInt32();
        ItemId = ios.ReadInt32();
        Desc = NetUtils.ReadUTF(ios);
        // Each array is preceded by a one-byte count (0 to 255). B is read before A, and Resource
        // sits between A and C.
        int cnt = ios.ReadByte();
        LevelResourceB = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            LevelResourceB[i] = ios.ReadInt32();
        }
        cnt = ios.ReadByte();
        LevelResourceA = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            LevelResourceA[i] = ios.ReadInt32();
        }
        cnt = ios.ReadByte();
        Resource = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            Resource[i] = ios.ReadInt32();
        }
        cnt = ios.ReadByte();
        LevelResourceC = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            LevelResourceC[i] = ios.ReadInt32();
        }
        cnt = ios.ReadByte();
        Prom = new int[cnt];
        for (int i = 0; i < cnt; ++i) {
            Prom[i] = ios.ReadInt32();
        }
        cnt = ios.ReadByte();
        Icon = new string[cnt];
        for (int i = 0; i < cnt; ++i) {
            Icon[i] = NetUtils.ReadUTF(ios);
        }
    }

    /// <summary>
    /// The level is used directly as an index, so it must be non-negative. B and C are read at the
    /// same position, so they need at least as many entries as A.
    /// </summary>
    public string GetLevelUpSource(int level) {
        // Any level at or past the end of A returns the fixed max-level text instead of costs.
        if (level >= LevelResourceA.Length) {
            return "等级已满";
        }
        // Only positive costs are listed. Example: A[2]=5, B[2]=0, C[2]=3 gives the XuanBing name
        // ×5, then two spaces and the BiHuo name ×3. If A is zero the string begins with those
        // spaces, and all zeros yield an empty string.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (LevelResourceA[level] > 0) {
            sb.AppendFormat("{0}×{1}", CreateResourceEnum.XuanBing.GetDesc(), LevelResourceA[level]);
        }
        if (LevelResourceB[level] > 0) {
            sb.AppendFormat("  {0}×{1}", CreateResourceEnum.YangLei.GetDesc(), LevelResourceB[level]);
        }
        if (LevelResourceC[level] > 0) {
            sb.AppendFormat("  {0}×{1}", CreateResourceEnum.BiHuo.GetDesc(), LevelResourceC[level]);
        }
        return sb.ToString();
    }
}
