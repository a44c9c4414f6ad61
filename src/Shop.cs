using System.IO;

/// <summary>
/// Shop record.
/// </summary>
public class Shop : DescObject
{
    private static IShopFetcher mFetcher;

    public Shop()
    {

    }

    public Shop(Shop origin)
        : base(origin)
    {
    }

    public static IShopFetcher ShopFetcher
    {
        get { return mFetcher; }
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
    }

    /// <summary>
    /// CrossShop is the only value, so it is 0.
    /// </summary>
    public enum ShopType
    {
        CrossShop,
    }
}
