/// <summary>
/// Race stages in order, each phase followed by its matching End value.
/// </summary>
public enum AvatarRaceStage
{
	None = 0,
	Develop = 1,
	DevelopEnd = 2,
	RacePoint = 3,
	RacePointEnd = 4,
	RaceMatch = 5,
	RaceMatchEnd = 6,
}
