/// <summary>
/// Background music tracks; None is -1, so real tracks start at zero.
/// </summary>
public enum BgName
{
    None = -1,
    AudioBg_Battle = 0,
    AudioBg_Main,
    AudioBg_Map,
    AudioBg_Sect,
}
