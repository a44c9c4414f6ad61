/*
 * Extension method that maps each VipAddition to a limit from GameConstUtils, choosing the VIP or
 * the normal constant by isVip. For the two creator-exchange entries the limit is the length of
 * the matching cost array, so the allowed count equals the number of configured prices.
 */
using UnityEngine;

public static class VipAdditionExt
{
    public static int getValueByVip(this VipAddition ty,bool isVip)
    {
        switch (ty)
        {
            case VipAddition.MAX_PRESTIGE_TASK_NUM:
			    return isVip?GameConstUtils.max_prestige_task_num_vip:GameConstUtils.max_prestige_task_num;
		    case VipAddition.MAX_PRESTIGE_TASK_FREE_FRESH:
			    return isVip?GameConstUtils.max_prestige_task_free_fresh_vip:GameConstUtils.max_prestige_task_free_fresh;
			case VipAddition.MAX_TOWER_FAIL_NUM:
			    return isVip?GameConstUtils.max_tower_fail_num_vip:GameConstUtils.max_tower_fail_num;
		    case VipAddition.TIME_SPELL_LEARN:
			    return isVip?GameConstUtils.time_spell_learn_vip:GameConstUtils.time_spell_learn;
		    case VipAddition.MAX_ENDLESS_FAIL_NUM:
			    return isVip?GameConstUtils.max_endless_fail_num_vip:GameConstUtils.max_endless_fail_num;
		    case VipAddition.MAX_TRAIN_AVATAR_NUM:
			    return isVip?GameConstUtils.num_max_avatar_develop_vip:GameConstUtils.num_max_avatar_develop;
		    case VipAddition.MAX_CREATOR_EXCHANGE_DIAMOND_NUM:
			    // Each array presumably lists one price per exchange, and the length becomes the
			    // count: a three-entry array allows three exchanges.
			    return isVip?GameConstUtils.array_world_creator_need_diamond_vip.Length:GameConstUtils.array_world_creator_need_diamond.Length;
		    case VipAddition.MAX_CREATOR_EXCHANGE_CROSSGOLD_NUM:
			    return isVip?GameConstUtils.array_world_creator_need_cross_gold_vip.Length:GameConstUtils.array_world_creator_need_cross_gold.Length;
		    // Any VipAddition without a case yields 0, which reads as a limit of zero.
		    default:
		        return 0;      
        }
    }

}
