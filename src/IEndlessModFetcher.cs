/// <summary>
/// EndlessMod records by int index; only a NoCopy getter is declared.
/// </summary>
public interface IEndlessModFetcher
{
    EndlessMod GetEndlessModNoCopy(int idx);
}
