	/// <summary>
	/// 战斗结果类型
	/// </summary>
public enum BattleResultType : byte
{
	[EnumDesc("战斗胜利")] Win = 0,
	[EnumDesc("战斗失败")] Fail,
	[EnumDesc("平局")] Equal,
	[EnumDesc("逃跑")] Escape,

	/// <summary>
	/// Max is 4, the number of result kinds listed above it.
	/// </summary>
	Max,
}

/// <summary>
/// 字符串描述的类型
/// </summary>
public enum BattleDescType
{
	self = 0,
	aim,
	loser,
	winner,
	dmg,
	backDmg,
	spell,
	duration,
	num,
	prom,
	max
}

/// <summary>
/// Says how many facing directions apply; the value is an index, so Eight is 3, not 8.
/// </summary>
public enum DirNumType : byte
{
	Two = 0,
	Four,
	Six,
	Eight,
}
