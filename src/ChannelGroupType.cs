/// <summary>
/// Channel groups numbered from Self at zero; Max, at 11, equals the number of groups before it.
/// </summary>
public enum ChannelGroupType{
	Self = 0,
	YiJie,
	YingYongBao,
	OPPO,
	Bilibili,
	UC,
	HuaWei,
	Vivo,
	Mi,
	Viet,
	Qos,
	Max
}
