/// <summary>
/// Holds one guide flag, JustPassNewerMap, behind a plain property; Init does nothing.
/// </summary>
public class GuideAccessor
{
    public GuideAccessor()
    {

    }

    private bool mJustPassNewerMap;
    public bool JustPassNewerMap
    {
        get { return mJustPassNewerMap; }
        set { mJustPassNewerMap = value; }
    }

    public void Init()
    {
    }
}
