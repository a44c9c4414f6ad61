/// <summary>
/// Holds string constants, each equal to its own field name.
/// </summary>
public struct RoleInfoType
{
    public const string enterGame = "enterGame";
    public const string createRole = "createRole";
    public const string levelUp = "levelUp";
}
