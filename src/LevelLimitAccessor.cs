using System.IO;

/// <summary>
/// The server's level cap (PullInfoType.LevelLimitInfo): the LevelLimit record in force and the
/// state of the action that lifts it.
/// </summary>
public class LevelLimitAccessor
{
    /// <summary>
    /// The LevelLimit record in force; 0 or less when there is no cap.
    /// </summary>
    public int LimitIdx;

    /// <summary>
    /// True once a role has reached the record's OpenLevel and the lifting countdown runs.
    /// </summary>
    public bool IsLimitStart;

    /// <summary>
    /// Millisecond stamp at which the cap is lifted; -1 when lifting is not open.
    /// </summary>
    public long CancelLimitTime = -1;

    /// <summary>
    /// Roles taking part in the lifting action.
    /// </summary>
    public int LimitRoleNum;

    /// <summary>
    /// Reads LimitIdx (int32), IsLimitStart (bool), CancelLimitTime (int64), LimitRoleNum (int32).
    /// </summary>
    public void ReadFrom(BinaryReader ios)
    {
        LimitIdx = ios.ReadInt32();
        IsLimitStart = ios.ReadBoolean();
        CancelLimitTime = ios.ReadInt64();
        LimitRoleNum = ios.ReadInt32();
    }
}
