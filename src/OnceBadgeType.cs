/*
 * One-time badge kinds numbered from zero by order, so inserting shifts later values.
 */
using UnityEngine;

public enum OnceBadgeType
{
    NewTravel,

    NewDungeonMap,

    NewAuxSkill,

    NewRecipe,

    OpenActivity_PVP,

    OpenActivity_Tower,

    OpenPrestigeTask,

    OpenMarket,

    NewMail,

    NewPet,

    NewSpell,

    CaveCanLevelUp, //洞府小红点
    GodChange,
}
