/// <summary>
/// The role the player has entered the game with, as the server sent it.
/// </summary>
public class GamePlayer
{
    /// <summary>The kinds of wealth a role holds; a loot or a price names one.</summary>
    public enum WealthType
    {
        None = 0,
        Gold = 1,
        Diamond = 2,
        Exp = 3,
        Potentail = 4,
        Nimbus = 5,
        CrossGold = 6,
        SagePoint = 7,
    }

    public long PlayerUid;
    public string Name = string.Empty;
    public Hero.Sex Sex;
    public int Level;
    public long CurLevelExp;
    public long Gold;
    public int Diamond;
    public Sect.SectType MySect;
    public int CurServerId;
}
