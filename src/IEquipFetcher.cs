/// <summary>
/// Equip records by index; MessageBridge puts each result straight into EquipInventory.
/// </summary>
public interface IEquipFetcher
{
    Equip GetEquipByCopy(int idx);
}
