/// <summary>
/// Lookup of Hero records by an int index; nothing else is declared.
/// </summary>
public interface IHeroFetcher
{
    Hero GetHeroByCopy(int idx);
}
