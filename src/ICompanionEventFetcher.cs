using System.Collections.Generic;

/// <summary>
/// Companion events: the whole list, or one record by its index.
/// </summary>
public interface ICompanionEventFetcher
{
    List<CompanionEvent> GetCompanionEventAllNoCopy();
    CompanionEvent GetCompanionEventByCopy(int idx);
}
