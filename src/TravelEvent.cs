/// <summary>
/// Travel event record; the event text is the Name.
/// </summary>
public class TravelEvent : DescObject
{
    private static ITravelEventFetcher mFetcher;

    public TravelEvent()
    {

    }

    public TravelEvent(TravelEvent origin)
        : base(origin)
    {

    }

    public static ITravelEventFetcher TravelEventFetcher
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
