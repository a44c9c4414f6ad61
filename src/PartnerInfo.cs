/*
 * Holds one NPC's friendship score, index and reward state, as read from the binary partner
 * snapshot.
 */
using System.IO;

public class PartnerInfo
{
    #region 字段
    /// <summary>
    /// Lock is the first member, so a new PartnerInfo starts locked.
    /// </summary>
    public enum PartnerState
    {
        Lock,//未解锁
        UnGot,//未领取
        Got,//已领取
    }
    public int Score;
    public int NpcIdx;
    public PartnerState MPartnerState;

    #region method
    public PartnerInfo()
    {
    }

    public PartnerInfo(PartnerInfo origin)
    {
        Score = origin.Score;
        NpcIdx = origin.NpcIdx;
        MPartnerState = origin.MPartnerState;
    }

    /// <summary>
    /// Only reads: Score and state as single bytes, then NpcIdx as an Int32.
    /// </summary>
    public void Serialize(BinaryReader ios)
    {
        Score = ios.ReadByte();
        MPartnerState = (PartnerState)ios.ReadByte();
        NpcIdx = ios.ReadInt32();
    }
    #endregion
    #endregion
}
