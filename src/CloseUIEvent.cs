/// <summary>
/// 动态窗口事件
/// </summary>
public enum CloseUIEvent
{
    /// <summary>
    /// The values are implicit, from None 0 to HideCurrent 3.
    /// </summary>
    None,
    CloseAll,       //打开一个显示窗口，关闭当前所有窗口
    CloseCurrent,   //打开一个显示窗口，关闭当前窗口
    HideCurrent,     //打开一个显示窗口，不关闭当前窗口
}
