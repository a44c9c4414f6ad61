using System.Collections.Generic;

/// <summary>
/// Soul bodies: one by index, or the list for one ClassType.
/// </summary>
public interface ISoulBodyFetcher
{
    SoulBody GetSoulBodyByCopy(int idx);
    List<SoulBody> GetSoulBodyListByCopy(SoulBody.ClassType type);
}
