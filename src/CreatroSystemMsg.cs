/// <summary>
/// System message kinds with fixed values 0 to 5, from NewBuilding to SageBossEndMVP.
/// </summary>
public enum CreatroSystemMsg{
	NewBuilding = 0,
	RewardedSagePoint = 1,
	CompanionScoreUp = 2,
	SageBossBattle=3,
	SageBossEnd = 4,
	SageBossEndMVP = 5,



}
