/// <summary>
/// 窗口层级
/// </summary>
public enum DepthType
{
    /// <summary>
    /// 地板窗口
    /// </summary>
    FloorWindow,
    /// <summary>
    /// 普通窗口
    /// </summary>
    NormalWindow,
    /// <summary>
    /// 顶级窗口
    /// </summary>
    TopWindow,
    /// <summary>
    /// 顶级战斗窗口
    /// </summary>
    TopBattleWindow,
    /// <summary>
    /// 覆盖窗口
    /// </summary>
    OverlayWindow
}
