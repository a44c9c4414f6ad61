/// <summary>
/// Byte-backed steps of a role's action, numbered 0 to 3 by order.
/// </summary>
public enum RoleActionState : byte
{
	DoSkillAction,
	ShowDmg,
	ShowDesc,
	ShowBackAtk
}
