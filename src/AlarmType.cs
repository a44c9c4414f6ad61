/// <summary>
/// 报警类型
/// </summary>
public enum AlarmType
{
	/// <summary>
	/// None is 0, so a default-initialised value means no alarm.
	/// </summary>
	None = 0,
	LastTime = 1,
	Point = 2,
}
