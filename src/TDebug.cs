/// <summary>
/// The game's log. Tables load on worker threads, so every call goes through one lock to the
/// engine's log.
/// </summary>
public class TDebug
{
    private static readonly object mLock = new object();

    public static void Log(object message)
    {
        lock (mLock)
        {
            UnityEngine.Debug.Log(message);
        }
    }

    public static void LogFormat(string format, params object[] args)
    {
        Log(string.Format(format, args));
    }

    public static void LogWarning(object message)
    {
        lock (mLock)
        {
            UnityEngine.Debug.LogWarning(message);
        }
    }

    public static void LogError(object message)
    {
        lock (mLock)
        {
            UnityEngine.Debug.LogError(message);
        }
    }

    public static void LogErrorFormat(string format, params object[] args)
    {
        LogError(string.Format(format, args));
    }
}
