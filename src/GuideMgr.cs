using System;
using System.Collections.Generic;

/// <summary>
/// The guide's badge state of each guided button: not open, badged or normal.
/// </summary>
public class GuideMgr
{
    private static readonly GuideMgr mInstance = new GuideMgr();

    private readonly Dictionary<GuidePointUI, BadgeStatus> mUIStatus = new Dictionary<GuidePointUI, BadgeStatus>();

    public static GuideMgr Instance
    {
        get { return mInstance; }
    }

    public BadgeStatus GetUIStatus(GuidePointUI point)
    {
        BadgeStatus status;
        return mUIStatus.TryGetValue(point, out status) ? status : BadgeStatus.NoOpen;
    }

    /// <summary>Sets the state, then runs the callback so the caller redraws its badges.</summary>
    public void SetUIStatus(GuidePointUI point, BadgeStatus status, Action callback)
    {
        mUIStatus[point] = status;
        callback();
    }
}
