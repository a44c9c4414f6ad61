using System.Collections.Generic;

/// <summary>
/// A map's nodes for MapBaseCtrl: each node's name, laid out row by row on a grid of Columns.
/// The cross-server war maps come from the CrossMap table (Size is columns, rows; TerrainName the
/// city names); the slice has no other map layouts.
/// </summary>
public class DungeonMapData
{
    public int Idx;
    public int Columns = 1;
    public List<string> NodeNames = new List<string>();

    public DungeonMapData(int idx, bool isCross)
    {
        Idx = idx;
        CrossMap crossMap = isCross ? CrossMap.CrossMapFetcher.GetCrossMapByNoCopy(idx) : null;
        if (crossMap != null)
        {
            Columns = crossMap.Size[0];
            NodeNames.AddRange(crossMap.TerrainName);
        }
    }
}
