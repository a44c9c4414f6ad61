/*
 * Holds the client-side companion state, read from two binary sections. ReadFrom loads the recruit
 * list, the pending companion events and the per-building reward times. ReadFromInventory loads
 * the owned companions, keyed by Idx, and the current companion. Every query reads only these
 * fields and the static template fetchers, so both read methods must run before any lookup.
 * GetCompanionEvents filters pending events by building and checks item and wealth amounts through
 * PlayerPrefsBridge, while GetCompanionPromAddtion sums attribute bonuses from unlocked book
 * spells and from the current companion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CompanionAccessor
{
	/// <summary>
	/// Companion template Idx of the chosen recruit; GetRecruitSelectCompanionData compares it with
	/// each recruit's Companion.Idx.
	/// </summary>
	public int RecruitSelectIdx;

	public List<CompanionData> RecruitCompanions = new List<CompanionData>();

	public long LastRecruitFreshTime;

	public int RecruitNum;

	public TBigInteger CompanionEventBinary;

	public List<int> CompanionEventList = new List<int>();

	public long LastCompanionEventFreshTime;

	public int CompanionEventSearchNum;

	public int CurCompanion;

	/// <summary>
	/// Owned companions keyed by CompanionData.Idx; ReadFromInventory replaces the whole
	/// dictionary.
	/// </summary>
	public Dictionary<int, CompanionData> CompanionDic = new Dictionary<int, CompanionData>();

	public Dictionary<int, long> LastCompanionRewardTimeDic = new Dictionary<int, long>();

	public string GetRecruitCompanionName(int companionIdx, Hero.Sex playerSex)
	{
		// An owned companion uses its stored Sex; otherwise the value follows the player: 1 for
		// female and 2 for any other sex.
		int sex = 0;
		if (this.CompanionDic.ContainsKey(companionIdx))
		{
			sex = this.CompanionDic[companionIdx].Sex;
		}
		else if (playerSex == Hero.Sex.Female)
		{
			sex = 1;
		}
		else
		{
			sex = 2;
		}
		Companion companionByCopy = Companion.CompanionFetcher.GetCompanionByCopy(companionIdx, false);
		// SexName is indexed from 1, so sex 1 reads SexName[0] and sex 2 reads SexName[1].
		return TUtility.GetTextByQuality(companionByCopy.SexName[sex - 1], companionByCopy.Quality);
	}

	/// <summary>
	/// Returns the pending events whose Building equals building. It also fills canFinishEvents
	/// with the ids of the events the player can complete now: Item events once the owned item
	/// count reaches Number, and Money events once the chosen wealth reaches Number. Each id in
	/// canFinishEvents also belongs to a returned event.
	/// </summary>
	public List<CompanionEvent> GetCompanionEvents(int building, out List<int> canFinishEvents)
	{
		canFinishEvents = new List<int>();
		List<CompanionEvent> list = new List<CompanionEvent>();
		GamePlayer playerData = PlayerPrefsBridge.Instance.PlayerData;
		for (int i = 0; i < this.CompanionEventList.Count; i++)
		{
			CompanionEvent companionEventByCopy = CompanionEvent.CompanionEventFetcher.GetCompanionEventByCopy(this.CompanionEventList[i]);
			if (companionEventByCopy.Building == building)
			{
				list.Add(companionEventByCopy);
				if (companionEventByCopy.Type == CompanionEvent.EventType.Item && PlayerPrefsBridge.Instance.GetItemNum(companionEventByCopy.Misc) >= companionEventByCopy.Number)
				{
					canFinishEvents.Add(this.CompanionEventList[i]);
				}
				else if (companionEventByCopy.Type == CompanionEvent.EventType.Money)
				{
					GamePlayer.WealthType misc = (GamePlayer.WealthType)companionEventByCopy.Misc;
					int number = companionEventByCopy.Number;
					bool canFinish = false;
					// Wealth types not listed leave canFinish false, so such events are not added to
					// canFinishEvents.
					switch (misc)
					{
					case GamePlayer.WealthType.Gold:
						// Gold, Potential, Nimbus and CrossGold are cast to int before the
						// comparison; Diamond and SagePoint are compared directly.
						canFinish = ((int)playerData.Gold >= number);
						break;
					case GamePlayer.WealthType.Diamond:
						canFinish = (playerData.Diamond >= number);
						break;
					case GamePlayer.WealthType.Potentail:
						canFinish = ((int)playerData.Potential >= number);
						break;
					case GamePlayer.WealthType.Nimbus:
						canFinish = ((int)playerData.Nimbus >= number);
						break;
					case GamePlayer.WealthType.CrossGold:
						canFinish = ((int)playerData.CrossGold >= number);
						break;
					case GamePlayer.WealthType.SagePoint:
						canFinish = (playerData.SagePoint >= number);
						break;
					}
					if (canFinish)
					{
						canFinishEvents.Add(this.CompanionEventList[i]);
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the stored reward time for the building, or 0 when none was read.
	/// </summary>
	public long GetLastCompanionRewardTime(int buildingIdx)
	{
		long result = 0L;
		if (!this.LastCompanionRewardTimeDic.TryGetValue(buildingIdx, out result))
		{
			result = 0L;
		}
		return result;
	}

	/// <summary>
	/// Fields are read in a fixed wire order and each collection is replaced, not merged. The
	/// recruit and reward-time counts are single bytes (0–255).
	/// </summary>
	public void ReadFrom(BinaryReader ios)
	{
		int count = (int)ios.ReadByte();
		this.RecruitCompanions = new List<CompanionData>();
		for (int i = 0; i < count; i++)
		{
			CompanionData companionData = new CompanionData();
			companionData.ReadFrom(ios);
			this.RecruitCompanions.Add(companionData);
		}
		this.RecruitSelectIdx = ios.ReadInt32();
		this.LastRecruitFreshTime = ios.ReadInt64();
		this.RecruitNum = ios.ReadInt32();
		// The event bit set arrives as a decimal string, so it is parsed with radix 10.
		this.CompanionEventBinary = new TBigInteger(NetUtils.ReadUTF(ios), 10);
		this.CompanionEventList = new List<int>();
		// Event count is an Int16; a negative value leaves the list empty.
		count = (int)ios.ReadInt16();
		for (int j = 0; j < count; j++)
		{
			this.CompanionEventList.Add(ios.ReadInt32());
		}
		this.LastCompanionEventFreshTime = ios.ReadInt64();
		this.CompanionEventSearchNum = ios.ReadInt32();
		count = (int)ios.ReadByte();
		this.LastCompanionRewardTimeDic = new Dictionary<int, long>();
		for (int k = 0; k < count; k++)
		{
			int key = ios.ReadInt32();
			// A repeated building key keeps the last time read.
			this.LastCompanionRewardTimeDic[key] = ios.ReadInt64();
		}
	}

	/// <summary>
	/// Reads the inventory section: CurCompanion, then an Int16 count of companions. A repeated Idx
	/// keeps the last entry.
	/// </summary>
	public void ReadFromInventory(BinaryReader ios)
	{
		this.CurCompanion = ios.ReadInt32();
		int count = (int)ios.ReadInt16();
		this.CompanionDic = new Dictionary<int, CompanionData>();
		for (int i = 0; i < count; i++)
		{
			CompanionData companionData = new CompanionData();
			companionData.ReadFrom(ios);
			this.CompanionDic[companionData.Idx] = companionData;
		}
	}

	/// <summary>
	/// Linear scan that returns the first recruit whose template Idx equals RecruitSelectIdx, or
	/// null when none matches.
	/// </summary>
	public CompanionData GetRecruitSelectCompanionData()
	{
		for (int i = 0; i < this.RecruitCompanions.Count; i++)
		{
			if (this.RecruitCompanions[i].Companion.Idx == this.RecruitSelectIdx)
			{
				return this.RecruitCompanions[i];
			}
		}
		return null;
	}

	public List<CompanionData> GetCompanionDatas()
	{
		return new List<CompanionData>();
	}

	/// <summary>
	/// Returns the owned companion with this Idx, or null.
	/// </summary>
	public CompanionData GetCompanionData(int idx)
	{
		CompanionData result;
		if (!this.CompanionDic.TryGetValue(idx, out result))
		{
			result = null;
		}
		return result;
	}

	public bool HaveCompanion(int idx)
	{
		return this.CompanionDic.ContainsKey(idx);
	}

	/// <summary>
	/// Builds the attribute bonus table in two passes. First it adds book-spell bonuses from every
	/// owned companion. Then it adds the current companion's own attributes, scaled by level.
	/// </summary>
	public Dictionary<PromType, int> GetCompanionPromAddtion()
	{
		CompanionData companionData = null;
		Dictionary<PromType, int> dictionary = new Dictionary<PromType, int>();
		foreach (KeyValuePair<int, CompanionData> keyValuePair in this.CompanionDic)
		{
			CompanionData value = keyValuePair.Value;
			if (value.Idx == this.CurCompanion)
			{
				companionData = value;
			}
			Companion companionByCopy = Companion.CompanionFetcher.GetCompanionByCopy(value.Idx, false);
			if (companionByCopy != null)
			{
				// UnlockLevel is walked in order and stops at the first entry above the
				// companion's level, so only leading slots count; UnlockLevel {1,10,20} at level
				// 12 counts slots 0 and 1.
				for (int i = 0; i < companionByCopy.UnlockLevel.Length; i++)
				{
					if (companionByCopy.UnlockLevel[i] > value.Level)
					{
						break;
					}
					int bookSpellId = companionByCopy.BookSpell[i];
					// A non-positive BookSpell id marks an empty slot and adds nothing.
					if (bookSpellId > 0)
					{
						BookSpell bookSpellByNoCopy = BookSpell.BookSpellFetcher.GetBookSpellByNoCopy(bookSpellId);
						if (bookSpellByNoCopy != null)
						{
							for (int j = 0; j < bookSpellByNoCopy.BaseAttType.Length; j++)
							{
								PromType key = bookSpellByNoCopy.BaseAttType[j];
								int attValue = bookSpellByNoCopy.BaseAttVal[j];
								// The same attribute type coming from several spells or companions
								// is summed.
								if (dictionary.ContainsKey(key))
								{
									attValue += dictionary[key];
								}
								dictionary[key] = attValue;
							}
						}
					}
				}
			}
		}
		// Runs only when CurCompanion is among the owned companions.
		if (companionData != null)
		{
			CompanionLevel companionLevelByCopy = CompanionLevel.CompanionLevelFetcher.GetCompanionLevelByCopy(companionData.Level, false);
			float levelScale = (float)companionLevelByCopy.AddLevel / 10000f;
			Companion curCompanionByCopy = Companion.CompanionFetcher.GetCompanionByCopy(companionData.Idx, false);
			for (int k = 0; k < curCompanionByCopy.Attribute.Length; k++)
			{
				PromType promType = (PromType)curCompanionByCopy.Attribute[k];
				// AddLevel and each AttArray entry are in units of 1/10000, so AttValue 200,
				// AddLevel 15000 and AttArray 8000 give 200 × 1.5 × 0.8 = 240.
				int promValue = Mathf.RoundToInt((float)curCompanionByCopy.AttValue[k] * levelScale * ((float)companionData.AttArray[k] / 10000f));
				// Merged through PromTypeTool.AddPutPromDict, whose returned dictionary replaces
				// the working one.
				dictionary = PromTypeTool.AddPutPromDict(dictionary, promType, promValue);
			}
		}
		return dictionary;
	}
}
