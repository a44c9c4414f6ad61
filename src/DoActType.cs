/// <summary>
/// 物理操作类型
/// </summary>
public enum DoActType : byte
{
	OpenWin = 0,
	CloseWin,
	ActiveTask,
	AcceptTask,
	FinishTask,
	RejectTask,
	ShowChat,
	Touch,
	Drag,
	/// <summary>
	/// Max equals 9, the number of action kinds listed above it.
	/// </summary>
	Max,
}
