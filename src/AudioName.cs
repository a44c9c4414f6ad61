/// <summary>
/// Sound effect identifiers with fixed values 0 to 3, starting from Audio_Click.
/// </summary>
public enum AudioName
{
    Audio_Click = 0, //按钮点击音效
    Audio_LevelUp = 1,
    Audio_BattleWin = 2,
    Audio_BattleLose = 3
}
