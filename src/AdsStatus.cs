/// <summary>
/// 广告状态
/// </summary>
public enum AdsStatus
{
    //平台回调
    Success = 0, //广告调用成功
    /// <summary>
    /// Any value above 0 means the ad call did not simply succeed.
    /// </summary>
    NoneAds = 1, //当前没有广告
    Pause = 2, //广告暂停
    Error = 3, //广告调用错误
}
