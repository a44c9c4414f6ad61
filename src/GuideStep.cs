using System.IO;

/// <summary>
/// Guide step record, looked up by its step number.
/// </summary>
public class GuideStep : DescObject
{
    private static IGuideStepFetcher mFetcher;

    private int mStep;

    public GuideStep()
    {

    }

    public GuideStep(GuideStep origin)
        : base(origin)
    {
        this.mStep = origin.mStep;
    }

    public static IGuideStepFetcher GuideStepFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            // Only the first non-null fetcher is kept.
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        // The step number is the one Int32 after the base fields, so it must be read after
        // base.Serialize.
        mStep = ios.ReadInt32();
    }

    public int Step
    {
        get
        {
            return mStep;
        }
    }
}
