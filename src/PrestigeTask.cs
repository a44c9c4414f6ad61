using System.IO;

/// <summary>
/// Reputation task record.
/// </summary>
public class PrestigeTask : DescObject
{
    private static IPrestigeTaskFetcher mFetcher;

    public PrestigeTask()
    {

    }

    /// <summary>
    /// Has no fields of its own; the base copy holds everything.
    /// </summary>
    public PrestigeTask(PrestigeTask origin)
        : base(origin)
    {
    }

    public static IPrestigeTaskFetcher PrestigeTaskFetcher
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

}
