/*
 * Kinds of opening spell input, with None as the zero default.
 */
using UnityEngine;

public enum PrepareSpellType
{
    None = 0,
    PlayerStart = 1,    // 玩家开始的起手
    PlayerNext = 2,     // 玩家换的可输入
}
