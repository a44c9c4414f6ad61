public enum CreatRoleEnum
{
	/// <summary>
	/// CreatRole is 0, the default value; the rebirth kinds are 1 and 2.
	/// </summary>
	CreatRole = 0,
	Rebirth = 1,  //重投胎
	ReinBirth =2  //轮回
}
