/// <summary>
/// 关闭窗口操作类型
/// </summary>
public enum CloseActionType
{
    /// <summary>
    /// 打开下一个窗口并隐藏自己
    /// </summary>
    None,       //打开下一个窗口
    /// <summary>
    /// 同None
    /// </summary>
    OpenHide,             //先设置下一个出现在自己之下,然后隐藏自己
    /// <summary>
    /// 当前窗口，不关闭子窗口
    /// </summary>
    NotCloseChild
}
