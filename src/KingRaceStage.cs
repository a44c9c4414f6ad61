/// <summary>
/// The stage the king race is in, sent as a byte. The stages follow one another in this order
/// (entry, grade, group, knockout), so a later stage compares greater.
/// </summary>
public enum KingRaceStage
{
    None = 0,
    Entry = 1,
    Grade = 2,
    Group = 3,
    Knockout = 4,
}
