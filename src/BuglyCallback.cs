using UnityEngine;

/// <summary>
/// Abstract base for handlers that receive Unity log messages: the condition, the stack trace and
/// the LogType.
/// </summary>
public abstract class BuglyCallback
{
    public abstract void OnApplicationLogCallbackHandler(string condition, string stackTrace, LogType type);
}
