using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Loot record: parallel lists of goods type, goods id and amount, one entry per goods. For
/// Wealth goods the id is a GamePlayer.WealthType.
/// </summary>
public class Loot : DescObject
{
    private static ILootFetcher mFetcher;

    public Loot()
    {

    }

    public Loot(Loot origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mGoods = origin.mGoods;
        this.mAmount = origin.mAmount;
    }

    public static ILootFetcher LootFetcher
    {
        get { return mFetcher; }
        set
        {
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    /// <summary>
    /// One drop per goods entry of each loot, in order. Ids of 0 or less and unknown ids add
    /// nothing.
    /// </summary>
    public static List<GoodsDrop> GetGoodsDropList(params int[] lootIds)
    {
        List<GoodsDrop> drops = new List<GoodsDrop>();
        foreach (Loot loot in GetLoots(lootIds))
        {
            for (int i = 0; i < loot.mGoods.Length; i++)
            {
                drops.Add(new GoodsDrop((LootType)loot.mType[i], loot.mGoods[i], loot.mAmount[i]));
            }
        }
        return drops;
    }

    /// <summary>
    /// Runs the callback once the goods of the loots are at hand. The loot and goods tables are
    /// loaded with the other tables at start, so it runs at once.
    /// </summary>
    public static void EnsureGetGoodsDrop(Action callback, params int[] lootIds)
    {
        callback();
    }

    /// <summary>
    /// One "name×amount" text per goods entry of each loot, e.g. "灵石×500".
    /// </summary>
    public static List<string> GetGoodsListString(params int[] lootIds)
    {
        List<string> texts = new List<string>();
        foreach (Loot loot in GetLoots(lootIds))
        {
            for (int i = 0; i < loot.mGoods.Length; i++)
            {
                texts.Add(string.Format("{0}×{1}", GetGoodsName((LootType)loot.mType[i], loot.mGoods[i]), loot.mAmount[i]));
            }
        }
        return texts;
    }

    private static List<Loot> GetLoots(int[] lootIds)
    {
        List<Loot> loots = new List<Loot>();
        for (int i = 0; i < lootIds.Length; i++)
        {
            if (lootIds[i] <= 0)
            {
                continue;
            }
            Loot loot = LootFetcher.GetLootByCopy(lootIds[i]);
            if (loot != null)
            {
                loots.Add(loot);
            }
        }
        return loots;
    }

    public static string GetGoodsName(LootType type, int goodsIdx)
    {
        DescObject goods = null;
        switch (type)
        {
            case LootType.Wealth:
                var wealth = (GamePlayer.WealthType)goodsIdx;
                return wealth != GamePlayer.WealthType.None && Enum.IsDefined(typeof(GamePlayer.WealthType), wealth) ? wealth.GetDesc() : "未知";
            case LootType.Item:
                goods = Item.ItemFetcher.GetItemByCopy(goodsIdx);
                break;
            case LootType.Equip:
                goods = Equip.EquipFetcher.GetEquipByCopy(goodsIdx);
                break;
            case LootType.Spell:
                goods = LSpell.SpellFetcher.GetSpellByNoCopy(goodsIdx);
                break;
            case LootType.Pet:
                goods = Pet.PetFetcher.GetPetByCopy(goodsIdx);
                break;
        }
        return goods != null ? goods.Name : "未知";
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mType = ReadBinaryTool.ReadArrayByte(ios);
        mGoods = ReadBinaryTool.ReadArrayInt(ios);
        mAmount = ReadBinaryTool.ReadArrayInt(ios);
    }

    private int[] mType;
    private int[] mGoods;
    private int[] mAmount;

    public enum LootType
    {
        Wealth,
        Item,
        Equip,
        Spell,
        Pet,
    }
}
