/// <summary>
/// 服务器连接类型
/// </summary>
public enum ConnectServerType
{
    /// <summary>
    /// 无
    /// </summary>
    None,

    /// <summary>
    /// 游戏服务器
    /// </summary>
    Game,

    /// <summary>
    /// 通行证服务器
    /// </summary>
    Passport,
}
