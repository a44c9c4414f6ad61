public enum AnimationType
{
    /// <summary>
    /// 本地位置
    /// </summary>
    LocalPosition = 0,
    /// <summary>
    /// 本地旋转
    /// </summary>
    LocalRotation,
    /// <summary>
    /// 本地缩放
    /// </summary>
    LocalScale,
    /// <summary>
    /// 颜色
    /// </summary>
    Color,
    /// <summary>
    /// 宽高
    /// </summary>
    WidthAndHeight,
    /// <summary>
    /// 世界位置
    /// </summary>
    WorldPosition,
    /// <summary>
    /// ShaderAniParam
    /// </summary>
    ShaderAniParam,
    /// <summary>
    /// AnchoredPosition sits before Alpha, so adding an entry here shifts Alpha's value.
    /// </summary>
    AnchoredPosition,
    /// <summary>
    /// 透明度动画
    /// </summary>
    Alpha
}
