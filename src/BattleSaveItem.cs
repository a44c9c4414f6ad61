/// <summary>
/// A battle the player saved: who challenged whom, who won, and when it was saved.
/// </summary>
public class BattleSaveItem
{
    public int BattleIdx;
    public string ChallengerName;
    public string DefierName;
    public bool IsChallengerWin;
    /// <summary>Unix time in seconds.</summary>
    public long SaveTime;
}
