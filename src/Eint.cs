/// <summary>
/// An int kept for a sensitive value such as a battle's stage; it converts to and from int.
/// </summary>
public struct Eint
{
    private readonly int mValue;

    public Eint(int value)
    {
        mValue = value;
    }

    public static implicit operator Eint(int value)
    {
        return new Eint(value);
    }

    public static implicit operator int(Eint value)
    {
        return value.mValue;
    }

    public override string ToString()
    {
        return mValue.ToString();
    }
}
