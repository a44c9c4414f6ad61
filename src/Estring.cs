/// <summary>
/// A string kept for a sensitive value such as a password; it converts to and from string.
/// </summary>
public struct Estring
{
    private readonly string mValue;

    public Estring(string value)
    {
        mValue = value;
    }

    public static implicit operator Estring(string value)
    {
        return new Estring(value);
    }

    public static implicit operator string(Estring value)
    {
        return value.ToString();
    }

    public override string ToString()
    {
        return mValue ?? string.Empty;
    }
}
