/// <summary>
/// Battle statistic slots stored as bytes; Max, at 4, counts the entries.
/// </summary>
public enum BattleStatisType : byte
{
	EnemyInLive = 0,
	Round,
	MyDead,
	MyInLive,

	Max,
}
