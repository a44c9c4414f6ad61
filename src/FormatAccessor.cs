/*
 * Holds the player's formation setup: formation id, soul levels, soul body pages, child lineup,
 * rune groups, rule book pages and nimbus data. ReadForm fills it from a binary stream and
 * replaces every collection. GetFormatPromAddtion sums four attribute sources into one PromType
 * dictionary: the formation config, the rune groups, the current soul body page, and soul
 * activations derived from lineup children plus soul levels. GetRuleProm and GetNimbusPromAddtion
 * compute the rule page bonus and the nimbus bonus separately. Each method builds a fresh
 * dictionary, so its results never accumulate between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class FormatAccessor : DescObject
{
    /// <summary>
    /// One rule book page. Only pages whose Rule is above 0 add attributes in GetRuleProm.
    /// </summary>
    public class RulePageData
    {
        public int Rule;
        public int RuleUnlock;
    }

    public int FormatId;
    public int CurSoulBodyPage;       //当前魂体
    public Dictionary<Soul.SoulType, int> SoulDic = new Dictionary<Soul.SoulType, int>();         //key 八感id value 八感等级
    public List<List<int>> SoulBodyList = new List<List<int>>();   //魂体列表
    public List<int> ChildList = new List<int>();       //编队
    public Dictionary<Rune.RuneSubType, List<int>> RuneDic = new Dictionary<Rune.RuneSubType, List<int>>();   //符咒编队
    public Dictionary<PrepareSpellType, int[]> PrepareSpellDict = new Dictionary<PrepareSpellType, int[]>();
    public bool PrepareInited;
    public int RuleUnlockPage;//规格解锁页数
    public long RuleUnlockTime;//规格解锁时间
    public List<RulePageData> RulePageList = new List<RulePageData>();//规格书页数据

    public int NimbusWormIndex;         //气螬
    public Dictionary<NimbusType, int> NimbusDict = new Dictionary<NimbusType, int>();        //气蕴

    /// <summary>
    /// Config arrays are paired by index, so PromType[i] goes with PromVal[i]. A FormatId with no
    /// formation config skips only the first source; the other three still add to the result.
    /// </summary>
    public Dictionary<PromType, int> GetFormatPromAddtion()
    {
        Dictionary<PromType, int> addtion = new Dictionary<PromType, int>();
        Formation t = Formation.FormationFetcher.GetFormationByCopy(FormatId);
        if (t != null)
        {
            for (int i = 0; i < t.PromType.Length; i++)
            {
                addtion = PromTypeTool.AddPutPromDict(addtion, t.PromType[i], t.PromVal[i]);
            }
        }
        //符咒属性转换
        foreach (KeyValuePair<Rune.RuneSubType, List<int>> item in RuneDic)
        {
            List<int> list = item.Value;
            Rune.GetRunePromAdd(addtion, list);
        }
        //魂体属性转化
        List<int> bodyList = GetCurEquipSoulBodys();
        for (int i = 0; i < bodyList.Count; i++)
        {
            SoulBody soulBody = SoulBody.SoulBodyFetcher.GetSoulBodyByCopy(bodyList[i]);
            if (soulBody != null)
            {
                for (int j = 0; j < soulBody.PromType.Length; j++)
                {
                    addtion = PromTypeTool.AddPutPromDict(addtion, soulBody.PromType[j], soulBody.PromValue[j]);
                }
            }
        }
        //八感激活属性获取
        Dictionary<Soul.SoulType, int> soulPointDic = GetAllSoulPoint(PlayerPrefsBridge.Instance.ChildAccessor.ChildDic);
        List<FormationSoul> soulList = FormationSoul.FormationSoulFetcher.GetFormationSoulActive(soulPointDic);
        for (int i = 0; i < soulList.Count; i++)
        {
            for (int j = 0; j < soulList[i].PromType.Length; j++)
            {
                addtion = PromTypeTool.AddPutPromDict(addtion, soulList[i].PromType[j], soulList[i].PromValue[j]);
            }
        }
        return addtion;
    }
    /// <summary>
    /// Sums the base attributes of every book spell of every rule placed in RulePageList. Pages
    /// with Rule 0 or less, and rule ids missing from config, add nothing. A spell id missing from
    /// config skips only that spell.
    /// </summary>
    public Dictionary<PromType, int> GetRuleProm()
    {
        Dictionary<PromType, int> addtion = new Dictionary<PromType, int>();
        for (int i = 0; i < RulePageList.Count; i++)
        {
            RulePageData data = RulePageList[i];
            if (data.Rule > 0)
            {
                Rule rule = Rule.RuleFetcher.GetRuleByCopy(data.Rule);
                if (rule == null)
                {
                    continue;
                }
                for (int j = 0; j < rule.BookSpell.Length; j++)
                {
                    BookSpell spell = BookSpell.BookSpellFetcher.GetBookSpellByNoCopy(rule.BookSpell[j]);
                    if (spell != null)
                    {
                        for (int ii = 0; ii < spell.BaseAttType.Length; ii++)
                        {
                            addtion = PromTypeTool.AddPutPromDict(addtion, spell.BaseAttType[ii], spell.BaseAttVal[ii]);
                        }
                    }
                }
            }
        }
        return addtion;
    }

    /// <summary>
    /// When the page index is in range, the stored list itself is returned, so changes made by a
    /// caller alter SoulBodyList.
    /// </summary>
    public List<int> GetCurEquipSoulBodys()
    {
        if (CurSoulBodyPage < SoulBodyList.Count)
        {
            return SoulBodyList[CurSoulBodyPage];
        }
        return new List<int>();
    }

    /// <summary>
    /// Lineup ids in ChildList that are absent from developChildDic are skipped. Each remaining
    /// child whose FateIdx has a ChildResult adds soul points scaled by its battle value, and dic
    /// is replaced by what GetSoulPointDic returns. Each SoulDic level is then converted to a value
    /// by Soul.GetSoulValue and merged into the same dictionary.
    /// </summary>
    public Dictionary<Soul.SoulType, int> GetAllSoulPoint(Dictionary<int, ChildData> developChildDic)
    {
        Dictionary<Soul.SoulType, int> dic = new Dictionary<Soul.SoulType, int>();

        List<ChildData> developChildList = new List<ChildData>();
        for (int i = 0; i < ChildList.Count; i++)
        {
            if (developChildDic.ContainsKey(ChildList[i]))
            {
                developChildList.Add(developChildDic[ChildList[i]]);
            }
        }
        for (int i = 0; i < developChildList.Count; i++)
        {
            ChildData data = developChildList[i];
            ChildResult result = ChildResult.ChildResultFetcher.GetChildResultByCopy(data.FateIdx);
            if (result == null) continue;
            dic = result.GetSoulPointDic(data.GetBattleValue(), dic);              //每个不同奇遇获取的八感潜力都不一样。不同奇遇获取属性比例不一样。用同一个函数就不同结果
        }
        foreach (KeyValuePair<Soul.SoulType, int> item in SoulDic)
        {
            int value = Soul.GetSoulValue(item.Key, item.Value);
            TUtility.AddPutSoulDict(dic, item.Key, value);
        }
        return dic;
    }

    /// <summary>
    /// Compares the stored levels, not the converted values from Soul.GetSoulValue. For example,
    /// SoulDic {A: 3, B: 5} with minSoulPoint 4 gives 1.
    /// </summary>
    public int GetSoulCount(int minSoulPoint)
    {
        int count = 0;
        foreach (KeyValuePair<Soul.SoulType, int> item in SoulDic)
        {
            if (item.Value >= minSoulPoint)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Each nimbus type with a positive count adds its configured PromValue times that count. A
    /// count of 3 with PromValue 20 adds 60 to that PromType.
    /// </summary>
    public Dictionary<PromType, int> GetNimbusPromAddtion()
    {
        Dictionary<PromType, int> addtion = new Dictionary<PromType, int>();
        foreach (KeyValuePair<NimbusType, int> item in NimbusDict)
        {
            int countNum = item.Value;
            if (countNum <= 0)
            {
                continue;             //无就算，不进行获取
            }
            Nimbus nimbus = Nimbus.NimbusFetcher.GetNimbusByCopy(item.Key);           //有
            if (nimbus != null)
            {
                addtion = PromTypeTool.AddPutPromDict(addtion, nimbus.PromType, nimbus.PromValue * countNum);
            }
        }

        // The worm config is fixed by a constant id. The first NimbusWormIndex entries of its
        // BookSpell array count: an index of 2 adds the spells at positions 0 and 1, and an index
        // of 0 adds none.
        NimbusWorm worm = NimbusWorm.NimbusWormFetcher.GetNimbusWormByCopy(GameConstUtils.id_nimbus_worm_san_shi);
        for (int i = 0; i < NimbusWormIndex; i++)
        {
            BookSpell spell = BookSpell.BookSpellFetcher.GetBookSpellByCopy(worm.BookSpell[i]);                //获取属性，不进行策划表排错
            if (spell != null)
            {
                for (int j = 0; j < spell.BaseAttType.Length; j++)
                {
                    addtion = PromTypeTool.AddPutPromDict(addtion, spell.BaseAttType[j], spell.BaseAttVal[j]);
                }
            }
        }
        return addtion;
    }

    /// <summary>
    /// Reads fields in the exact order the stream carries them, so any change here must match the
    /// writer. The order is: page byte, formation int32, soul pairs, soul body pages, child ids,
    /// rune groups, rule unlock page byte, unlock time int64, rule pages, worm index byte, and
    /// nimbus pairs.
    /// </summary>
    public void ReadForm(BinaryReader ios)
    {
        CurSoulBodyPage = ios.ReadByte();
        FormatId = ios.ReadInt32();
        // Every count in this stream is a single byte, so each collection read here holds at most
        // 255 entries. Each soul entry is a type byte followed by an int16 level.
        int soulLen = ios.ReadByte();
        SoulDic = new Dictionary<Soul.SoulType, int>();
        for (int i = 0; i < soulLen; i++)
        {
            Soul.SoulType dt = (Soul.SoulType)ios.ReadByte();
            int val = ios.ReadInt16();
            // A soul type repeated in the stream keeps the last level read.
            if (SoulDic.ContainsKey(dt)) SoulDic[dt] = val;
            else SoulDic.Add(dt, val);
        }
        //魂体
        soulLen = ios.ReadByte();
        SoulBodyList = new List<List<int>>();
        for (int i = 0; i < soulLen; i++)
        {
            // Each soul body page carries its own byte length followed by that many int32 ids.
            int sLen = ios.ReadByte();
            List<int> soulBodys = new List<int>();
            for (int j = 0; j < sLen; j++)
            {
                soulBodys.Add(ios.ReadInt32());
            }
            SoulBodyList.Add(soulBodys);
        }
        soulLen = ios.ReadByte();
        ChildList = new List<int>();
        for (int i = 0; i < soulLen; i++)
        {
            ChildList.Add(ios.ReadInt32());
        }
        soulLen = ios.ReadByte();
        RuneDic = new Dictionary<Rune.RuneSubType, List<int>>();
        // The four sub-types are seeded with empty lists, so they exist even when the stream lists
        // none. Stream groups replace them, and a repeated sub-type keeps the last group read.
        RuneDic.Add(Rune.RuneSubType.Big, new List<int>());
        RuneDic.Add(Rune.RuneSubType.Red, new List<int>());
        RuneDic.Add(Rune.RuneSubType.Blue, new List<int>());
        RuneDic.Add(Rune.RuneSubType.Yellow, new List<int>());
        for (int i = 0; i < soulLen; i++)
        {
            Rune.RuneSubType dt = (Rune.RuneSubType)ios.ReadByte();
            int runeLen = ios.ReadByte();
            List<int> rune = new List<int>();
            for (int j = 0; j < runeLen; j++)
            {
                rune.Add(ios.ReadInt32());
            }
            if (RuneDic.ContainsKey(dt)) RuneDic[dt] = rune;
            else RuneDic.Add(dt, rune);
        }

        //规格
        RuleUnlockPage = ios.ReadByte();
        RuleUnlockTime = ios.ReadInt64();

        RulePageList = new List<RulePageData>();
        soulLen = ios.ReadByte();
        for (int i = 0; i < soulLen; i++)
        {
            RulePageData data = new RulePageData();
            // Each rule page is two int32 values: the rule id, then its unlock value.
            data.Rule = ios.ReadInt32();
            data.RuleUnlock = ios.ReadInt32();
            RulePageList.Add(data);
        }
        //气蕴
        NimbusWormIndex = ios.ReadByte();
        NimbusDict = new Dictionary<NimbusType, int>();
        soulLen = ios.ReadByte();
        for (int i = 0; i < soulLen; i++)
        {
            int nimbusType = ios.ReadByte();
            // Uses Add, so a nimbus type repeated in the stream throws ArgumentException, unlike
            // the soul and rune reads above.
            NimbusDict.Add((NimbusType)nimbusType, ios.ReadInt32());
        }
    }

    /// <summary>
    /// Reads RuleUnlockTime from the shared PlayerPrefsBridge FormatAccessor, not from this
    /// instance. Returns true only when an unlock time is set above 0 and time_rule_pos_unlock has
    /// fully elapsed on the AppTimer clock. For example, with a time of 1000 and a duration of 500,
    /// it is true from 1500 onward.
    /// </summary>
    public bool IsRuleUnlockFinish()
    {
        if (PlayerPrefsBridge.Instance.FormatAccessor.RuleUnlockTime > 0 &&
            PlayerPrefsBridge.Instance.FormatAccessor.RuleUnlockTime + GameConstUtils.time_rule_pos_unlock - AppTimer.CurTimeStampMsSecond <= 0)
        {
            return true;
        }
        return false;
    }
}
