/// <summary>
/// Byte-backed; Number, 0, is the default value.
/// </summary>
public enum DemandTrueType : byte
{
    /// <summary>
    /// 一直满足要求
    /// </summary>
    Number = 0x00,

    /// <summary>
    /// 身上数值变化,符合才触发
    /// </summary>
    Delta,

    /// <summary>
    /// 第一次满足要求时触发
    /// </summary>
    Once,
}
