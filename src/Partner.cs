using System.IO;

/// <summary>
/// Partner NPC record: an id and a display name.
/// </summary>
public class Partner : DescObject
{
    private static IPartnerFetcher mFetcher;

    public Partner()
    {

    }

    /// <summary>
    /// Has no fields of its own; the base copy holds everything.
    /// </summary>
    public Partner(Partner origin)
        : base(origin)
    {

    }

    public static IPartnerFetcher PartnerFetcher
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
    }
}
