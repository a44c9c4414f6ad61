/*
 * Byte-backed kinds from None at zero; implicit values follow order, so PoisonDmgDec is 33 and
 * inserting a member shifts later values.
 */
using UnityEngine;

public enum PromType : byte
{
    None = 0,
    Str,
    Mana,
    Mind,
    Con,
    Vit,
    Luk,
    Hp,
    Mp,
    Attack,
    DefPhysical,
    DefMagic,
    Hit,
    Dodge,
    Crit,
    Resilience,
    CritRate,
    Tough,
    Block,
    Broken,
    DmgInc,
    DmgDec,
    YinDmgInc,
    YinDmgDec,
    YangDmgInc,
    YangDmgDec,
    IceDmgInc,
    IceDmgDec,
    FireDmgInc,
    FireDmgDec,
    ThunderDmgInc,
    ThunderDmgDec,
    PoisonDmgInc,
    PoisonDmgDec
}
