/// <summary>
/// The device's local notifications (Android). It exists only where the device offers them; a
/// console has none, so Instance stays null here.
/// </summary>
public class LocalNotificationMgr
{
    public static LocalNotificationMgr Instance { get; private set; }

    public void RegisterMsgNotify()
    {
    }
}
