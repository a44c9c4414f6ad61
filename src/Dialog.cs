/// <summary>
/// Dialogue record; the text is the Name.
/// </summary>
public class Dialog : DescObject
{
    private static IDialogFetcher mFetcher;

    public Dialog()
    {

    }

    public Dialog(Dialog origin)
        : base(origin)
    {

    }

    public static IDialogFetcher DialogFetcher
    {
        get
        {
            return mFetcher;
        }
        // Only the first non-null fetcher assigned is kept; once one is set, any later assignment,
        // null or not, leaves it unchanged.
        set
        {
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }
}
