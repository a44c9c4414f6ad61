using System.IO;

/// <summary>
/// Journey record: the journey's name and its story text.
/// </summary>
public class Travel : DescObject
{
    private static ITravelFetcher mFetcher;

    private string mPlot;

    public Travel()
    {

    }

    public Travel(Travel origin)
        : base(origin)
    {
        this.mPlot = origin.mPlot;
    }

    public static ITravelFetcher TravelFetcher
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

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mPlot = NetUtils.ReadUTF(ios);
    }

    /// <summary>
    /// The story, its lines separated by the two characters \n; see LobbyDialogue.RemoveN.
    /// </summary>
    public string Plot
    {
        get { return mPlot; }
    }
}
