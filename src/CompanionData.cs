/*
 * Holds one companion instance (sex, level, points and rolled attribute values) read from a binary
 * stream. It derives names, spells and attribute values by combining these fields with the
 * Companion template fetched by Idx.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class CompanionData
{
	private Companion mCompanion;

	public Companion Companion
	{
		get
		{
			// Idx must be set before the first access, because the fetched template is cached and
			// reused.
			if (this.mCompanion == null)
			{
				this.mCompanion = Companion.CompanionFetcher.GetCompanionByCopy(this.Idx, false);
			}
			return this.mCompanion;
		}
	}

	public int Sex;

	public int Point;

	public int Level;

	public int Idx;

	public int[] AttArray = new int[0];

	public void ReadFrom(BinaryReader ios)
	{
		this.Sex = (int)ios.ReadByte();
		this.Level = (int)ios.ReadInt16();
		this.Idx = ios.ReadInt32();
		this.Point = ios.ReadInt32();
		int count = (int)ios.ReadByte();
		this.AttArray = new int[count];
		for (int i = 0; i < count; i++)
		{
			this.AttArray[i] = ios.ReadInt32();
		}
	}

	public string GetCompanionName()
	{
		if (this.Companion == null)
		{
			return string.Empty;
		}
		// Sex is 1-based into SexName.
		return TUtility.GetTextByQuality(this.Companion.SexName[this.Sex - 1], this.Companion.Quality);
	}

	public int GetCompaionSpell(Sect.SectType sectType)
	{
		int lootId = 0;
		// The last matching sect wins; with no match, lootId stays 0. Only the first drop's
		// GoodsIdx is returned.
		for (int i = 0; i < this.Companion.Sect.Length; i++)
		{
			if ((int)sectType == this.Companion.Sect[i])
			{
				lootId = this.Companion.SpellLoot[i];
			}
		}
		List<GoodsDrop> goodsDropList = Loot.GetGoodsDropList(new int[]
		{
			lootId
		});
		return goodsDropList[0].GoodsIdx;
	}

	public Dictionary<int, int> GetCompanionPromDic()
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		CompanionLevel companionLevelByCopy = CompanionLevel.CompanionLevelFetcher.GetCompanionLevelByCopy(this.Level, false);
		for (int i = 0; i < this.Companion.Attribute.Length; i++)
		{
			// Attributes beyond AttArray's length are skipped.
			if (i < this.AttArray.Length)
			{
				int promValue = GameUtils.companionPromValue(this.Companion.AttValue[i], this.AttArray[i], companionLevelByCopy.AddLevel);
				dictionary[this.Companion.Attribute[i]] = promValue;
			}
		}
		return dictionary;
	}

	public int GetUnlockBookSpellIndex()
	{
		// Scans from the top and returns the highest index whose UnlockLevel is at most Level:
		// UnlockLevel {1,10,20} at level 15 gives 1, and a level below every entry gives -1.
		for (int i = this.Companion.UnlockLevel.Length - 1; i >= 0; i--)
		{
			if (this.Level >= this.Companion.UnlockLevel[i])
			{
				return i;
			}
		}
		return -1;
	}
}
