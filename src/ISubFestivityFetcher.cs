/// <summary>
/// Sub-festivities: by index, or by SubFestivityType within one festivity id.
/// </summary>
public interface ISubFestivityFetcher
{
    SubFestivity GetSubFestivityByCopy(int idx);
    SubFestivity GetSubFestivityCopyByType(SubFestivity.SubFestivityType type, int festivityId);
}
