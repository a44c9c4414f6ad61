/// <summary>
/// Kinds of saved preferences; RolePos, at zero, is the only one.
/// </summary>
public enum PrefsSaveType
{	
	RolePos,
}
