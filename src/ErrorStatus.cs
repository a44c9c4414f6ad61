/*
 * Represents an error status row that adds nothing to the base fields. Serialize reads only those,
 * and Clone returns a shallow copy whose reference fields are shared.
 */
using System.IO;

public class ErrorStatus : DescObject {
    private static IErrorStatusFetcher mFetcher;

    public ErrorStatus() : base() {
    }

    public ErrorStatus(ErrorStatus origin) : base(origin) {
    }

    public static IErrorStatusFetcher ErrorStatusFetcher {
        get {
            return mFetcher;
        }
        set {
            if (mFetcher == null) {
                mFetcher = value;
            }
        }
    }

    public ErrorStatus Clone() {
        return this.MemberwiseClone() as ErrorStatus;
    }

    public override void Serialize(BinaryReader ios) {
        base.Serialize(ios);
    }
}
