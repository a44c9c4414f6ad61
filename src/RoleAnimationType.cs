/// <summary>
/// Role animation kinds numbered by order: atk 0, color 1, scale 2.
/// </summary>
public enum RoleAnimationType
{
	atk,
	color,
	scale,
}
