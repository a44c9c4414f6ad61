/// <summary>
/// Progress in one travel event, holding the event id and the count of finished small events; the
/// copy constructor duplicates both.
/// </summary>
public class TravelEventProgress
{
	public TravelEventProgress(TravelEventProgress origin)
	{
		this.TravelEventID = origin.TravelEventID;
		this.FinishSmallEventNum = origin.FinishSmallEventNum;
	}

	public TravelEventProgress()
	{
	}

	public int TravelEventID;

	public int FinishSmallEventNum;
}
