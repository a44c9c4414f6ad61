/// <summary>
/// Multicast: handlers added with += run in order of subscription.
/// </summary>
public delegate void U3DTypeEventDelegate(U3DTypeEvent evt);
