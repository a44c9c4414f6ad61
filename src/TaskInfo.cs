/*
 * Two byte enums tag task kinds and task progress states, each member carrying an EnumDesc
 * attribute with a Chinese label; values number from zero by order, so Rejected is 6.
 */
using UnityEngine;

/// <summary>
/// 任务类型枚举
/// </summary>
public enum TaskType : byte
{
    [EnumDesc("新手任务")]
    Newer,

    [EnumDesc("日常任务")]
    Daily,

    [EnumDesc("主线任务")]
    MainLine,

    [EnumDesc("支线任务")]
    Branch,
}

/// <summary>
/// 任务状态枚举
/// </summary>
public enum TaskStateType : byte
{
    [EnumDesc("未激活")]
    Inactive,

    [EnumDesc("不可领取")]
    Unacceptable,

    [EnumDesc("可领取")]
    Acceptable,

    [EnumDesc("待完成")]
    Completing,

    [EnumDesc("已完成、待领奖")]
    Finished,

    [EnumDesc("已奖励")]
    Rewarded,

    [EnumDesc("已废弃")]
    Rejected,
}
