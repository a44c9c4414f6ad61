using System.IO;

/// <summary>
/// The shop purchase state pulled from the server (PullInfoType.ShopBuyInfo): whether it has been
/// pulled and when it goes stale.
/// </summary>
public class ShopAccessor
{
    public bool IsShopInit;

    /// <summary>
    /// Millisecond stamp after which the shop info is pulled again.
    /// </summary>
    public long NextRefreshTime;

    /// <summary>
    /// Reads the next refresh stamp (int64) and marks the shop info as pulled.
    /// </summary>
    public void ReadFrom(BinaryReader ios)
    {
        NextRefreshTime = ios.ReadInt64();
        IsShopInit = true;
    }
}
