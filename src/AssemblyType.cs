/// <summary>
/// None is 0, the default when no assembly type is set.
/// </summary>
public enum AssemblyType
{
    /// <summary>
    /// 空类型
    /// </summary>
    None,
    /// <summary>
    /// 反射
    /// </summary>
    Reflect,
    /// <summary>
    /// Ilr
    /// </summary>
    Ilr
}
