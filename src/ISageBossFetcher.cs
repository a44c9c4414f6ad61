using System.Collections.Generic;

/// <summary>
/// Sage bosses: one by index, or all of them; both getters are NoCopy.
/// </summary>
public interface ISageBossFetcher
{
    SageBoss GetSageBossByNoCopy(int idx);
    List<SageBoss> GetSageBossAllNoCopy();
}
