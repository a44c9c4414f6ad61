/// <summary>
/// The app events windows listen to.
/// </summary>
public enum EvtType
{
    LevelUp,
    ProductFinish,
}
