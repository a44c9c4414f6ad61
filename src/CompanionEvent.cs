/*
 * Holds one companion event record read from a binary stream. Serialize fills the base fields
 * first, then each property in a fixed wire order. The static fetcher is the shared lookup that
 * other code reaches through this class.
 */
using System.IO;

public class CompanionEvent : DescObject {
    public enum EventType {
        None,
        Item,
        Money,
    }

    private static ICompanionEventFetcher mCompanionEventFetcher;

    public string[] SexName {
        get;
        private set;
    }

    public string Desc {
        get;
        private set;
    }

    public string BtnName {
        get;
        private set;
    }

    public EventType Type {
        get;
        private set;
    }

    public int Misc {
        get;
        private set;
    }

    public int Number {
        get;
        private set;
    }

    public int Sort {
        get;
        private set;
    }

    public int Building {
        get;
        private set;
    }

    public int BuildLevel {
        get;
        private set;
    }

    public int Companion {
        get;
        private set;
    }

    public int Sensibility {
        get;
        private set;
    }

    public static ICompanionEventFetcher CompanionEventFetcher {
        get {
            return mCompanionEventFetcher;
        }
        // Only the first non-null assignment sticks. After setup the fetcher stays fixed for the
        // process, and any later assignment is ignored.
        set {
            if (mCompanionEventFetcher == null) {
                mCompanionEventFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios) {
        base.Serialize(ios);
        // The read order here must match the stream exactly. BuildLevel is a 16-bit value widened
        // to int, and the other numeric fields are 32-bit.
        BuildLevel = ios.ReadInt16();
        Sort = ios.ReadInt32();
        Misc = ios.ReadInt32();
        Number = ios.ReadInt32();
        Building = ios.ReadInt32();
        Type = (EventType)ios.ReadInt32();
        Companion = ios.ReadInt32();
        Sensibility = ios.ReadInt32();
        Desc = NetUtils.ReadUTF(ios);
        BtnName = NetUtils.ReadUTF(ios);
        // A single byte gives the count, so SexName holds 0 to 255 names. A zero count yields an
        // empty array, not null.
        int cnt = ios.ReadByte();
        SexName = new string[cnt];
        for (int i = 0; i < cnt; ++i) {
            SexName[i] = NetUtils.ReadUTF(ios);
        }
    }
}
