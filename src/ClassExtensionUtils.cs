using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Number and enum extensions: fixed-point values scaled down, and the EnumDesc text of an enum member.
/// </summary>
public static class ClassExtensionUtils
{
    public static int ToInt_1000(this long value)
    {
        return (int)(value / 1000);
    }

    public static int ToInt_1000(this int value)
    {
        return value / 1000;
    }

    /// <summary>The guide step's number (_16 is 16).</summary>
    public static int ToInt(this GuideStepNum step)
    {
        return (int)step;
    }

    public static float ToFloat_100(this int value)
    {
        return value / 100f;
    }

    public static float ToFloat_1000(this int value)
    {
        return value / 1000f;
    }

    public static float ToFloat_1000(this long value)
    {
        return value / 1000f;
    }

    public static float ToFloat_10000(this int value)
    {
        return value / 10000f;
    }

    /// <summary>
    /// The member's EnumDesc text; a member without one, or a value that names no member, gives its name.
    /// </summary>
    public static string GetDesc(this Enum value)
    {
        string name = value.ToString();
        FieldInfo field = value.GetType().GetField(name);
        if (field != null)
        {
            EnumDescAttribute attr = (EnumDescAttribute)Attribute.GetCustomAttribute(field, typeof(EnumDescAttribute));
            if (attr != null)
            {
                return attr.Desc;
            }
        }
        return name;
    }

    /// <summary>
    /// An insertion sort: items that compare equal keep their order, unlike List.Sort.
    /// </summary>
    public static void SortStable<T>(this List<T> list, Comparison<T> comparison)
    {
        for (int i = 1; i < list.Count; i++)
        {
            T item = list[i];
            int j = i - 1;
            while (j >= 0 && comparison(list[j], item) > 0)
            {
                list[j + 1] = list[j];
                j--;
            }
            list[j + 1] = item;
        }
    }
}
