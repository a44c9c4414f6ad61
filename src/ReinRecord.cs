/*
 * Holds rein state: per-sect progress, talent levels and rank data. Its helpers combine the stored
 * talents with config lookups to sum the time spent across sects, collect mutex groups and total
 * the attribute bonuses of each talent's spell at its current level. ReinProgressItem carries one
 * sect's step index and time spent.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ReinAccessor
{
    /// <summary>
    /// 当前正在追求的宗门
    /// </summary>
    public Sect.SectType ReinSect;

    /// <summary>
    /// 功法等级
    /// </summary>
    public int ReinLevel;

    /// <summary>
    /// 消耗钻石
    /// </summary>
    public int ReinDiamond;

    /// <summary>
    /// 积分
    /// </summary>
    public int ReinPoint;

    /// <summary>
    /// 总消耗
    /// </summary>
    public int ReinConsume;

    /// <summary>
    /// 倒计时时间
    /// </summary>
    public int ReinTime;

    /// <summary>
    /// 自己的uid 做与折叠用
    /// </summary>
    public int ReinUid;

    /// <summary>
    /// 下次拉取排行榜时间
    /// </summary>
    public long NextPullRankTime;

    /// <summary>
    /// 排行
    /// </summary>
    public int ReinRank;

    /// <summary>
    /// 信息是否已初始化 
    /// 前端已展示信息时，推送过来的数据更符合展示
    /// </summary>
    public bool IsInit;

    /// <summary>
    /// 各个宗门修炼信息
    /// </summary>
    public Dictionary<Sect.SectType, ReinProgressItem> ReinProgressDic = new Dictionary<Sect.SectType, ReinProgressItem>();

    /// <summary>
    /// 十个主宗天赋
    /// </summary>
    public Dictionary<int, int> ReinTalentDic = new Dictionary<int, int>();

    /// <summary>
    /// 排行榜数据
    /// </summary>
    public List<ReinRankItem> ReginRankItems = new List<ReinRankItem>();

    public long GetCostTimAll()
    {
        // Sums CostTime over every sect entry; an empty dictionary gives 0.
        long costTimeAll = 0;
        foreach (var kp in ReinProgressDic)
        {
            costTimeAll += kp.Value.CostTime;
        }
        return costTimeAll;
    }

    public List<int> GetMuteIdxs()
    {
        // The set drops mutex ids shared by several talents, talents with Mutex 0 or less add
        // none, and the list order is not fixed.
        HashSet<int> mutexSet = new HashSet<int>();

        foreach (var kp in ReinTalentDic)
        {

            ReinTalent talent = ReinTalent.ReinTalentFetcher.GetReinTalentByCopy(kp.Key, false);
            if (talent.Mutex > 0)
            {
                mutexSet.Add(talent.Mutex);
            }
        }

        return new List<int>(mutexSet);
    }

    /// <summary>
    /// 获取天赋带来的属性加成
    /// </summary>
    /// <returns></returns>
    public Dictionary<PromType, int> GetReinTalentPromAddtion()
    {
        Dictionary<PromType, int> addtion = new Dictionary<PromType, int>();
        foreach (var item in ReinTalentDic)
        {
            ReinTalent talent = ReinTalent.ReinTalentFetcher.GetReinTalentByCopy(item.Key, false);

            // The stored value acts as a 1-based level into BookSpell, so level 2 reads
            // BookSpell[1]. Levels above the array length are skipped, and a spell index of 0 or
            // less adds nothing.
            if (talent != null && (talent.BookSpell.Length >= item.Value))
            {
                int bookSpellIndex = talent.BookSpell[item.Value - 1];

                if (bookSpellIndex > 0)
                {
                    BookSpell bookSpell = BookSpell.BookSpellFetcher.GetBookSpellByNoCopy(bookSpellIndex);
                    if (bookSpell != null)
                    {
                        // Pairs each attribute type with the value at the same position, and
                        // values for the same type add up across talents, so 5 and 3 of one type
                        // give 8.
                        for (int i = 0; i < bookSpell.BaseAttType.Length; i++)
                        {

                            PromType type = bookSpell.BaseAttType[i];
                            int val = bookSpell.BaseAttVal[i];

                            if (addtion.ContainsKey(type))
                            {
                                val += addtion[type];
                            }
                            addtion[type] = val;
                        }
                    }
                }
            }
        }
        return addtion;
    }


    public int GetReinTalent(int idx)
    {
        if (ReinTalentDic.ContainsKey(idx))
        {
            return ReinTalentDic[idx];
        }
        // An unknown talent id reports level 0.
        return 0;
    }


}

/// <summary>
/// 单个宗门修炼信息
/// </summary>
public class ReinProgressItem
{
    public Sect.SectType SectType;

    public int CurIndex;

    public long CostTime;

    public void ReadFrom(BinaryReader ios)
    {
        // Reads only the step index and time; SectType is not in this stream.
        CurIndex = ios.ReadByte();
        CostTime = ios.ReadInt64();
    }
}
