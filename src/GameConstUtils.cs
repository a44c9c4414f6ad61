using System;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Game constants, one static field per row of the GameConst table (the row's Name is the field
/// name). Times are in milliseconds. Init fills them once the tables are loaded.
/// </summary>
public class GameConstUtils
{
    public static bool passport_find_account;

    public static int NUM_RACE_CHALLENGE_FOUR_BATTLE;
    public static int companion_assem_consume_diamond;
    public static int companion_event_max_num;
    public static int companion_event_time_interval;
    public static int companion_event_time_interval_vip;
    public static int companion_recruit_max_num;
    public static int companion_recruit_time_interval;
    public static int companion_recruit_time_interval_vip;
    public static int id_cross_city_npc_monster;
    public static int id_cross_shop;
    public static int id_idle_spell;
    public static int id_nimbus_worm_san_shi;
    public static int id_normal_attack_spell;
    public static int id_race_champion_title;
    public static int id_sect_race_default_hero;
    public static int max_challenge_self_fail_num;
    public static int max_city_battle_round_over;
    public static int max_cross_child_group_member;
    public static int max_cross_child_knockout_num;
    public static int max_endless_fail_num;
    public static int max_endless_fail_num_vip;
    public static int max_gold;
    public static int max_grade_race_challenge_num;
    public static int max_partner_score;
    public static int max_potential;
    public static int max_prestige_task_free_fresh;
    public static int max_prestige_task_free_fresh_vip;
    public static int max_prestige_task_num;
    public static int max_prestige_task_num_vip;
    public static int max_recover_visit_num;
    /// <summary>
    /// Filled by ConfigHelper from the ReinTalent table (its layer count); GameConst has no row.
    /// </summary>
    public static int max_rein_talent_layer;
    public static int max_round_avatar_eight;
    public static int max_sect_race_challenge_num;
    public static int max_tower_fail_num;
    public static int max_tower_fail_num_vip;
    public static int max_zazen_time;
    public static int module_buyexp;
    public static int module_camp_prestige;
    public static int module_compensate;
    public static int module_fairy_map;
    public static int module_format;
    public static int module_godhood;
    public static int module_pvp_res_map;
    public static int module_rein_rebirth;
    public static int name_cross_city_npc;
    public static int num_breakout_race_daily_battle;
    public static int num_buyexp_diamond;
    public static int num_child_prom_start;
    public static int num_diamond_change_cross_player;
    public static int num_diamond_child_travel_cost;
    public static int num_eight_race_daily_battle;
    public static int num_max_avatar_develop;
    public static int num_max_avatar_develop_vip;
    public static int num_offset_compensate;
    public static int num_res_map_enter;
    public static int num_time_child_travel_cost;
    public static int num_visit_recover_time;
    public static int percent_child_travel_diamond;
    public static int percent_vip_income_addition;
    public static int ratio_cross_city_join_cd;
    public static int rein_reset_consume_diamond;
    public static int sage_boss_add_challenge_num;
    public static int sage_boss_start_challenge_num;
    public static int sage_reward_max_time;
    public static int sage_reward_min_time;
    public static int time_child_travel_can_finish;
    public static int time_common_chat_cd;
    public static int time_cross_king_entry_add_challenge_num;
    public static int time_rule_pos_unlock;
    public static int time_sect_chat_cd;
    public static int time_spell_learn;
    public static int time_spell_learn_vip;
    public static int time_world_creator_exchange_free;
    public static int time_world_creator_exchange_free_vip;
    public static int world_creator_exchange_free_max;
    public static int world_creator_map_grid_max;
    public static int world_creator_map_line;
    public static int world_creator_need_gold;
    public static int world_creator_need_potential;
    public static int world_creator_open_level;

    /// <summary>
    /// This is parsed as Int64, so it may hold values beyond the range the int fields accept.
    /// </summary>
    public static long time_rebirth_cool;

    /// <summary>
    /// Arrays start empty rather than null, so a field without a row still has Length 0.
    /// </summary>
    public static int[] array_cross_server_statis_score = new int[0];
    public static int[] array_cross_solo_level = new int[0];
    public static int[] array_exchange_gold = new int[0];
    public static int[] array_sect_race_challenge_cost = new int[0];
    public static int[] array_world_creator_need_cross_gold = new int[0];
    public static int[] array_world_creator_need_cross_gold_vip = new int[0];
    public static int[] array_world_creator_need_diamond = new int[0];
    public static int[] array_world_creator_need_diamond_vip = new int[0];
    public static int[] arry_level_distribute = new int[0];
    public static int[] arry_level_soul_proficiency = new int[0];
    public static int[] arry_max_soul_proficiency = new int[0];
    public static int[] num_cross_king_entry_challenge_num = new int[0];
    public static int[] sage_boss_challenge_diamond = new int[0];
    public static int[] time_double_race_group_battle = new int[0];
    public static int[] time_double_race_knockout_battle = new int[0];

    /// <summary>
    /// String items keep their spaces, since Parse returns strings before trimming.
    /// </summary>
    public static string[] array_king_race_vs_group_lose_0 = new string[0];
    public static string[] array_king_race_vs_group_lose_1 = new string[0];
    public static string[] array_king_race_vs_group_lose_2 = new string[0];
    public static string[] array_king_race_vs_group_lose_3 = new string[0];
    public static string[] array_king_race_vs_group_lose_4 = new string[0];
    public static string[] array_king_race_vs_group_lose_5 = new string[0];
    public static string[] array_king_race_vs_group_lose_6 = new string[0];
    public static string[] array_king_race_vs_group_lose_7 = new string[0];
    public static string[] array_king_race_vs_group_win_0 = new string[0];
    public static string[] array_king_race_vs_group_win_2 = new string[0];
    public static string[] array_king_race_vs_group_win_4 = new string[0];
    public static string[] array_king_race_vs_group_win_6 = new string[0];

    /// <summary>
    /// Sets each field from its GameConst row, parsed by the field's type: arrays from
    /// `|`-separated items, bool from 1/0 or true/false. A field without a row keeps its value.
    /// </summary>
    public static void Init()
    {
        // The field name is the lookup key. Renaming a field, even a misspelt one such as
        // arry_level_distribute, stops it from loading, and it keeps its default without any
        // error.
        foreach (FieldInfo field in typeof(GameConstUtils).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            GameConst row = GameConst.GameConstFetcher.GetGameConstNoCopy(field.Name);
            if (row != null)
            {
                // Text that does not parse makes Parse throw, and Init stops there, leaving the
                // fields not yet reached unset.
                field.SetValue(null, Parse(field.FieldType, row.Value));
            }
        }
    }

    private static object Parse(Type type, string text)
    {
        if (type.IsArray)
        {
            // Empty text gives an empty array rather than one empty item, which an int element
            // could not parse. Example: "3|5|8" for int[] gives {3, 5, 8}.
            string[] items = text.Length == 0 ? new string[0] : text.Split('|');
            Array array = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                // Each item is parsed with the element type, so int items are trimmed: "3| 5"
                // gives {3, 5}.
                array.SetValue(Parse(type.GetElementType(), items[i]), i);
            }
            return array;
        }
        if (type == typeof(string))
        {
            return text;
        }
        // Trimming comes after the string case so string values keep their surrounding spaces.
        text = text.Trim();
        if (type == typeof(bool))
        {
            // Any other text, such as "2" or "yes", gives false.
            return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
        // InvariantCulture keeps parsing the same under every device locale. Text outside the
        // target range, such as "3000000000" for an int, throws OverflowException.
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
