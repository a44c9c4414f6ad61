public interface IChildLevelUpFetcher
{
    /// <summary>
    /// Level-up rows are keyed by level rather than by idx.
    /// </summary>
    ChildLevelUp GetChildLevelUpByCopy(int level);
}
