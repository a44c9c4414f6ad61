public interface ICompanionEventFetcher
{
    CompanionEvent GetCompanionEventByCopy(int idx);
}
