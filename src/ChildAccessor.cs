/*
 * Tracks the player's children: owned child data keyed by index, the level-up finish time, and
 * travel state with its income. Time checks compare stored millisecond timestamps with AppTimer's
 * current time, and a zero timestamp means nothing is in progress. GetChildDic merges the full
 * child list from the fetcher with the owned dictionary and a list of unlocked indices to give
 * each child a develop state. IsPetEquip searches the owned children for a pet.
 */
using System.Collections.Generic;

public class ChildAccessor : DescObject
{
	public int CurLevelUpChild = 0;

    public long LevelUpFinishTime = 0L;

    public bool TravelCostDiamond = false;

    public int TravelIncomeExp = 0;

    public int TravelIncomPotential = 0;

    private long mTravelStartTime = 0L;

	/// <summary>
	/// Write-only. It is read back through getChildTravelStartTime, which shifts it.
	/// </summary>
	public long TravelStartTime
	{
		set{
			mTravelStartTime = value;
		}
	}

    public Dictionary<int, ChildData> ChildDic = new Dictionary<int, ChildData>();

    public bool IsChildNewMsg = false;

    public bool IsChildLevelUpFinish
    {
        get
        {
            if (LevelUpFinishTime == 0L) return false;
            return LevelUpFinishTime<= AppTimer.CurTimeStampMsSecond;
        }
    }

    public bool IsTravelInfoInit = false;

    public bool IsChildTravelFinish
    {
        get
        {
            // Travel is finished once the shifted start plus num_time_child_travel_cost is at or
            // before now.
            if (mTravelStartTime == 0L) return false;
            return getChildTravelStartTime() + GameConstUtils.num_time_child_travel_cost <=AppTimer.CurTimeStampMsSecond;
        }
    }

    /// <summary>
    /// type 0 sums AutoExp and any other type sums AutoPotential, over owned children that have
    /// level-up data.
    /// </summary>
    public int GetTravelIncom(int type)
    {
        int incom = 0;
        foreach (var item in ChildDic)
        {
            ChildLevelUp levelUp = item.Value.ChildLevelUp;
            if (levelUp != null)
            {
                if (type == 0)
                {
                    incom += levelUp.AutoExp;
                }
                else
                {
                    incom += levelUp.AutoPotential;
                }
            }
        }
        return incom;
    }
    public long getChildTravelStartTime() {
		// The stored start minus time_child_travel_can_finish. For example, a stored 100000 with a
		// constant of 30000 gives 70000.
		return  mTravelStartTime - GameConstUtils.time_child_travel_can_finish;
	}

    public Dictionary<int, ChildData> GetChildDic(List<int> unLockChild)
    {
        List<Child> childList = Child.ChildFetcher.GetChildAllByCopy();
        Dictionary<int, ChildData> childDic = new Dictionary<int, ChildData>();
        for (int i = 0; i < childList.Count; i++)
        {
            Child child = childList[i];
            // Owned children become Develop, unlocked but unowned ones UnDevelop, and the rest
            // Lock. Owned entries are the same ChildData objects, so their mState is changed in
            // place.
            if (ChildDic.ContainsKey(child.Idx))
            {
                ChildData data = ChildDic[child.Idx];
                data.mState = Child.DevelopState.Develop;
                childDic.Add(child.Idx, data);
            }
            else if (unLockChild.Contains(child.Idx))
            {
                ChildData data = new ChildData(child);
                data.mState = Child.DevelopState.UnDevelop;
                childDic.Add(child.Idx, data);
            }
            else
            {
                ChildData data = new ChildData(child);
                data.mState = Child.DevelopState.Lock;
                childDic.Add(child.Idx, data);
            }
        }
        // Returns null, not an empty dictionary, when the fetcher yields no children.
        if (childDic.Count <= 0)
            return null;
        return childDic;
    }

    public bool IsPetEquip(int petId, out int childIdx)
    {
		// Gives the first owned child whose pets include petId. childIdx is 0 when none does.
		foreach(var childpair in ChildDic) {
			if(childpair.Value.IsPetEquip(petId)) {
				childIdx = childpair.Value.Idx;
				return true;
			}
		}

        childIdx = 0;
        return false;
    }
}
