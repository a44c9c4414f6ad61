using System.IO;

/// <summary>
/// Recharge record: a store product, either a plain purchase or the month card.
/// </summary>
public class Recharge : DescObject
{
    public enum RechargeType
    {
        Normal = 0,
        Month = 1,
    }

    private static IRechargeFetcher mFetcher;

    private RechargeType mType;
    private string mProductID;

    public Recharge()
    {

    }

    public Recharge(Recharge origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mProductID = origin.mProductID;
    }

    public static IRechargeFetcher RechargeFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            // Only the first non-null fetcher sticks; later assignments are ignored.
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        // The cast makes no check, so a byte other than 0 or 1 gives an unnamed RechargeType.
        mType = (RechargeType)ios.ReadByte();
        // The product id follows the type byte; swapping these reads breaks the layout.
        mProductID = NetUtils.ReadUTF(ios);
    }

    public RechargeType Type
    {
        get
        {
            return mType;
        }
    }

    public string ProductID
    {
        get
        {
            return mProductID;
        }
    }
}
