/// <summary>
/// Info type enumeration that holds only a None value of zero.
/// </summary>
public enum AvatarRaceInfoType
{
	None = 0,
}
