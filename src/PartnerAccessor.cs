/*
 * Holds the client's view of NPC partners: each NPC's friendship score and reward state, a visit
 * counter that recovers over time, and the children unlocked once their NPC conditions are met.
 * Read fills it from a binary snapshot. Server messages then update it through SnapshotVisitInfo,
 * ActiveNpc and FreshPartnerInfo. When a snapshot is read, or an NPC's score reaches the maximum,
 * FreshChildDic rescans the child table and appends children that newly qualify.
 */
using NetPacket;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PartnerAccessor : DescObject
{
    public long VisitLastFreshTime;
    public int VisitNum;
    public int CurVisitNpc;
    public int CurVisitEvent;
    public bool isBattleEventFinished;
    public bool IsInit;

    /// <summary>
    /// Keyed by NPC index; entries are created on the first score set or activation.
    /// </summary>
    public Dictionary<int, PartnerInfo> PartnerInfos = new Dictionary<int, PartnerInfo>();
    /// <summary>
    /// Indices of children whose conditions are met; this class only appends to it.
    /// </summary>
    public List<int> ChildInfos = new List<int>();

    #region method
    public PartnerAccessor()
    {
    }

    /// <summary>
    /// Copies the scalar fields, but PartnerInfos and ChildInfos are assigned by reference, so the
    /// copy and origin share one dictionary and one list.
    /// </summary>
    public PartnerAccessor(PartnerAccessor origin)
    {
        VisitLastFreshTime = origin.VisitLastFreshTime;
        VisitNum = origin.VisitNum;
        CurVisitEvent = origin.CurVisitEvent;
        CurVisitNpc = origin.CurVisitNpc;
        isBattleEventFinished = origin.isBattleEventFinished;
        PartnerInfos = origin.PartnerInfos;
        ChildInfos = origin.ChildInfos;
    }

    /// <summary>
    /// Returns the stored count plus one visit per full recovery period since VisitLastFreshTime,
    /// capped at max_recover_visit_num. For example, with a cap of 5, a period of 1000, VisitNum 2
    /// and 2500 elapsed, the result is 2 + 2 = 4. At or above the cap, the stored value is returned
    /// unchanged.
    /// </summary>
    public int GetVisitNum()
    {
        if (VisitNum < GameConstUtils.max_recover_visit_num)
        {
            var offsetTime = AppTimer.CurTimeStampMsSecond - VisitLastFreshTime;
            int numByTime = (int)(offsetTime / GameConstUtils.num_visit_recover_time);
            // Clamps at zero, so a fresh time later than the current time cannot lower the count.
            numByTime = Mathf.Max(0, numByTime);
            return Mathf.Min(VisitNum + numByTime, GameConstUtils.max_recover_visit_num);
        }

        return VisitNum;
    }

    /// <summary>
    /// A child qualifies only if every NPC in its Condition has an entry, is not Lock, and has at
    /// least max_partner_score. A child with an empty Condition always qualifies.
    /// </summary>
    public void FreshChildDic()
    {//表格顺序必须保证结交条件顺序
        var childs = Child.ChildFetcher.GetChildAllByCopy();
        for (int i = 0; i < childs.Count; i++)
        {
            var child = childs[i];

            bool isMeet = true;//是否全部满足
            for (int j = 0; j < child.Condition.Length; j++)
            {
                if (!PartnerInfos.ContainsKey(child.Condition[j]) ||
                    PartnerInfos[child.Condition[j]].MPartnerState == PartnerInfo.PartnerState.Lock ||
                    PartnerInfos[child.Condition[j]].Score < GameConstUtils.max_partner_score)//有一个npcID不满足条件时，跳出
                {
                    isMeet = false;
                    break;
                }
            }
            // The Contains check keeps ChildInfos free of duplicates across repeated rescans.
            if (isMeet && !ChildInfos.Contains(child.Idx))//全部满足时
            {
                ChildInfos.Add(child.Idx);
            }
        }
    }

    /// <summary>
    /// Attributes[1] has two meanings. Values up to max_partner_score are a new score. Anything
    /// above that marks the NPC's reward as claimed, which is accepted only if the NPC has an entry
    /// and is in UnGot.
    /// </summary>
    public void FreshPartnerInfo(S2C_SnapshotPlayerAttribute msg)
    {
        var npcId = msg.Attributes[0];
        var value = msg.Attributes[1];

        if (value <= GameConstUtils.max_partner_score)
        {
            SetNpcScore(npcId, value);
            // Child conditions need the maximum score, so only this value can newly satisfy one
            // here.
            if (value == GameConstUtils.max_partner_score)
            {
                FreshChildDic();
            }
        }
        else
        {
            if (!PartnerInfos.ContainsKey(npcId))
            {
                TDebug.LogError(string.Format("服务器同步领取状态错误，没有友情值记录id:{0}", npcId));
                return;
            }

            var partnerinfo = PartnerInfos[npcId];
            if (partnerinfo.MPartnerState != PartnerInfo.PartnerState.UnGot)
            {
                TDebug.LogError(string.Format("服务器同步领取状态错误，仙友状态错误，ID：{0}，State：{1}", npcId, partnerinfo.MPartnerState));
                return;
            }
            else
            {
                partnerinfo.MPartnerState = PartnerInfo.PartnerState.Got;
            }
        }
    }
    /// <summary>
    /// Overwrites the visit fields with the server's values and clears the battle-event flag.
    /// </summary>
    public void SnapshotVisitInfo(S2C_SnapshotVisitInfo msg)
    {
        VisitNum = msg.VisitNum;
        CurVisitEvent = msg.CurVisitEvent;
        CurVisitNpc = msg.CurVisitNpc;
        VisitLastFreshTime = msg.LastFreshTime;
        isBattleEventFinished = false;
    }

    /// <summary>
    /// Read order and widths must match the stream: one byte for VisitNum, a bool, two Int32s, an
    /// Int64, then a one-byte partner count, which allows at most 255 partners.
    /// </summary>
    public void Read(BinaryReader ios)
    {
        VisitNum = ios.ReadByte();
        isBattleEventFinished = ios.ReadBoolean();
        CurVisitNpc = ios.ReadInt32();
        CurVisitEvent = ios.ReadInt32();
        VisitLastFreshTime = ios.ReadInt64();

        // The dictionary is replaced rather than cleared, so a copy made earlier keeps the old
        // data. A repeated NpcIdx in the stream makes Dictionary.Add throw.
        PartnerInfos = new Dictionary<int, PartnerInfo>();
        var len = ios.ReadByte();
        for (int i = 0; i < len; i++)
        {
            var info = new PartnerInfo();
            info.Serialize(ios);
            PartnerInfos.Add(info.NpcIdx, info);
        }

        FreshChildDic();
    }

    /// <summary>
    /// Attributes carries the NPC id, visit count and fresh time as longs; the first two are
    /// narrowed to int. The NPC becomes UnGot whether it is new or already known, and the visit
    /// fields are overwritten.
    /// </summary>
    public void ActiveNpc(S2C_SnapshotPlayerAttributeLong msg)
    {
        var npcId = (int)msg.Attributes[0];
        var num = (int)msg.Attributes[1];
        var lasttime = msg.Attributes[2];
        if (!PartnerInfos.ContainsKey(npcId))
        {
            var info = new PartnerInfo();
            info.NpcIdx = npcId;
            info.Score = 0;
            info.MPartnerState = PartnerInfo.PartnerState.UnGot;
            PartnerInfos.Add(info.NpcIdx, info);
        }
        else
        {
            PartnerInfos[npcId].MPartnerState = PartnerInfo.PartnerState.UnGot;
        }

        VisitNum = num;
        VisitLastFreshTime = lasttime;
        TDebug.Log(string.Format("服务器同步NPC结交，ID：{0}，visitNum：{1}，freshTime:{2}", npcId, num, lasttime));
    }

    public int GetNpcScore(int npcIdx)
    {
        if (PartnerInfos.ContainsKey(npcIdx))
        {
            return PartnerInfos[npcIdx].Score;
        }
        return 0;
    }

    public bool GetPartnerIsLock(int npcIdx)
    {
        if (PartnerInfos.ContainsKey(npcIdx))
        {
            return PartnerInfos[npcIdx].MPartnerState == PartnerInfo.PartnerState.Lock;
        }
        // An NPC with no entry counts as locked.
        return true;
    }

    public void SetNpcScore(int npcIdx, int score)
    {
        if (PartnerInfos.ContainsKey(npcIdx))
        {
            PartnerInfos[npcIdx].Score = score;
        }
        else
        {
            // A new entry keeps the default state, Lock, so it stays locked until ActiveNpc
            // changes it.
            var info = new PartnerInfo();
            info.NpcIdx = npcIdx;
            info.Score = score;
            PartnerInfos.Add(info.NpcIdx, info);
        }
    }
    #endregion
}
