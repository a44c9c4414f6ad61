/// <summary>
/// PartnerGroup records are looked up by level; nothing else is declared.
/// </summary>
public interface IPartnerGroupFetcher
{
    PartnerGroup GetPartnerGroupByCopy(int level);
}
