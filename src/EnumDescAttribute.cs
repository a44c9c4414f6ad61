using System;

/// <summary>
/// The display text of an enum member, read back through ClassExtensionUtils.GetDesc.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumDescAttribute : Attribute
{
    public string Desc;

    public EnumDescAttribute(string desc)
    {
        Desc = desc;
    }
}
