public enum NotifyType
{
	/// <summary>
	/// None is -1, so ZazenFinish is 0 and an unset field reads as ZazenFinish.
	/// </summary>
	None = -1,
	ZazenFinish,			//禅修
	RetreatFinish,			//闭关
	/// <summary>
	/// Max equals the count of real kinds (2 here); keep it last.
	/// </summary>
	Max
}
