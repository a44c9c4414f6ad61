/// <summary>
/// Lookup of Partner records by an int index; nothing else is declared.
/// </summary>
public interface IPartnerFetcher
{
    Partner GetPartnerByCopy(int idx);
}
