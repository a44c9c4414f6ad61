using UnityEngine;

public class SectNoticeAccessor : DescObject
{

    /// <summary>
    /// 发布者昵称
    /// </summary>
    public string PlayerName;

    /// <summary>
    /// 设置时间
    /// </summary>
    public long SetTime;

    /// <summary>
    /// 内容
    /// </summary>
    public string Content;

    /// <summary>
    /// 下次刷新时间
    /// </summary>
    public long NextFreshTime;

    /// <summary>
    /// Fixed cooldown of 10000 between notice refreshes. There is no setter, so callers cannot
    /// change it.
    /// </summary>
    public static long FreshCD { get { return mFreshCD; } }

    private static long mFreshCD = 10000;
}
