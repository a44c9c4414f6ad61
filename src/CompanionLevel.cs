/*
 * Describes one companion level row (level, experience and added level) read from a binary stream.
 * It has a copy constructor and a static lookup that turns a level number into its display name.
 */
using System.IO;

public class CompanionLevel : DescObject {
    private static ICompanionLevelFetcher mCompanionLevelFetcher;

    public CompanionLevel() : base() {
    }

    public CompanionLevel(CompanionLevel origin) : base(origin) {
        Level = origin.Level;
        Exp = origin.Exp;
        AddLevel = origin.AddLevel;
    }

    public static ICompanionLevelFetcher CompanionLevelFetcher {
        get {
            return mCompanionLevelFetcher;
        }
        set {
            if (mCompanionLevelFetcher == null) {
                mCompanionLevelFetcher = value;
            }
        }
    }

    public int Level {
        get;
        private set;
    }

    public int Exp {
        get;
        private set;
    }

    public int AddLevel {
        get;
        private set;
    }

    public override void Serialize(BinaryReader ios) {
        base.Serialize(ios);
        AddLevel = ios.ReadInt32();
        Exp = ios.ReadInt32();
        Level = ios.ReadInt32();
    }

    public static string GetCompanionLevelName(int level) {
        // Looks the level up through the shared fetcher, which must be assigned before this is
        // called. A missing row falls back to a fixed placeholder name instead of returning null.
        CompanionLevel cl = CompanionLevelFetcher.GetCompanionLevelByCopy(level, false);
        return cl != null ? cl.Name : "未知";
    }
}
