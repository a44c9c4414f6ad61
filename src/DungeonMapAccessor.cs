/// <summary>
/// The player's dungeon map state; this slice names only the kinds of saved map values.
/// </summary>
public class DungeonMapAccessor
{
    /// <summary>
    /// The kind of a saved map value (NetMapSaveItem.SaveType).
    /// </summary>
    public enum MapSaveType
    {
        None = 0,
    }
}
