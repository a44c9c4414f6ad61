/// <summary>
/// Kind of a line in a PVE battle log; with a DescType it picks the PVEDialogue texts for the line.
/// Stored as one byte.
/// </summary>
public enum PVELoggerType : byte
{
    None = 0,
    BattleStart = 1,
    Attack = 2,
    Spell = 3,
    Buff = 4,
    BattleEnd = 5,
}
