/// <summary>
/// Multicast: handlers added with += run in order of subscription.
/// </summary>
public delegate void U3DTypeEventDelegate(U3DTypeEvent evt);

/// <summary>
/// An event from the channel SDK: its type and the data that came with it.
/// </summary>
public class U3DTypeEvent
{
    public SDKEventType evtType;
    public U3DTypeBaseData evtData;

    public U3DTypeEvent(SDKEventType type, U3DTypeBaseData data)
    {
        evtType = type;
        evtData = data;
    }
}
