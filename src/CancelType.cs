/// <summary>
/// 取消类型
/// </summary>
public enum CancelType
{
    /// <summary>
    /// 玩家点击取消
    /// </summary>
    Click = 0, //玩家点击取消
    /// <summary>
    /// 操作完成取消
    /// </summary>
    Finish = 1, //操作完成取消
}
