using System.Collections.Generic;

/// <summary>
/// Map data: one record by index, or the list for one MapType.
/// </summary>
public interface IMapDataFetcher
{
    MapData GetMapDataByCopy(int idx);
    List<MapData> GetMapDataListNoCopy(MapData.MapType mapType);
}
