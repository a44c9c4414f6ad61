using System.Numerics;

/// <summary>
/// A whole number of any size, read from its digits in a given radix (the server sends bit sets
/// as decimal text).
/// </summary>
public class TBigInteger
{
    private readonly BigInteger mValue;

    /// <summary>Digits 0-9 then letters a-z (either case) for radixes above ten.</summary>
    public TBigInteger(string digits, int radix)
    {
        foreach (char c in digits.ToLowerInvariant())
        {
            mValue = mValue * radix + (c <= '9' ? c - '0' : c - 'a' + 10);
        }
    }
}
