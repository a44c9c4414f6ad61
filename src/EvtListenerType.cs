public enum EvtListenerType
{
    /// <summary>
    /// The values are explicit, 0 to 8, each unique.
    /// </summary>
    ShowOfflineTime = 0,
	MapEventCanReward =1, //场景事件可领取
	ProductFinish = 2,//生产完成
	GuideModuleOpen = 3,//指引开启模块
	CanRetreat = 4 ,//撤退
	TravelNewSite=5,//游历新地点
	InventoryBadgeOpen =6,
	TravelNewEvent = 7,//游历有新事件
	FreshBadge=8, //刷新Badge状态
}
