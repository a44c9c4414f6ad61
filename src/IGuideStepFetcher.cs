/// <summary>
/// Guide steps are looked up by step number, either as a copy or not.
/// </summary>
public interface IGuideStepFetcher
{
    GuideStep GetGuideStepNoCopy(int step);
    GuideStep GetGuideStepByCopy(int step);
}
