using UnityEngine;


//用户类型
public enum TGTUserType
{
	TGTTypeAnonymous		= 0,//匿名用户
	TGTTypeRegistered		= 1//注册用户
}

//用户性别
public enum TGTUserSex
{
	/// <summary>
	/// An unset field is 0, male, not TGTSexUnknown (2).
	/// </summary>
	TGTSexMale			= 0,//男	
	TGTSexFemale		= 1,//女	
	TGTSexUnknown		= 2//未知	
}
