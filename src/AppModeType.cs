/// <summary>
/// The values are implicit: Release 0, KeepOrigin 1, FullDebug 2.
/// </summary>
public enum AppModeType
{
    /// <summary>
    /// 发行版
    /// </summary>
    Release,
    /// <summary>
    /// 保留原始属性
    /// </summary>
    KeepOrigin,
    /// <summary>
    /// 调试模式
    /// </summary>
    FullDebug
}
