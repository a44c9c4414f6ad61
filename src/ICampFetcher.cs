public interface ICampFetcher
{
    /// <summary>
    /// Camps are keyed by Camp.CampType rather than by a numeric id.
    /// </summary>
    Camp GetCampByCopy(Camp.CampType campType);
}
