/// <summary>
/// Flat attribute bonuses of a hero, one sum per PromType.
/// </summary>
public class HeroAttachNum
{
    private readonly int[] mValues = new int[(int)PromType.PoisonDmgDec + 1];

    public void Attach(PromType ty, int num)
    {
        mValues[(int)ty] += num;
    }

    /// <summary>Adds the other's sums to these, or takes them away when isAdd is false.</summary>
    public void Combine(HeroAttachNum other, bool isAdd)
    {
        for (int i = 0; i < mValues.Length; i++)
        {
            mValues[i] += isAdd ? other.mValues[i] : -other.mValues[i];
        }
    }
}
