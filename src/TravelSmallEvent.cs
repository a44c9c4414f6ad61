/// <summary>
/// Minor travel event record; the event text is the Name.
/// </summary>
public class TravelSmallEvent : DescObject
{
    private static ITravelSmallEventFetcher mFetcher;

    public TravelSmallEvent()
    {

    }

    public TravelSmallEvent(TravelSmallEvent origin)
        : base(origin)
    {

    }

    public static ITravelSmallEventFetcher TravelSmallEventFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }
}
