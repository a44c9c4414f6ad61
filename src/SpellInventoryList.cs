/*
 * Stores spells in a list in which each position is a slot and a slot may hold null. Lookups scan
 * linearly, skip null slots and treat id 0 as "none". AddGoods picks a slot with GetNextFreePos
 * and writes the spell through AddGoodsOnPos, which pads the list with nulls when the position
 * lies past the end. Removal by object, id or position goes through List.Remove, which shifts
 * later spells down one position. IsUsedLength counts only non-null slots, while GetListLength
 * counts every slot.
 */
using System.Collections.Generic;

public class SpellInventoryList
{
    private List<Spell> mAllInventory;
    private int mCapacity;

    public SpellInventoryList()
    {
        mAllInventory = new List<Spell>();
    }

    /// <summary>
    /// Returns the position of the first spell whose Idx matches. It returns -1 for id 0 or when no
    /// spell matches.
    /// </summary>
    public int IndexOf(int id)
    {
        if (id == 0)
        {
            return -1;
        }
        for (int index = 0; index < mAllInventory.Count; index++)
        {
            Spell spell = mAllInventory[index];
            if (spell != null && spell.Idx == id)
            {
                return index;
            }
        }
        return -1;
    }

    public Spell GetGoodsById(int id)
    {
        if (id == 0)
        {
            return null;
        }
        for (int index = 0; index < mAllInventory.Count; index++)
        {
            Spell spell = mAllInventory[index];
            if (spell != null && spell.Idx == id)
            {
                return spell;
            }
        }
        return null;
    }

    public Spell GetGoodsByGId(int id)
    {
        if (id == 0)
        {
            return null;
        }

        // Compares ids with the last decimal digit dropped. For example, id 1234 matches any spell
        // whose Idx is 1230 to 1239, and the lowest such slot wins.
        int gId = id/10;
        Spell spell;
        for (int index = 0; index < mAllInventory.Count; index++)
        {
            spell = mAllInventory[index];
            if (spell != null && spell.Idx/10 == gId)
            {
                return spell;
            }
        }
        return null;
    }

    public bool RemoveGoods(Spell obj)
    {
        // Removes the first equal element and shifts the rest down, so the positions of later
        // spells change.
        return mAllInventory.Remove(obj);
    }

    public Spell RemoveGoodsByIdx(int idx)
    {
        Spell spell = GetGoodsById(idx);
        if (spell != null)
        {
            RemoveGoods(spell);
        }
        return spell;
    }

    public Spell RemoveGoodsByPos(int pos)
    {
        // A null slot or an out-of-range position returns null and removes nothing.
        Spell spell = GetGoodsByPos(pos);
        if (spell != null)
        {
            RemoveGoods(spell);
        }
        return spell;
    }

    public Spell GetGoodsByPos(int pos)
    {
        if (pos < 0 || pos >= mAllInventory.Count)
        {
            return null;
        }
        Spell spell = mAllInventory[pos];
        if (spell != null)
        {
            return spell;
        }
        return null;
    }

    public int AddGoods(Spell newGoods)
    {
        int newIdx = GetNextFreePos(newGoods);
        if (newIdx >= 0)
        {
            AddGoodsOnPos(newGoods, newIdx);
            return newIdx;
        }
        return -1;
    }

    public Spell AddGoodsOnPos(Spell newGoods, int pos)
    {
        // A negative position is logged and returns null. Inside the list, the slot is overwritten
        // and its old spell is discarded. A position equal to Count appends. Beyond Count, the
        // list is padded first: with Count 2 and pos 5, nulls fill positions 2 to 5, then position
        // 5 is set, giving Count 6.
        if (pos < 0)
        {
            TDebug.LogError(string.Format("位置越界，背包长度[{0}]|Pos[{1}]", mAllInventory.Count, pos));
            return null;
        }
        if (pos < mAllInventory.Count && mAllInventory[pos] == null)
        {
            mAllInventory[pos] = newGoods;
        }
        else if (pos < mAllInventory.Count && mAllInventory[pos] != null)
        {
            mAllInventory[pos] = newGoods;
        }
        else if (pos <= mAllInventory.Count)
        {
            mAllInventory.Insert(pos, newGoods);
        }
        else if (mAllInventory.Count < pos)
        {
            for (int i = mAllInventory.Count; i <= pos; i++)
            {
                mAllInventory.Add(null);
            }
            mAllInventory[pos] = newGoods;
        }
        return mAllInventory[pos];
    }

    public Spell ReplaceGoodsOnPos(Spell goods, int pos)
    {
        // Only an existing position is changed. It returns the previous occupant, which may be
        // null; an out-of-range position returns null and changes nothing.
        if (pos >= 0 && pos < mAllInventory.Count)
        {
            Spell oldGood = mAllInventory[pos];
            mAllInventory[pos] = goods;
            return oldGood;
        }
        return null;
    }

    public List<Spell> GetAllSpellNoCopy()
    {
        // Returns the backing list itself, so any change made through it changes the inventory.
        return mAllInventory;
    }

    /// <summary>
    /// Reuses the slot of a spell with the same Idx, or one with Idx 0. Otherwise the first empty
    /// slot, or the end of the list when none is empty.
    /// </summary>
    private int GetNextFreePos(Spell goodsToAdd)
    {
        Spell spell = null;
        for (int index = 0; index < mAllInventory.Count; index++)
        {
            spell = mAllInventory[index];
            if (spell != null)
            {
                if (spell.Idx == goodsToAdd.Idx || spell.Idx == 0)
                {
                    return index;
                }
            }
        }
        // A null slot is reused before the list grows. For example, slots [A, null, B] with no
        // matching or zero Idx give position 1 for a new spell.
        int free = mAllInventory.IndexOf(null);
        return free >= 0 ? free : mAllInventory.Count;
    }

    public int IsUsedLength()
    {
        int sum = 0;

        // Null slots left by padding or by ReplaceGoodsOnPos are not counted.
        for (int i = 0; i < mAllInventory.Count; i++)
        {
            if (mAllInventory[i] != null)
            {
                sum++;
            }
        }

        return sum;
    }


    public int GetListLength()
    {
        return mAllInventory.Count;
    }
    
    public int getInventoryCount(ItemInventoryType type = ItemInventoryType.None)
    {
        return IsUsedLength();
    }

}
