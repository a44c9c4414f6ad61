using UnityEngine;

public class CompensateAccessor : DescObject
{

    /// <summary>
    /// Starts as an empty instance, not null, so it can be read before any data arrives.
    /// </summary>
    public NetRankBotting.OtherRoleInfo ChampionPlayer = new NetRankBotting.OtherRoleInfo();

    /// <summary>
    /// 分仓上一届冠军信息
    /// </summary>
    public string RaceChampionMsg;

    // 下次刷新时间
    public long NextRefreshTime;

    public void ResetNextRefreshTime()
    {
        // Schedules the next refresh 60000 after the current millisecond timestamp.
        NextRefreshTime = AppTimer.CurTimeStampMsSecond + 60000;
    }

    public bool IsInit;
    /// <summary>
    /// 赛后经验购买是否已经购买
    /// </summary>
    public bool IsBuyExp;

    /// <summary>
    /// 是否领取过找回钻石
    /// </summary>
    public bool IsGetDistributeDiamond;

    /// <summary>
    /// 是否可以领取应补钻石
    /// </summary>
    public bool CanGetDiamond = false;
    /// <summary>
    /// 应补钻石数量
    /// </summary>
    public long DistributeDiamond;

    /// <summary>
    /// 钻石配额
    /// </summary>
    public int AccumulateDiamond;

    /// <summary>
    /// 可领取补偿开始时间
    /// </summary>
    public long StartGetRewardTime;

    /// <summary>
    /// 补偿可领取截止日期
    /// </summary>
    public long EndGetRewardTime;
    /// <summary>
    /// 补偿数据下次刷新时间
    /// </summary>
    public long NextFreshTime;
    /// <summary>
    /// 补偿数据是否初始化
    /// </summary>
    public bool IsDistributeInit = false;
}
