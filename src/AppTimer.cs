using System;

/// <summary>
/// The game's clock: Unix time in milliseconds.
/// </summary>
public class AppTimer
{
    public static long CurTimeStampMsSecond
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
    }
}
