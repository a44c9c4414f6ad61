/// <summary>
/// Spell source record; the Name says where a spell is obtained.
/// </summary>
public class SpellObtain : DescObject
{
    private static ISpellObtainFetcher mFetcher;

    public SpellObtain()
    {

    }

    public SpellObtain(SpellObtain origin)
        : base(origin)
    {

    }

    public static ISpellObtainFetcher SpellObtainFetcher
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
