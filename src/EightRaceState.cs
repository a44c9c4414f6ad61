	/// <summary>
	///  赛事状态
	/// </summary>
public enum EightRaceState
{
	None = 0,
	[EnumDesc("八进四")]
	Eight,
	[EnumDesc("半决赛")]
	Four,
	[EnumDesc("总决赛")]
	Final,
	/// <summary>
	/// FinalEnd has no description attribute, unlike the three match rounds.
	/// </summary>
	FinalEnd,
}
