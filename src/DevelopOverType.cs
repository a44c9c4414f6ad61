using UnityEngine;

public enum DevelopOverType
{
	/// <summary>
	/// None is 0; the other states follow in order, 1 to 3.
	/// </summary>
	None = 0,
	Dead,  //死亡
	WaitFinish,  //等待结算
	Finish,  //已经结算
}
