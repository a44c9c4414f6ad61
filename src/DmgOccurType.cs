/// <summary>
/// 伤害产生类型
/// </summary>
public enum DmgOccurType : byte
{
    LocalMin = 0,   //本地缺省伤害
    LNormal,        //本地普通
    LBackAtk,       //本地以攻代守

    /// <summary>
    /// The server values start at 3, after the three local ones, 0 to 2.
    /// </summary>
    ServerMin = 3,  //服务器缺省伤害
    SNormal,        //服务器普通伤害
    SBackAtk,       //服务器以攻代守伤害
}
