/*
 * Reads one production entry and caches its recipe type.
 */
using NetPacket;

public class ProduceItem
{
    public int RecipeID;
    public int Num;
    public long FinishTime;
    public Recipe.RecipeType MyRecipeType;

    public ProduceItem()
    {

    }

    /// <summary>
    /// Reads an Int32 recipe id, a byte count and an Int64 finish time. The recipe type is then
    /// looked up from the recipe table.
    /// </summary>
    public void ReadFrom(System.IO.BinaryReader ios)
    {
        RecipeID = ios.ReadInt32();
        Num = ios.ReadByte();
        FinishTime = ios.ReadInt64();
        Recipe recipe = Recipe.RecipeFetcher.GetRecipeByCopy(RecipeID);
        MyRecipeType = recipe.Type;
    }
}
