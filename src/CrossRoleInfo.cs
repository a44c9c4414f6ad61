/*
 * Decodes a player's cross-mode build: three ints, then four byte-counted lists of 32-bit ints,
 * then byte-counted bonus pairs. Every collection is replaced by a new one on each read, not
 * appended to.
 */
using System.Collections.Generic;
using System.IO;

public class CrossRoleInfo
{
    public int BaseHeroID;
    public int MentalSpell;
    public int SavePlayerLevel;
    public List<int> SpellList = new List<int>();
    public List<int> SoulBodyList = new List<int>();
    public List<int> PetList = new List<int>();
    public int[] Rule = { };
    public Dictionary<PromType, int> PromDic = new Dictionary<PromType, int>();

    public void ReadFrom(BinaryReader ios)
    {
        BaseHeroID = ios.ReadInt32();
        SavePlayerLevel = ios.ReadInt32();
        MentalSpell = ios.ReadInt32();
        // Each count is one byte, so each list holds at most 255 entries.
        byte size = ios.ReadByte();
        SpellList = new List<int>();
        for (int i = 0; i < size; ++i)
        {
            SpellList.Add(ios.ReadInt32());
        }

        size = ios.ReadByte();
        SoulBodyList = new List<int>();
        for (int i = 0; i < size; ++i)
        {
            SoulBodyList.Add(ios.ReadInt32());
        }

        size = ios.ReadByte();
        PetList = new List<int>();
        for (int i = 0; i < size; ++i)
        {
            PetList.Add(ios.ReadInt32());
        }

        size = ios.ReadByte();
        Rule = new int[size];
        for (int i = 0; i < size; ++i)
        {
            Rule[i] = ios.ReadInt32();
        }

        size = ios.ReadByte();
        PromDic = new Dictionary<PromType, int>();
        for (int i = 0; i < size; ++i)
        {
            var prom = (PromType) ios.ReadByte();
            var extraValue = ios.ReadInt32();
            // Repeated prom types are summed; entries of 5 and 3 for the same type store 8.
            if (PromDic.ContainsKey(prom))
            {
                PromDic[prom] += extraValue;
            }
            else
            {
                PromDic.Add(prom, extraValue);
            }
        }
    }
}
