/// <summary>
/// A save record for the dungeon map: a save type, an id and a value. It can be built empty, from
/// the three values, or by copying another record field by field.
/// </summary>
public class NetMapSaveItem : DescObject
{
    public DungeonMapAccessor.MapSaveType SaveType;
    public int SaveId;
    public int SaveValue;

    public NetMapSaveItem()
    {
        
    }

    public NetMapSaveItem(DungeonMapAccessor.MapSaveType saveType, int saveId, int saveValue)
    {
        SaveType = saveType;
        SaveId = saveId;
        SaveValue = saveValue;
    }

    public NetMapSaveItem(NetMapSaveItem origin)
    {
        SaveType = origin.SaveType;
        SaveId = origin.SaveId;
        SaveValue = origin.SaveValue;
    }
    
}
