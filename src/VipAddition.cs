public enum VipAddition
{
	/// <summary>
	/// Implicit values 0 to 7 by declaration order; append to keep existing numbers.
	/// </summary>
	MAX_PRESTIGE_TASK_NUM,				//最大声望任务数
	MAX_PRESTIGE_TASK_FREE_FRESH,		//声望任务每日免费刷新次数
	MAX_TOWER_FAIL_NUM,					//无尽塔免费复活次数
	TIME_SPELL_LEARN,					//连续学习法术的时间
	MAX_TRAIN_AVATAR_NUM,				//最大同时修炼的Avatar数量
	MAX_ENDLESS_FAIL_NUM,				//最大无限闯关失败次数
    MAX_CREATOR_EXCHANGE_DIAMOND_NUM,	//最大创建者兑换钻石次数
    MAX_CREATOR_EXCHANGE_CROSSGOLD_NUM,	//最大创建者兑换魔宝次数
}
