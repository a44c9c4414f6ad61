/// <summary>
/// Cross groups by index, or through GetCurServerCrossGroup given a server index.
/// </summary>
public interface ICrossGroupFetcher
{
    CrossGroup GetCrossGroupByNoCopy(int idx);
    CrossGroup GetCurServerCrossGroup(int serverIdx);
}
