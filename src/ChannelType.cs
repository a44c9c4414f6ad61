/// <summary>
/// The values are implicit: System 0, World 1, Sect 2.
/// </summary>
public enum ChannelType
{
	/// <summary>
	/// 系统
	/// </summary>
	System,
	
	/// <summary>
	/// 世界
	/// </summary>
	World,
	
	/// <summary>
	/// 门派
	/// </summary>
	Sect,
}
