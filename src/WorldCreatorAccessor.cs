/*
 * Holds the world creator state: flags, exchange counters, timestamps, resource stock and the map
 * positions with their land and buildings. ReadFrom or FreshValue replaces this state wholesale.
 * Exchange costs are looked up in GameConstUtils tables by how many exchanges have been made.
 * GetMapItems expands the sparse position map into a full grid and marks each position locked
 * unless GetUnlockPos finds it beside a land position. GetCanCreateBuilding filters the building
 * templates by the land at a position, by prerequisite buildings and by sort groups already in
 * use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WorldCreatorAccessor
{
	public long LastFreeExchangeFreshTime;

	public long DailyFreshTime;

	public int FreeExchangeNum;

	public long LastSageRewardTime;

	public int SageLevelRewardedLevel;

	public bool IsOpened;

	/// <summary>
	/// Sparse map from grid position to site data; only positions read from the stream are present.
	/// </summary>
	public Dictionary<int, CreatorSiteData> CurMapItemDic = new Dictionary<int, CreatorSiteData>();

	public Dictionary<GamePlayer.WealthType, int> ExchangeNumDic = new Dictionary<GamePlayer.WealthType, int>();

	public Dictionary<CreateResourceEnum, int> RescoureDic = new Dictionary<CreateResourceEnum, int>();

	public bool IsInit;

	public int SagePointRank;

	public bool IsPullSagePointRank;

	/// <summary>
	/// Copies the scalar fields and assigns origin's dictionaries by reference, so both objects
	/// then share the same dictionary instances; SagePointRank and IsPullSagePointRank keep their
	/// own values.
	/// </summary>
	public void FreshValue(WorldCreatorAccessor origin)
	{
		this.IsOpened = origin.IsOpened;
		this.IsInit = origin.IsInit;
		this.FreeExchangeNum = origin.FreeExchangeNum;
		this.SageLevelRewardedLevel = origin.SageLevelRewardedLevel;
		this.LastSageRewardTime = origin.LastSageRewardTime;
		this.LastFreeExchangeFreshTime = origin.LastFreeExchangeFreshTime;
		this.DailyFreshTime = origin.DailyFreshTime;
		this.ExchangeNumDic = origin.ExchangeNumDic;
		this.RescoureDic = origin.RescoureDic;
		this.CurMapItemDic = origin.CurMapItemDic;
	}

	/// <summary>
	/// True when any site holds this building id.
	/// </summary>
	public bool HaveBuilding(int buildingIdx)
	{
		using (Dictionary<int, CreatorSiteData>.ValueCollection.Enumerator enumerator = this.CurMapItemDic.Values.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.Building == buildingIdx)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Fixed wire order; each map uses a byte count, exchange counts are single bytes, and a
	/// repeated key keeps the last value.
	/// </summary>
	public void ReadFrom(BinaryReader ios)
	{
		this.IsOpened = ios.ReadBoolean();
		this.IsInit = ios.ReadBoolean();
		this.FreeExchangeNum = (int)ios.ReadByte();
		this.SageLevelRewardedLevel = (int)ios.ReadInt16();
		this.LastSageRewardTime = ios.ReadInt64();
		this.LastFreeExchangeFreshTime = ios.ReadInt64();
		this.DailyFreshTime = ios.ReadInt64();
		this.ExchangeNumDic = new Dictionary<GamePlayer.WealthType, int>();
		int count = (int)ios.ReadByte();
		for (int i = 0; i < count; i++)
		{
			GamePlayer.WealthType key = (GamePlayer.WealthType)ios.ReadByte();
			int value = (int)ios.ReadByte();
			this.ExchangeNumDic[key] = value;
		}
		count = (int)ios.ReadByte();
		this.RescoureDic = new Dictionary<CreateResourceEnum, int>();
		for (int j = 0; j < count; j++)
		{
			CreateResourceEnum resourceType = (CreateResourceEnum)ios.ReadByte();
			int resourceNum = ios.ReadInt32();
			this.RescoureDic[resourceType] = resourceNum;
		}
		count = (int)ios.ReadByte();
		this.CurMapItemDic = new Dictionary<int, CreatorSiteData>();
		for (int k = 0; k < count; k++)
		{
			int pos = (int)ios.ReadByte();
			CreatorSiteData creatorSiteData = new CreatorSiteData();
			creatorSiteData.ReadFrom(ios);
			this.CurMapItemDic[pos] = creatorSiteData;
		}
	}

	/// <summary>
	/// Returns 0 for any resource not present in the map.
	/// </summary>
	public int GetCreateResourceNum(CreateResourceEnum resourceEnum)
	{
		int result = 0;
		if (!this.RescoureDic.TryGetValue(resourceEnum, out result))
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Lists the building templates that can be built at pos, given the land at that position and
	/// the buildings already on the map.
	/// </summary>
	public List<CreateBuilding> GetCanCreateBuilding(int pos)
	{
		List<CreateBuilding> createBuildingAllNoCopy = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingAllNoCopy();
		List<CreateBuilding> list = new List<CreateBuilding>();
		// landType stays -1 unless pos has land and no building, so every template that needs land
		// is then excluded.
		int landType = -1;
		if (this.CurMapItemDic.ContainsKey(pos))
		{
			CreatorSiteData creatorSiteData = this.CurMapItemDic[pos];
			if (creatorSiteData.Land > 0 && creatorSiteData.Building == 0)
			{
				CreateLand createLandByCopy = CreateLand.CreateLandFetcher.GetCreateLandByCopy(creatorSiteData.Land, false);
				landType = ((createLandByCopy != null) ? createLandByCopy.Type : -1);
			}
		}
		// Collects the ids and sort groups of all built buildings across the whole map, not only
		// at pos.
		HashSet<int> builtBuildings = new HashSet<int>();
		HashSet<int> builtSorts = new HashSet<int>();
		using (Dictionary<int, CreatorSiteData>.ValueCollection.Enumerator enumerator = this.CurMapItemDic.Values.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				CreatorSiteData siteData = enumerator.Current;
				if (siteData.Building > 0)
				{
					builtBuildings.Add(siteData.Building);
					CreateBuilding createBuildingByCopy = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(siteData.Building, false);
					if (createBuildingByCopy != null)
					{
						builtSorts.Add(createBuildingByCopy.Sort);
					}
				}
			}
		}
		for (int i = 0; i < createBuildingAllNoCopy.Count; i++)
		{
			CreateBuilding createBuilding = createBuildingAllNoCopy[i];
			// Three filters apply: the land need is absent or matches, the prerequisite is absent
			// or built somewhere, and the sort group is absent or not yet built. A template with
			// Sort 3 is dropped once any built building has Sort 3.
			if (createBuilding.NeedLand <= 0 || landType == createBuilding.NeedLand)
			{
				if (createBuilding.NeedBuild <= 0 || builtBuildings.Contains(createBuilding.NeedBuild))
				{
					if (createBuilding.Sort <= 0 || !builtSorts.Contains(createBuilding.Sort))
					{
						list.Add(createBuilding);
					}
				}
			}
		}
		return list;
	}

	public int GetCrossGoldExchangeCost(bool isVip)
	{
		int[] array = (!isVip) ? GameConstUtils.array_world_creator_need_cross_gold : GameConstUtils.array_world_creator_need_cross_gold_vip;
		// The exchange count picks the price, and counts past the table reuse its last entry: a
		// 3-entry table after 5 exchanges uses index 2.
		return array[Mathf.Min(array.Length - 1, this.GetExchangeNum(GamePlayer.WealthType.CrossGold))];
	}

	public int GetDiamondExchangeCost(bool isVip)
	{
		int[] array = (!isVip) ? GameConstUtils.array_world_creator_need_diamond : GameConstUtils.array_world_creator_need_diamond_vip;
		// Uses the same indexing as the cross gold cost, but with the diamond exchange count.
		return array[Mathf.Min(array.Length - 1, this.GetExchangeNum(GamePlayer.WealthType.Diamond))];
	}

	public int GetExchangeNum(GamePlayer.WealthType type)
	{
		int result = 0;
		if (!this.ExchangeNumDic.TryGetValue(type, out result))
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Covers every position from 0 to grid max − 1; empty positions get new site objects with no
	/// land and no building.
	/// </summary>
	public Dictionary<int, CreatorSiteData> GetMapItems()
	{
		int world_creator_map_grid_max = GameConstUtils.world_creator_map_grid_max;
		HashSet<int> unlockPos = this.GetUnlockPos(this.CurMapItemDic, world_creator_map_grid_max);
		Dictionary<int, CreatorSiteData> dictionary = new Dictionary<int, CreatorSiteData>();
		CreatorSiteData creatorSiteData = null;
		for (int i = 0; i < world_creator_map_grid_max; i++)
		{
			if (!this.CurMapItemDic.TryGetValue(i, out creatorSiteData))
			{
				creatorSiteData = new CreatorSiteData
				{
					Land = 0,
					Building = 0
				};
			}
			// Stored sites are the same objects as those in CurMapItemDic, so their IsLock is
			// updated in place.
			creatorSiteData.IsLock = !unlockPos.Contains(i);
			dictionary[i] = creatorSiteData;
		}
		return dictionary;
	}

	/// <summary>
	/// Unlocks the up, down, left and right neighbours of each land position on a grid
	/// world_creator_map_line wide. A land position itself is unlocked only when another land
	/// position borders it. With width 5, land at 7 unlocks 2, 12, 6 and 8.
	/// </summary>
	private HashSet<int> GetUnlockPos(Dictionary<int, CreatorSiteData> items, int maxMapItemNum)
	{
		HashSet<int> hashSet = new HashSet<int>();
		int world_creator_map_line = GameConstUtils.world_creator_map_line;
		foreach (KeyValuePair<int, CreatorSiteData> keyValuePair in items)
		{
			if (keyValuePair.Value.Land > 0)
			{
				if (keyValuePair.Key >= world_creator_map_line)
				{
					hashSet.Add(keyValuePair.Key - world_creator_map_line);
				}
				if (keyValuePair.Key <= maxMapItemNum - world_creator_map_line)
				{
					hashSet.Add(keyValuePair.Key + world_creator_map_line);
				}
				// The column checks stop wrapping across rows: with width 5, position 5 gets no
				// left neighbour and position 9 no right one.
				if (keyValuePair.Key % world_creator_map_line > 0)
				{
					hashSet.Add(keyValuePair.Key - 1);
				}
				if (keyValuePair.Key % world_creator_map_line < world_creator_map_line - 1)
				{
					hashSet.Add(keyValuePair.Key + 1);
				}
			}
		}
		return hashSet;
	}

	/// <summary>
	/// Maps each message type to its text key and formats it with parm through
	/// LobbyDialogue.GetDescStr.
	/// </summary>
	public static string GetSystemMsg(CreatroSystemMsg type, params string[] parm)
	{
		string descKey = string.Empty;
		switch (type)
		{
		case CreatroSystemMsg.NewBuilding:
			descKey = "desc_creator_new_building";
			break;
		case CreatroSystemMsg.RewardedSagePoint:
			descKey = "desc_creator_get_sage_point";
			break;
		case CreatroSystemMsg.CompanionScoreUp:
			descKey = "desc_companion_score_upgrade";
			break;
		case CreatroSystemMsg.SageBossBattle:
			descKey = "desc_sage_boss_battle";
			break;
		case CreatroSystemMsg.SageBossEnd:
			descKey = "desc_sage_boss_end";
			break;
		case CreatroSystemMsg.SageBossEndMVP:
			descKey = "desc_sage_boss_end_mvp";
			break;
		}
		return LobbyDialogue.GetDescStr(descKey, parm);
	}
}
