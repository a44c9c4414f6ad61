using System.Collections.Generic;

namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_PullReinInfo: the role's reincarnation record, its divided self's sect, level
    /// and time, its rank, each sect's progress and the talents learnt.
    /// </summary>
    public class S2C_PullReinInfo
    {
        public Sect.SectType ReinSect;
        public int ReinLevel;
        public int ReinDiamond;
        public int ReinPoint;
        public int ReinConsume;
        public int ReinTime;
        public int ReinUid;
        public int ReinRank;
        public Dictionary<Sect.SectType, ReinProgressItem> ReinProgressDic = new Dictionary<Sect.SectType, ReinProgressItem>();
        public Dictionary<int, int> ReinTalentDic = new Dictionary<int, int>();
    }
}
