/*
 * Holds the state of one child development run, read from a binary stream: counters, the refresh
 * time, the end type, the step, the child and its chosen indices, attribute values, and lists of
 * events, results and success flags. IsInit turns true only after a full read. getPomDic builds a
 * dictionary of the six combat attributes with the start constant added.
 */
using System.Collections.Generic;
using System.IO;

public class ChildDevelopAccessor : DescObject
{
    public Dictionary<Soul.SoulType, int> DicSoul = new Dictionary<Soul.SoulType, int>();


    public int ObtainSpellNum = 0;

    public int DevelopNum = 0;

    public long NextRefreshTime = 0L;

    public Dictionary<PromType, int> PromDic = new Dictionary<PromType, int>();

    public int ChildIdx = 0;

    public int Step = 0;

    public bool IsInit = false;

    public int BirthIdx = 0;

    public int DispostionIdx = 0;

    public int FateIdx = 0;

    public int CurEventIdx = 0;

    public DevelopOverType OverType;

    public List<int> EventList = new List<int>();
    public List<int> ResultList = new List<int>();

    public List<bool> SuccessList = new List<bool>();

    /// <summary>
    /// Each of the six types goes through GetPromValue, so a type absent from PromDic still
    /// contributes num_child_prom_start.
    /// </summary>
    public Dictionary<PromType, int> getPomDic()
    {
        Dictionary<PromType, int> PromDic = new Dictionary<PromType, int>();
        PromType[] prom = new PromType[] { PromType.Hit, PromType.Dodge, PromType.Crit, PromType.Resilience, PromType.Block, PromType.Broken };
        for (int promindex = 0; promindex < prom.Length; promindex++)
        {
            PromDic = PromTypeTool.AddPutPromDict(PromDic, prom[promindex], GetPromValue(prom[promindex]));
        }
        return PromDic;
    }

    public void ReadForm(BinaryReader ios)
    {
        // Order must match the stream: two int16 counters, an int64 time, two bytes, five int32
        // indices, then four byte-counted lists.
        ObtainSpellNum = ios.ReadInt16();
        DevelopNum = ios.ReadInt16();
        NextRefreshTime = ios.ReadInt64();
        OverType =(DevelopOverType) ios.ReadByte();
        Step = ios.ReadByte();
        ChildIdx = ios.ReadInt32();
        CurEventIdx = ios.ReadInt32();
        BirthIdx = ios.ReadInt32();
        FateIdx = ios.ReadInt32();
        DispostionIdx = ios.ReadInt32();
        int num = ios.ReadByte();
        PromDic = new Dictionary<PromType, int>();
        for (int i = 0; i < num; ++i)
        {
            PromType prom = (PromType)ios.ReadByte();
            int vaule = ios.ReadInt32();
            // Unlike ChildData.ReadFrom, a repeated attribute type here makes Dictionary.Add
            // throw.
            PromDic.Add(prom, vaule);
        }

        num = ios.ReadByte();
        EventList = new List<int>();
        for (int i = 0; i < num; ++i)
        {
            EventList.Add(ios.ReadInt32());
        }

        num = ios.ReadByte();
        ResultList = new List<int>();
        for (int i = 0; i < num; ++i)
        {
            ResultList.Add(ios.ReadInt32());
        }

        num = ios.ReadByte();
        SuccessList = new List<bool>();
        for (int i = 0; i < num; ++i)
        {
            SuccessList.Add(ios.ReadBoolean());
        }
        // Set last, so on a first read a throw partway through leaves IsInit false.
        IsInit = true;
    }

    public int GetPromValue(PromType promType)
    {
        int prom = PromDic.ContainsKey(promType) ? PromDic[promType] : 0;
        return prom + GameConstUtils.num_child_prom_start;
    }
}
