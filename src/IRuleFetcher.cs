/// <summary>
/// Rules: by index, or by a single int position key.
/// </summary>
public interface IRuleFetcher
{
    Rule GetRuleByCopy(int idx);
    Rule GetRuleCopyByPosKey(int posKey);
}
