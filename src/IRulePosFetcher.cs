/// <summary>
/// Rule positions: by index, or by page and position together.
/// </summary>
public interface IRulePosFetcher
{
    RulePos GetRulePosByCopy(int idx);
    RulePos GetRulePosCopyByPosKey(int page, int position);
}
