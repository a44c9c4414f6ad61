using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Display helpers shared by screens and records.
/// </summary>
public class TUtility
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
    public static string ConvertToDateTime(long timeStampMs)
    {
        return DateTimeOffset.FromUnixTimeMilliseconds(timeStampMs).ToOffset(TimeSpan.FromHours(8)).ToString("yyyy-MM-dd HH:mm");
    }
}
