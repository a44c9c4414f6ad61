public interface ICampLevelFetcher
{
    /// <summary>
    /// Hero.CampTitle holds ids for this lookup, and 0 there means none.
    /// </summary>
    CampLevel GetCampLevelByCopy(int idx);
}
