/// <summary>
/// 关闭窗口类型
/// </summary>
public enum CloseWinType
{
    /// <summary>
    /// Disable is 0, the default value.
    /// </summary>
    Disable,
    Destroy
}
