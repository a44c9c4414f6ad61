public enum CrossActivityType
{
	/// <summary>
	/// None is 0; the cross-server activities are 1 to 3.
	/// </summary>
	None = 0,

	CrossCity = 1,  //跨服城战
	CrossBoss = 2,  //跨服troll
	CrossChampion = 3,  //跨服擂台赛
}
