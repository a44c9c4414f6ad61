/*
 * Static helpers over spell data from a fetcher that can be set only once. Spell ids come in
 * blocks of ten: id % 10 is the stage within a block, and id minus that is the block's base id.
 * The book-spell helpers walk a block from its base up to a spell's own stage. They count the
 * spell's own stage only once CurLevel has reached LevelMax, then look up each stage's book spell
 * through BookSpell.BookSpellFetcher and total its attribute values. The list overload of
 * GetBookSpellProm first counts book-spell ids with GetBookSpellUnlock, then scales each book's
 * values by its count.
 */
using System.Collections.Generic;

public class LSpell {
	private static ISpellFetcher mFetcher;

	public static ISpellFetcher SpellFetcher {
		get {
			return mFetcher;
		}
		set {
			// Only the first non-null assignment sticks; later sets are ignored, so the fetcher
			// cannot be swapped once assigned.
			if (mFetcher == null) {
				mFetcher = value;
			}
		}
	}

	public static string GetSpellColorName(ref Spell spell) {
		// The coloured name is built once from the damage type's dialogue string and stored in
		// ColorName, so later calls return the cached markup without another lookup.
		if (spell.ColorName == null) {
			string descName = LobbyDialogue.LobbyDialogueFetcher.GetLobbyDialogStrNoCopy(spell.DmgType.GetDesc());
			// <color=#480dffff>
			spell.ColorName = string.Format("<color=#{0}>{1}</color>", descName, spell.Name);
		}
		return spell.ColorName;
	}

	public static Dictionary<PromType, int> GetBookSpellProm(List<Spell> allSpells) {
		Dictionary<PromType, int> promDict = new Dictionary<PromType, int>();
		Dictionary<int, int> unlockLevelDict = new Dictionary<int, int>();
		for (int i = 0; i < allSpells.Count; i++) {
			if (allSpells[i] == null) {
				continue;
			}
			// Every spell adds into the same count dictionary, so a book spell unlocked through
			// several spells or stages is counted once per unlock.
			GetBookSpellUnlock(allSpells[i], unlockLevelDict);
		}

		BookSpell bookSpell;
		foreach (KeyValuePair<int, int> pair in unlockLevelDict) {
			bookSpell = BookSpell.BookSpellFetcher.GetBookSpellByNoCopy(pair.Key);
			if (bookSpell == null) {
				continue;
			}
			for (int i = 0; i < bookSpell.BaseAttVal.Length; i++) {
				// Each base value is multiplied by the unlock count; a value of 5 unlocked by 3
				// stages adds 15.
				int addValue = bookSpell.BaseAttVal[i] * pair.Value;
				promDict = PromTypeTool.AddPutPromDict(promDict, bookSpell.BaseAttType[i], addValue);
			}
		}
		return promDict;
	}

	public static int GetBookSpellLuk(List<Spell> allSpells) {
		int value = 0;
		for (int i = 0; i < allSpells.Count; i++) {
			if (allSpells[i] == null) {
				continue;
			}
			// Calls the per-spell overload below and sums Luk across all non-null spells.
			value += GetBookSpellLuk(allSpells[i]);
		}
		return value;
	}

	public static void GetBookSpellUnlock(Spell spell, Dictionary<int, int> addProm) {
		// For Idx 1234, iLevel is 4 and ids 1230 to 1234 are checked; 1234 itself counts only when
		// CurLevel >= LevelMax.
		int iLevel = spell.Idx % 10;
		for (int i = 0; i <= iLevel; i++) {
			if (i == iLevel && spell.CurLevel < spell.LevelMax) {
				continue;
			}
			Spell temp = SpellFetcher.GetSpellByNoCopy(spell.Idx - iLevel + i);
			if (temp != null && temp.MyBookSpell > 0) {
				if (addProm.ContainsKey(temp.MyBookSpell)) {
					addProm[temp.MyBookSpell] += 1;
				} else {
					addProm.Add(temp.MyBookSpell, 1);
				}
			}
		}
	}

	public static int GetBookSpellLuk(Spell spell) {
		int value = 0;
		{
			int iLevel = spell.Idx % 10;
			BookSpell bookSpell;
			Spell temp;
			for (int i = 0; i <= iLevel; i++) {
				if (i == iLevel && spell.CurLevel < spell.LevelMax) {
					continue;
				}
				temp = SpellFetcher.GetSpellByNoCopy(spell.Idx - iLevel + i);
				if (temp != null && temp.MyBookSpell > 0) {
					bookSpell = BookSpell.BookSpellFetcher.GetBookSpellByNoCopy(temp.MyBookSpell);
					if (bookSpell == null) {
						continue;
					}
					for (int k = 0; k < bookSpell.BaseAttVal.Length; k++) {
						// Only entries whose type is Luk contribute; other attribute types are
						// skipped.
						if (bookSpell.BaseAttType [k] == PromType.Luk) {
							value += bookSpell.BaseAttVal [k];
						}
					}
				}
			}
		}
		return value;
	}

	/// <summary>
	/// Here the ids are book-spell ids used directly, each adding its base values once with no
	/// stage walk or multiplier.
	/// </summary>
	public static void GetBookSpellProm(int[] spellIds, Dictionary<PromType, int> promDict) {
		BookSpell bookSpell;
		for (int i = 0; i < spellIds.Length; i++) {
			bookSpell = BookSpell.BookSpellFetcher.GetBookSpellByNoCopy(spellIds[i]);
			if (bookSpell == null) {
				continue;
			}
			for (int k = 0; k < bookSpell.BaseAttVal.Length; k++) {
				int addValue = bookSpell.BaseAttVal[k];
				promDict = PromTypeTool.AddPutPromDict(promDict, bookSpell.BaseAttType[k], addValue);
			}
		}
	}

	public static Dictionary<int, BookSpell> GetBookSpell(Spell spell) {
		Dictionary<int, BookSpell> res = new Dictionary<int, BookSpell>();
		int state = 10;
		// Scans all ten ids of the block regardless of the spell's own stage or level, keying each
		// found book spell by its spell id.
		int offIdx = spell.Idx - spell.Idx % 10;
		for (int i = 0; i < state; i++) {
			Spell temp = SpellFetcher.GetSpellByCopy(offIdx + i);
			if (temp == null) {
				continue;
			}
			if (temp.MyBookSpell == 0) {
				continue;
			}
			BookSpell book = BookSpell.BookSpellFetcher.GetBookSpellByCopy(temp.MyBookSpell);
			res.Add(temp.Idx, book);
		}
		return res;
	}

	public static int GetSpellMaxState(int spellId) {
		int result = 0;
		// Counts how many of the ten ids in the block exist, giving the number of stages.
		int offIdx = spellId - spellId % 10;
		int state = 10;
		for (int i = 0; i < state; i++) {
			Spell temp = SpellFetcher.GetSpellByCopy(offIdx + i);
			if (temp == null) {
				continue;
			}
			result++;
		}
		return result;
	}

	public static int GetSpellLevel(int spellId, int curLevel) {
		Spell spell = SpellFetcher.GetSpellByCopy(spellId);
		return spell == null ? 0 : spell.Level + curLevel;
	}

	public static string GetSpellName(int spellId) {
		Spell spell = SpellFetcher.GetSpellByNoCopy(spellId);
		return spell == null ? string.Empty : spell.Name;
	}

	public static int GetSpellDescType(int spellId) {
		Spell spell = SpellFetcher.GetSpellByNoCopy(spellId);
		return spell == null ? 0 : spell.DescType;
	}

	public static int GetSpellLevelOffset(int spellId, int curLevel) {
		// For spellId 1234 and curLevel 2, the result is 4 * 10 + 2 + 1 = 43.
		int res = spellId % 10;
		return res * 10 + curLevel + 1;
	}

	public static int GetSpellBaseIdx(int spellId) {
		return spellId - spellId % 10;
	}
}
