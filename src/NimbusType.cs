using UnityEngine;

public enum NimbusType
{
    /// <summary>
    /// None is 0, so an unset field reads as None; the others follow as 1 to 4.
    /// </summary>
    None = 0,
    QingLong,//青龙
    ZhuQue,//朱雀
    BaiHu,//白虎
    XuanWu,//玄武
}
