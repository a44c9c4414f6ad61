/// <summary>
/// Byte enums for a PVE battle unit's role and an NPC's state.
/// </summary>
public enum PVEHeroType : byte
{
    None = 0, //不是PVE战斗中的战斗单位
    Player = 1,
    Monster = 2,
    Child = 3,
    Avatar = 4,
    SelfGhost = 5,
}

public enum NpcStatus : byte
{
	Disable = 0,
	Enable = 1,
	Dead = 2,
}
