/// <summary>
/// Editor is -1; the built targets are 0 to 2.
/// </summary>
public enum EnviormentType
{
    /// <summary>
    /// 编辑器
    /// </summary>
    Editor = -1,
    /// <summary>
    /// 单机版
    /// </summary>
    Standalone = 0,
    /// <summary>
    /// 安卓平台
    /// </summary>
    Android = 1,

    /// <summary>
    /// Ios 平台
    /// </summary>

    iOS = 2,


}
