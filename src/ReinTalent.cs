/*
 * Holds one talent record read from a binary stream: its layer, slot, required level, a mutex id,
 * and per-level arrays for costs, spells and potential values. Serialize fills every field after
 * the base DescObject fields. The copy constructor shares the arrays with the source record. A
 * static fetcher, which keeps its first non-null value, is the lookup hook for these records.
 * GetKey builds a key from layer and position, and GetTalentCanLearn checks the next level against
 * the stored requirements.
 */
using System.Collections.Generic;
using System.IO;
/// <summary>
/// 描述
/// </summary>
public class ReinTalent : DescObject
{
    public int Layer { get; private set; }
    public int Mutex { get; private set; }
    //位置
    public int Position { get; private set; }
    //需要的铭文等级
    public int Need { get; private set; }
    //需要激活的术法
    public int[] Rein { get; private set; }
    //每级对应的口诀术法
    public int[] BookSpell { get; private set; }
    //激活的术法
    public int[] Spell { get; private set; }
    //潜修提升的数值
    public int[] Potential { get; private set; }

    private static IReinTalentFetcher mReinTalentFetcher;

    public ReinTalent()
    {
    }

    /// <summary>
    /// The arrays are assigned by reference, so the copy and the origin share the same Rein, Spell,
    /// BookSpell and Potential arrays.
    /// </summary>
    public ReinTalent(ReinTalent origin) : base(origin)
    {
        Layer = origin.Layer;
        Mutex = origin.Mutex;
        Position = origin.Position;
        Need = origin.Need;
        BookSpell = origin.BookSpell;
        Spell = origin.Spell;
        Potential = origin.Potential;
        Rein = origin.Rein;
    }

    public static IReinTalentFetcher ReinTalentFetcher
    {
        get
        {
            return mReinTalentFetcher;
        }
        set
        {
            // Once a non-null fetcher is stored, later assignments are ignored.
            if (mReinTalentFetcher == null)
            {
                mReinTalentFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        // Wire order: layer and position as single bytes, need and mutex as Int32, then four
        // byte-length-prefixed Int32 arrays in the order BookSpell, Spell, Rein, Potential, so
        // each array holds at most 255 entries.
        Layer = ios.ReadByte();
        Position = ios.ReadByte();
        Need = ios.ReadInt32();
        Mutex = ios.ReadInt32();
        int length = ios.ReadByte();
        BookSpell = new int[length];
        for (int i = 0; i < length; i++)
            BookSpell[i] = ios.ReadInt32();
        length = ios.ReadByte();
        Spell = new int[length];
        for (int i = 0; i < length; i++)
            Spell[i] = ios.ReadInt32();
        length = ios.ReadByte();
        Rein = new int[length];
        for (int i = 0; i < length; i++)
            Rein[i] = ios.ReadInt32();
        length = ios.ReadByte();
        Potential = new int[length];
        for (int i = 0; i < length; i++)
            Potential[i] = ios.ReadInt32();
    }

    public static int GetKey(int layer, int pos)
    {
        // Example: layer 3, position 7 gives 307; keys stay distinct only while pos is below 100.
        return layer * 100 + pos;
    }

    /// <summary>
    /// 是否可以学习
    /// </summary>
    /// <param name="costReinPoint">需要的铭文等级</param>
    /// <param name="curLevel">当前等级</param>
    /// <param name="remainReinPoint">剩余等级</param>
    /// <param name="mutexs">互斥的技能</param>
    /// <returns></returns>
    public bool GetTalentCanLearn(int costReinPoint, int curLevel, int remainReinPoint, List<int> mutexs)
    {
        if (costReinPoint < Need)
        {
            return false;
        }

        // curLevel indexes Rein, so a level at or past its length has no further cost defined.
        // Example: Rein of length 3 covers levels 0 to 2, and curLevel 3 returns false.
        if (curLevel >= Rein.Length)
        {
            return false;
        }

        // Rein[curLevel] is the point cost of the next level; remaining 4 against a cost of 5
        // fails.
        if (remainReinPoint < Rein[curLevel])
        {
            return false;
        }
        // The mutex only blocks the first learn (curLevel 0 or below), so a talent already learned
        // can keep leveling even when its mutex id is in the list. mutexs must be non-null
        // whenever Mutex is positive, or Contains throws.
        if (Mutex > 0 && mutexs.Contains(Mutex) && curLevel <= 0)
        {
            return false;
        }
        return true;
    }
}
