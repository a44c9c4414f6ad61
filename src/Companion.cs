/*
 * Represents one companion record whose data comes from Serialize, which reads the base DescObject
 * fields, four Int32 values and seven byte-counted lists into properties only this class can set.
 * The copy constructor reuses the source's array references, and a static fetcher, settable once,
 * is shared by all companions.
 */
using System;
using System.IO;

public class Companion : DescObject
{
    static ICompanionFetcher mCompanionFetcher;

    /// <summary>
    /// Read from the stream as a full Int32 and cast, so numbers outside these ten members are kept
    /// as raw values.
    /// </summary>
    public enum CompanionType
    {
        None,
        Jin,
        Mu,
        Shui,
        Huo,
        Tu,
        WiseMan, //贤士系
        LongevityOld, //长老系
        NewTalent, //新秀系
        Joker, //异人系
    }

    public Companion()
    {

    }

    /// <summary>
    /// Arrays are assigned by reference, so changing an element through the copy also changes it in
    /// the original.
    /// </summary>
    public Companion(Companion origin)
        : base(origin)
    {
        this.Quality = origin.Quality;
        this.Type = origin.Type;
        this.Attribute = origin.Attribute;
        this.AttValue = origin.AttValue;
        this.SpellLoot = origin.SpellLoot;
        this.Item = origin.Item;
        this.BookSpell = origin.BookSpell;
        this.UnlockLevel = origin.UnlockLevel;
        this.SexName = origin.SexName;
    }

    /// <summary>
    /// Only the first non-null assignment takes effect; later ones are ignored.
    /// </summary>
    public static ICompanionFetcher CompanionFetcher
    {
        set
        {
            if (mCompanionFetcher == null)
            {
                mCompanionFetcher = value;
            }
        }
        get { return mCompanionFetcher; }
    }

    public int Quality { get; private set; }

    public CompanionType Type { get; private set; }

    public int[] Attribute { get; private set; }

    public int[] AttValue { get; private set; }

    public int MinTalent { get; private set; }

    public int MaxTalent { get; private set; }

    public int[] SpellLoot { get; private set; }

    public int Item { get; private set; }

    public int[] BookSpell { get; private set; }

    public int[] UnlockLevel { get; private set; }

    public string[] SexName { get; private set; }

    public int[] Sect { get; private set; }

    public int BuildEvent { get; private set; }

    /// <summary>
    /// Read order differs from declaration order and must match the stream: Item, Quality, Type and
    /// BuildEvent as Int32, then Sect, SpellLoot, UnlockLevel, Attribute, AttValue and BookSpell as
    /// byte-counted Int32 lists, and finally SexName as byte-counted UTF strings.
    /// </summary>
    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        this.Item = ios.ReadInt32();
        this.Quality = ios.ReadInt32();
        this.Type = (CompanionType)ios.ReadInt32();
        this.BuildEvent = ios.ReadInt32();

        int num = ios.ReadByte();
        Sect = new int[num];
        for (int i = 0; i < num; i++)
        {
            Sect[i] = ios.ReadInt32();
        }
        num = ios.ReadByte();
        SpellLoot = new int[num];
        for (int i = 0; i < num; i++)
        {
            SpellLoot[i] = ios.ReadInt32();
        }
        num = ios.ReadByte();
        UnlockLevel = new int[num];
        for (int i = 0; i < num; i++)
        {
            UnlockLevel[i] = ios.ReadInt32();
        }
        num = ios.ReadByte();
        Attribute = new int[num];
        for (int i = 0; i < num; i++)
        {
            Attribute[i] = ios.ReadInt32();
        }
        num = ios.ReadByte();
        AttValue = new int[num];
        for (int i = 0; i < num; i++)
        {
            AttValue[i] = ios.ReadInt32();
        }
        num = ios.ReadByte();
        BookSpell = new int[num];
        for (int i = 0; i < num; i++)
        {
            BookSpell[i] = ios.ReadInt32();
        }

        num = ios.ReadByte();
        SexName = new string[num];
        // A byte counter suffices because the count itself came from one byte, at most 255.
        for (byte i = 0; i < num; i++)
        {
            SexName[i] = NetUtils.ReadUTF(ios);
        }
    }

}
