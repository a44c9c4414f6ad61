/*
 * Title record with no fields of its own: Serialize reads nothing beyond what DescObject reads,
 * and the copy constructor copies only base fields.
 */
using System.IO;

/// <summary>
/// Title record: an id and the title's display name.
/// </summary>
public class Title : DescObject
{
    private static ITitleFetcher mFetcher;

    public Title()
    {

    }

    public Title(Title origin)
        : base(origin)
    {

    }

    public static ITitleFetcher TitleFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            // After a non-null fetcher is set, every later assignment is ignored.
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
