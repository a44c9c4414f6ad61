/// <summary>
/// Battle modes as bytes, each combining side, auto or hand control, and Fight or Battle.
/// </summary>
public enum BattleType : byte
{
	None = 0,
	Enemy_Auto_Fight = 1,
	Enemy_Auto_Battle = 2,
	My_Auto_Fight = 3,
	My_Auto_Battle = 4,
	Enemy_Hand_Fight = 5,
	Enemy_Hand_Battle = 6,
	My_Hand_Fight = 7,
	My_Hand_Battle = 8,
}
