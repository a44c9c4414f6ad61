public interface IAvatarResultFetcher
{
    /// <summary>
    /// Results are keyed by order rather than by idx.
    /// </summary>
    AvatarResult GetAvatarResultByCopy(int order);
}
