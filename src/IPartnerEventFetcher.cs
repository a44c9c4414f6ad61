/// <summary>
/// Lookup of PartnerEvent records by an int index; nothing else is declared.
/// </summary>
public interface IPartnerEventFetcher
{
    PartnerEvent GetPartnerEventByCopy(int idx);
}
