/// <summary>
/// 引导后续操作类型
/// </summary>
public enum GuideAction
{
	/// <summary>
	/// GuideClose, 0, is the default value.
	/// </summary>
	GuideClose = 0,
	DungeonMapSetMsg,
}
