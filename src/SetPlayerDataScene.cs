/// <summary>
/// Moments for setting player data, numbered 0 to 4 by order.
/// </summary>
public enum SetPlayerDataScene
{
	LoginGame,
	CreateRole,
	LevelUp,
	EnterServer,
	Exit
}
