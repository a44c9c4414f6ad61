/// <summary>
/// Lookup of ChildTower records by an int index; nothing else is declared.
/// </summary>
public interface IChildTowerFetcher
{
    ChildTower GetChildTowerByCopy(int index);
}
