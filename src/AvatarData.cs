/*
 * Holds an avatar's pet ids, spell ids and per-type values, which ReadFrom fills from a binary
 * stream.
 */
using System.IO;
using System.Collections.Generic;
public class AvatarData : DescObject
{
    public List<int> PetList = new List<int>();
    public List<int> SpellList = new List<int>();
    public Dictionary<PromType, int> PromDic = new Dictionary<PromType, int>();

    public void ReadFrom(BinaryReader ios)
    {
        // Each section is a one-byte count (0 to 255) followed by that many entries. Entries are
        // Int32 ids for the lists, or a type byte plus an Int32 value for the dictionary.
        var n = ios.ReadByte();
        for (int i = 0; i < n; i++)
        {
            PetList.Add(ios.ReadInt32());
        }
        n = ios.ReadByte();
        for (int i = 0; i < n; i++)
        {
            SpellList.Add(ios.ReadInt32());
        }
        n = ios.ReadByte();
        for (int i = 0; i < n; i++)
        {
            var type = (PromType) ios.ReadByte();
            var val = ios.ReadInt32();
            // Dictionary.Add throws if the stream repeats a type, or if ReadFrom runs twice on the
            // same instance.
            PromDic.Add(type, val);
        }
    }
}
