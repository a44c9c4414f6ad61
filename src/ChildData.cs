/*
 * Extends Child with per-player state read from a binary stream: level (turned into level-up
 * data), fate, birth, nature and disposition indices, attribute values by PromType, spells, and
 * pet inventory positions. Helpers compute a battle value, check whether a pet is equipped, and
 * lay spells and pets out into fixed slot arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class ChildData : Child
{
    public ChildData()
    {
    }

    public ChildData(Child origin) : base(origin)
    {
    }
    public int FateIdx;
    public int BirthIdx;
    public int NatureIdx;
    public int DispositionIdx;
    public Dictionary<PromType, int> PromDic = new Dictionary<PromType, int>();
    public bool isEquip = false;
    public ChildLevelUp ChildLevelUp;

    public List<int> SpellList;
    public int[] PetList;


    /// <summary>
    /// Write-only. Setting it replaces ChildLevelUp with the fetched level-up copy for that level.
    /// </summary>
    private int Level
    {
        set
        {
            ChildLevelUp = ChildLevelUp.ChildLevelUpFetcher.GetChildLevelUpByCopy(value);
        }
    }

    public void ReadFrom(BinaryReader ios)
    {
        // Order must match the stream: int16 level, five int32 indices, then three byte-counted
        // lists of attributes, spells and pets.
        Level = ios.ReadInt16();
        Idx = ios.ReadInt32();
        FateIdx = ios.ReadInt32();
        BirthIdx = ios.ReadInt32();
        NatureIdx = ios.ReadInt32();
        DispositionIdx = ios.ReadInt32();
        PromDic = new Dictionary<PromType, int>();
        int num = ios.ReadByte();
        for (int i = 0; i < num; ++i)
        {
            PromType promType = (PromType)ios.ReadByte();
            int vaule = ios.ReadInt32();
            // A repeated attribute type keeps the last value instead of throwing.
            if (PromDic.ContainsKey(promType))
            {
                PromDic[promType] = vaule;
            }
            else
            {
                PromDic.Add(promType, vaule);
            }
        }

        num = ios.ReadByte();
        SpellList = new List<int>();
        for (int i = 0; i < num; ++i)
        {
            SpellList.Add(ios.ReadInt32());
        }

        num = ios.ReadByte();
        PetList = new int[num];
        for (int i = 0; i < num; ++i)
        {
            // Pet positions are signed bytes. A negative one marks an empty slot, which IsPetEquip
            // and GetAssemPet skip.
            PetList[i] = ios.ReadSByte();
        }
    }

    public int GetPromValue(PromType promType)
    {
        // A missing type counts as 0 before num_child_prom_start is added.
        int prom = PromDic.ContainsKey(promType) ? PromDic[promType] : 0;
        return prom + GameConstUtils.num_child_prom_start;
    }

    /// <summary>
    /// 获取战姬战力值
    /// </summary>
    public int GetBattleValue()
    {
        int battleValue = 0;
        List<int> promDicValue = new List<int>(PromDic.Values);
        for (int i = 0; i < promDicValue.Count; i++)
        {
            battleValue += promDicValue[i];
        }
        // Sums all attribute values and divides by 10 with integer division, floored at 1. For
        // example, 30 and 45 give 75/10 = 7, and an empty dictionary gives 1.
        return Mathf.Max(1, battleValue / 10);
    }

    /// <summary>
    /// 获取战姬战力值
    /// </summary>
    public static int GetBattleValue(Dictionary<PromType, int> promDic)
    {
        int battleValue = 0;
        foreach (var item in promDic)
        {
            battleValue += item.Value;
        }
        return Mathf.Max(1, battleValue / 10);
    }

    public bool IsPetEquip(int petId)
    {
        Pet pet = null;
        for (int i = 0; i< PetList.Length; i++)
        {
            if (PetList[i] <0) continue;
            pet = PlayerPrefsBridge.Instance.GetPetByPosInventory(PetList[i], true);
            if (pet != null && pet.Idx ==petId) return true;
        }
        return false;
    }

    public Spell[] GetAssemSpell()
    {
        // Works on a copy, so SpellList is unchanged. Each of the 6 slots takes the first
        // remaining spell whose type matches the slot's PosType and removes it, so a spell fills
        // at most one slot. Slots with no match stay null.
        List<int> spelllist = new List<int>(SpellList);
        Spell[] spells = new Spell[6];
        for (int spellIndex = 0; spellIndex < spells.Length; spellIndex++)
        {
            for (int sl = 0; sl < spelllist.Count; sl++)
            {
                Spell spell = LSpell.SpellFetcher.GetSpellByCopy(spelllist[sl]);
                if (TUtility.GetSpellType((Spell.PosType)spellIndex) == spell.Type)
                {
                    spells[spellIndex] = spell;
                    spelllist.RemoveAt(sl);
                    break;
                }
            }
        }
        return spells;
    }

    public Pet[] GetAssemPet()
    {
        Pet[] pets = new Pet[3];
        for (int i = 0; i < pets.Length; i++)
        {
            // Only the first 3 positions are used. A slot past PetList's length or with a negative
            // position stays null.
            if (i < PetList.Length && PetList[i] >= 0)
            {
                pets[i] = PlayerPrefsBridge.Instance.GetPetByPosInventory(PetList[i], true);
            }
        }
        return pets;
    }
}
