/// <summary>
/// Which part of an inventory a count covers; None counts every filled slot.
/// </summary>
public enum ItemInventoryType
{
    None = 0,
}
