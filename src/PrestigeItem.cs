/*
 * Reads one prestige category and its task list from a binary stream, and tracks which task is in
 * progress.
 */
using NetPacket;
using UnityEngine;

public class PrestigeItem
{
    public int TaskNum;
    public PrestigeLevel.PrestigeType prestigeType = PrestigeLevel.PrestigeType.Max;
    public int TaskFreeFreshNum;
    public long TaskStartTime;
    public int CurTaskIdx;
    /// <summary>
    /// It is -1 on a new object, and it is set only when ReadFrom finds a Doing task.
    /// </summary>
    public int CurTaskPos = -1;
    public PrestigeTaskItem[] TaskList;

    public PrestigeItem()
    {
        
    }

    /// <summary>
    /// Copies nothing from origin; the result equals a default object.
    /// </summary>
    public PrestigeItem(PrestigeItem origin)
    {
        
    }

    /// <summary>
    /// The header is TaskNum, the type, the free-refresh count, an Int64 start time and a separate
    /// byte giving the list length. Each task then reads its own state and Idx. If several tasks
    /// are Doing, the last one wins. If none is, CurTaskPos and CurTaskIdx keep their earlier
    /// values.
    /// </summary>
    public void ReadFrom(System.IO.BinaryReader ios)
    {
        TaskNum = ios.ReadByte();
        prestigeType = (PrestigeLevel.PrestigeType)ios.ReadByte();
        TaskFreeFreshNum = ios.ReadByte();
        TaskStartTime = ios.ReadInt64();
        int taskNum = ios.ReadByte();
        TaskList = new PrestigeTaskItem[taskNum];
        for (int i = 0; i < taskNum; ++i)
        {
            PrestigeTaskItem task = new PrestigeTaskItem();
            task.ReadFrom(ios);
            if (task.State == PrestigeTaskItem.TaskState.Doing)
            {
                CurTaskPos = i;
                CurTaskIdx = task.Idx;
            }
            TaskList[i] = task;
        }
    }

    /// <summary>
    /// Returns the VIP-dependent free-refresh limit minus the refreshes used. It is negative if
    /// more have been used than the limit.
    /// </summary>
    public int GetRemainFreeFresh()   //剩下的免费刷新会数量
    {
        int fullNum = VipAdditionExt.getValueByVip(VipAddition.MAX_PRESTIGE_TASK_FREE_FRESH, PlayerPrefsBridge.Instance.PlayerData.IsVip());
        
        return fullNum - TaskFreeFreshNum;
    }
}

public class PrestigeTaskItem
{
    public int Idx;
    public TaskState State;

    public PrestigeTaskItem()
    {
        
    }

    public PrestigeTaskItem(PrestigeTaskItem origin)
    {
        
    }

    /// <summary>
    /// The state byte comes before the Int32 Idx.
    /// </summary>
    public void ReadFrom(System.IO.BinaryReader ios)
    {
        State = (TaskState)ios.ReadByte();
        Idx = ios.ReadInt32();
    }

    public enum TaskState
    {
        None,
        Doing,
        Done,
    }
}
