using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Display helpers shared by screens and records; the number ones also read as extensions.
/// </summary>
public static class TUtility
{
    public static readonly Color Color_Tab_Select = new Color(254 / 255f, 199 / 255f, 69 / 255f);
    public static readonly Color Color_Btn_Disable = Color.grey;

    /// <summary>Quality 0 white, then green, blue, purple, orange and red.</summary>
    private static readonly string[] QualityColors = { "ffffffff", "3ee63eff", "3fa8ffff", "c050ffff", "ff9a2eff", "ff3b3bff" };

    /// <summary>The text coloured for its quality; a quality outside the range gets the nearest colour.</summary>
    public static string GetTextByQuality(string text, int quality)
    {
        int index = Mathf.Clamp(quality, 0, QualityColors.Length - 1);
        return string.Format("<color=#{0}>{1}</color>", QualityColors[index], text);
    }

    /// <summary>Adds the value to the soul's entry, making it when missing.</summary>
    public static void AddPutSoulDict(Dictionary<Soul.SoulType, int> dict, Soul.SoulType soulType, int value)
    {
        if (dict.ContainsKey(soulType))
        {
            dict[soulType] += value;
        }
        else
        {
            dict.Add(soulType, value);
        }
    }

    /// <summary>A Unix time in milliseconds as a Beijing date and time.</summary>
    public static DateTime ConvertToDateTime(long timeStampMs)
    {
        return DateTimeOffset.FromUnixTimeMilliseconds(timeStampMs).ToOffset(TimeSpan.FromHours(8)).DateTime;
    }

    private const string ChineseDigits = "零一二三四五六七八九";
    private static readonly string[] ChineseUnits = { "", "十", "百", "千" };

    /// <summary>The name of each attribute, indexed by PromType.</summary>
    private static readonly string[] AttrNames =
    {
        string.Empty, "力量", "法力", "心神", "体魄", "耐力", "气运", "生命", "法力值", "攻击",
        "物防", "法防", "命中", "闪避", "暴击", "韧性", "暴伤", "坚韧", "格挡", "破击",
        "伤害加成", "伤害减免", "阴伤加成", "阴伤减免", "阳伤加成", "阳伤减免", "冰伤加成", "冰伤减免",
        "火伤加成", "火伤减免", "雷伤加成", "雷伤减免", "毒伤加成", "毒伤减免",
    };

    /// <summary>
    /// A number shown short: from ten thousand in 万 and from a hundred million in 亿, with up to
    /// two decimals (25000 is 2.5万); smaller numbers as they are.
    /// </summary>
    public static string GetLargerNumStr(this int num)
    {
        if (Math.Abs(num) >= 100000000)
        {
            return (num / 100000000f).ToString("0.##") + "亿";
        }
        if (Math.Abs(num) >= 10000)
        {
            return (num / 10000f).ToString("0.##") + "万";
        }
        return num.ToString();
    }

    /// <summary>
    /// A number from 0 to 9999 in lower-case Chinese numerals, as ranks and rounds are read: 3 is
    /// 三, 10 is 十, 12 is 十二, 105 is 一百零五. Other numbers stay in digits.
    /// </summary>
    public static string GetRankNumStrLower(int num)
    {
        if (num < 0 || num > 9999)
        {
            return num.ToString();
        }
        if (num == 0)
        {
            return "零";
        }
        string digits = num.ToString();
        var sb = new StringBuilder();
        bool zeroBefore = false;
        for (int i = 0; i < digits.Length; i++)
        {
            int digit = digits[i] - '0';
            int unit = digits.Length - 1 - i;
            if (digit == 0)
            {
                zeroBefore = true;
                continue;
            }
            if (zeroBefore)
            {
                sb.Append(ChineseDigits[0]);
                zeroBefore = false;
            }
            // A leading ten is read 十, not 一十.
            if (digit != 1 || unit != 1 || i != 0)
            {
                sb.Append(ChineseDigits[digit]);
            }
            sb.Append(ChineseUnits[unit]);
        }
        return sb.ToString();
    }

    /// <summary>A group letter: 1 is A, 2 is B.</summary>
    public static char NumberToChar(int num)
    {
        return (char)('A' + num - 1);
    }

    /// <summary>A span in milliseconds as years of 365 days and days, e.g. 1年3天 or 12天.</summary>
    public static string GetYearDayStr(long timeMs)
    {
        long days = timeMs / 86400000L;
        return days >= 365 ? string.Format("{0}年{1}天", days / 365, days % 365) : string.Format("{0}天", days);
    }

    /// <summary>A span in seconds as days and hours, e.g. 3天5小时.</summary>
    public static string GetDayHourTime(int seconds)
    {
        return string.Format("{0}天{1}小时", seconds / 86400, seconds % 86400 / 3600);
    }

    /// <summary>
    /// A span in seconds as a clock, hh:mm:ss, with the days before it from one day on (1天02:03:04).
    /// </summary>
    public static string TimeSecondsToDayStr_LCD(this int seconds)
    {
        string clock = string.Format("{0:D2}:{1:D2}:{2:D2}", seconds % 86400 / 3600, seconds % 3600 / 60, seconds % 60);
        return seconds >= 86400 ? string.Format("{0}天{1}", seconds / 86400, clock) : clock;
    }

    /// <summary>Puts the child under the parent, its local position at zero and scale at one unless told not to.</summary>
    public static void SetParent(Transform child, Transform parent, bool resetPosition = true, bool resetScale = true)
    {
        child.SetParent(parent, false);
        if (resetPosition)
        {
            child.localPosition = new Vector3(0, 0);
        }
        if (resetScale)
        {
            child.localScale = Vector3.one;
        }
    }

    /// <summary>A colour from its hex text RRGGBBAA, e.g. 00451EFF.</summary>
    public static Color Switch16ToColor(string hex)
    {
        uint rgba = Convert.ToUInt32(hex, 16);
        return new Color((rgba >> 24) / 255f, (rgba >> 16 & 0xFF) / 255f, (rgba >> 8 & 0xFF) / 255f, (rgba & 0xFF) / 255f);
    }

    /// <summary>The attribute's name, e.g. 攻击; an unknown type gives an empty string.</summary>
    public static string TryGetAttrTypeStr(PromType type)
    {
        return (int)type < AttrNames.Length ? AttrNames[(int)type] : string.Empty;
    }

    /// <summary>
    /// An attribute value with its sign: rates (from CritRate on, except the flat Tough, Block
    /// and Broken) are ten-thousandths shown as percent (+15%), the others as they are (+20).
    /// </summary>
    public static string TryGetValOfAttr(PromType type, int value)
    {
        bool isRate = type == PromType.CritRate || type >= PromType.DmgInc;
        return isRate ? string.Format("+{0}%", value.ToFloat_100()) : string.Format("+{0}", value);
    }

    /// <summary>The atlas sprite of a kind of pet, e.g. Icon_Pet_Animal.</summary>
    public static string TryGetPetIcon(Pet.PetTypeEnum type)
    {
        return "Icon_Pet_" + type;
    }

    /// <summary>The kind of spell a battle slot takes: three attack slots, two defence, one mental.</summary>
    public static Spell.SpellTypeEnum GetSpellType(Spell.PosType pos)
    {
        if (pos <= Spell.PosType.Atk3)
        {
            return Spell.SpellTypeEnum.Atk;
        }
        return pos == Spell.PosType.Mental ? Spell.SpellTypeEnum.Mental : Spell.SpellTypeEnum.Def;
    }
}
