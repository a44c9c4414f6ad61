/// <summary>
/// One thing a loot gives: its kind, the id (for wealth, a GamePlayer.WealthType) and how many.
/// </summary>
public class GoodsDrop
{
    public Loot.LootType Type;
    public int GoodsIdx;
    public int Amount;

    public GoodsDrop(Loot.LootType type, int goodsIdx, int amount)
    {
        Type = type;
        GoodsIdx = goodsIdx;
        Amount = amount;
    }

    public static GoodsDrop CreateWealth(GamePlayer.WealthType type, int amount)
    {
        return new GoodsDrop(Loot.LootType.Wealth, (int)type, amount);
    }
}
