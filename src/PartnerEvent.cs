using System.IO;

/// <summary>
/// Partner visit event record: an id and a name.
/// </summary>
public class PartnerEvent : DescObject
{
    private static IPartnerEventFetcher mFetcher;

    public PartnerEvent()
    {

    }

    /// <summary>
    /// Has no fields of its own; the copy relies on the base constructor alone.
    /// </summary>
    public PartnerEvent(PartnerEvent origin)
        : base(origin)
    {

    }

    public static IPartnerEventFetcher PartnerEventFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            // Only the first non-null fetcher sticks; later assignments are ignored silently.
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
}
