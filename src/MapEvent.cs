using System.IO;

/// <summary>
/// Map event record.
/// </summary>
public class MapEvent : DescObject
{
    private static IMapEventFetcher mFetcher;

    public MapEvent()
    {

    }

    public MapEvent(MapEvent origin)
        : base(origin)
    {
    }

    public static IMapEventFetcher MapEventFetcher
    {
        get { return mFetcher; }
        // Only the first non-null fetcher is kept; every later set is ignored.
        set
        {
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    /// <summary>
    /// Reads no fields beyond the ones DescObject reads.
    /// </summary>
    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
    }

}
