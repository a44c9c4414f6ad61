/// <summary>
/// Souls are keyed by SoulType and come either as a copy or not.
/// </summary>
public interface ISoulFetcher
{
    Soul GetSoulByCopy(Soul.SoulType soulType);
    Soul GetSoulByNoCopy(Soul.SoulType soulType);
}
