/// <summary>
/// 伤害结果类型,范围0~15
/// </summary>
public enum DmgResultType : byte
{
    /// <summary>
    /// HpDmgMin to HpDmgMax, 0 to 5, bracket the HP damage results.
    /// </summary>
    HpDmgMin = 0,   //生命伤害最小
    HpDmgNormal,    //生命伤害普通
    HpDmgBlock,     //生命伤害格挡
    HpDmgMiss,      //生命伤害闪避
    HpDmgCrit,      //生命伤害暴击
    HpDmgMax,       //生命伤害最大
    MpDmgNormal,    //魔法伤害普通
    HpCureNormal,   //生命治疗普通
    MpCureNormal,   //魔法治疗普通,放在最后
}
