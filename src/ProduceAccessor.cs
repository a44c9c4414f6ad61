/*
 * Holds the player's production queue and reports which recipes are due. The copy and snapshot
 * constructors share the source list rather than copying it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProduceAccessor : DescObject
{
    public List<ProduceItem> ProduceList = new List<ProduceItem>();

    public ProduceAccessor()
    {

    }

    public ProduceAccessor(ProduceAccessor origin)
    {
        this.ProduceList = origin.ProduceList;
    }

    public ProduceAccessor(NetPacket.S2C_SnapShotProduceBotting msg)
    {
        this.ProduceList = msg.ProduceItemList;
    }

    /// <summary>
    /// An item counts as finished when its FinishTime is at or before the current AppTimer
    /// timestamp. A recipe with several finished items appears once per item. The list is empty
    /// when nothing is due.
    /// </summary>
    public List<int> GetFinishRecipeList()
    {
        List<int> retVal = new List<int>();
        for (int i = 0; i < ProduceList.Count; i++)
        {
            if (ProduceList[i].FinishTime <= AppTimer.CurTimeStampMsSecond)
            {
                retVal.Add(ProduceList[i].RecipeID);
            }
        }
        return retVal;

    }
}
