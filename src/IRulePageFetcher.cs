using System.Collections.Generic;

/// <summary>
/// Rule pages: one by page number, or all of the pages.
/// </summary>
public interface IRulePageFetcher
{
    RulePage GetRulePageByCopy(int page);
    List<RulePage> GetAllRulePageByCopy();
}
