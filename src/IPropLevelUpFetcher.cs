/// <summary>
/// PropLevelUp by level and PropLevelType; EnterGame passes the types from 1 upward.
/// </summary>
public interface IPropLevelUpFetcher
{
    PropLevelUp GetPropLevelUpByCopy(int level, PropLevelUp.PropLevelType type);
}
