/*
 * Builds a hero's effective stats and tracks its battle buffs. It keeps a Hero, optional level-up
 * data, equipment, passive spells and a buff list. Every stat getter passes the hero's base value
 * through GetAttValue. That method layers the level bonus, equipment main and sub values, and
 * spell bonuses in that order. AddBuff and AddRound start or refresh buff durations, and
 * RoundFresh ages or expires them once per round. ResetHpMp sets current HP and MP from battle
 * values, or from the computed maximums when those are zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroDataMgr
{
    public Hero MyHero = null;
    public List<Spell> SpellList = new List<Spell>();
    public List<Equip> EquipList = new List<Equip>();
    public List<Spell> BuffList = new List<Spell>();

    public bool isVIP = false;

    private HeroLevelUp mLevelData = null;

    public int BattleHp { get; set; }

    public int BattleMp { get; set; }

    /// <summary>
    /// Builds from a fetched copy of the hero with this index. Level 0 leaves no level data, so
    /// GetLevel reports 1.
    /// </summary>
    public HeroDataMgr(int idx, int level = 0)
    {
        FreshBaseHero(idx,level);
    }

    /// <summary>
    /// Uses the given Hero instance itself, not a copy, so HP and MP changes made here show up on
    /// the caller's object.
    /// </summary>
    public HeroDataMgr(Hero hero,int level = 0)
    {
        MyHero = hero;
        SetLevel(level);
    }

    /// <summary>
    /// A BattleHp or BattleMp of 0 means unset and falls back to the computed maximum. So a battle
    /// value of exactly 0 can never be restored.
    /// </summary>
    public void ResetHpMp()
    {
        if (BattleHp != 0)
        {
            MyHero.CurHp = BattleHp;
        }
        else
        {
            MyHero.CurHp = GetHp();
        }

        if (BattleMp != 0)
        {
            MyHero.CurMp = BattleMp;
        }
        else
        {
            MyHero.CurMp = GetMp();
        }
    }

    /// <summary>
    /// 切换单体英雄
    /// </summary>
    /// <param name="heroIdx"> 英雄ID </param>
    public void FreshBaseHero(int heroIdx,int level = 0)
    {
        MyHero = Hero.HeroFetcher.GetHeroByCopy(heroIdx);
        // With level 0 the previous level data is kept, so switching heroes without a level keeps
        // the old level bonus.
        if(level > 0)
            mLevelData = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(level);
    }

    /// <summary>
    /// Signet-type buffs never count down here. DodgeSignet is always kept. Thunder, Hit, Crit,
    /// Block and Hurt signets are removed once CurDuration equals Duration, meaning the stack is
    /// full. Other signets are left untouched. Every other buff loses one round and is removed at 0
    /// or below, so a buff at 1 expires this round. After each RemoveAt, i-- makes the next
    /// element, which has shifted into slot i, get checked. Null entries are skipped and stay in
    /// the list.
    /// </summary>
    public void RoundFresh()
    {
        for (int i = 0; i < BuffList.Count; ++i)
        {
            if (BuffList[i] != null)
            {
                if (BuffList[i].EffectType == Spell.EffectTypeEnum.Signet ||
                    BuffList[i].EffectType == Spell.EffectTypeEnum.SignetBuff)
                {
                    if (BuffList[i].EffectMisc == Spell.EffectMiscType.DodgeSignet)
                    {
                        continue;
                    }
                    else if ( BuffList[i].EffectMisc == Spell.EffectMiscType.ThunderSignet ||
                        BuffList[i].EffectMisc == Spell.EffectMiscType.HitSignet ||
                        BuffList[i].EffectMisc == Spell.EffectMiscType.CritSignet ||
                        BuffList[i].EffectMisc == Spell.EffectMiscType.BlockSignet ||
                            BuffList[i].EffectMisc == Spell.EffectMiscType.HurtSignet)
                    {
                        if (BuffList[i].CurDuration == BuffList[i].Duration)
                        {
                            BuffList.RemoveAt(i);
                            i--;
                        }
                    }
                }
                else
                {
                    BuffList[i].CurDuration = BuffList[i].CurDuration - 1;
                    if (BuffList[i].CurDuration <= 0)
                    {
                        BuffList.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }

    public void AddBuff(int spellIdx, int forceDuration)
    {
        // The copy is fetched before the search; if the buff is already present this copy is
        // discarded.
        Spell newSpell = LSpell.SpellFetcher.GetSpellByCopy(spellIdx);

        for (int i = 0; i < BuffList.Count; ++i)
        {
            // A buff with the same Idx is refreshed in place instead of being added twice.
            if (BuffList[i].Idx == spellIdx)
            {
                AddRound(BuffList[i], forceDuration);
                return;
            }
        }

        // Spells that fail to load, or that have an EffectMisc of 0, are not added as buffs.
        if (newSpell != null && newSpell.EffectMisc != 0)
        {
            // Starts from 0 so that a new Signet becomes 1 after AddRound.
            newSpell.CurDuration = 0;
            AddRound(newSpell, forceDuration);
            BuffList.Add(newSpell);
        }
    }

    /// <summary>
    /// A positive forceDuration overrides everything. Otherwise a Signet gains one stack (2 becomes
    /// 3), and anything else, SignetBuff included, is reset to its full Duration.
    /// </summary>
    private void AddRound(Spell spell,int forceDuration)
    {
        if (forceDuration > 0)
        {
            spell.CurDuration = forceDuration;
            return;
        }

        if (spell.EffectType == Spell.EffectTypeEnum.Signet)
        {
            spell.CurDuration++;
        }
        else
        {
            spell.CurDuration = spell.Duration;
        }
    }

    /// <summary>
    /// Level data adds only to Attack, both defences, Hp and Mp. Each equip adds PromValue at its
    /// Quality index when that index is in range. For example, Quality 2 adds PromValue[2], plus
    /// any matching values among SubType[0] and SubType[1]. Spells come last. PromMisc 1 adds a
    /// flat value. PromMisc 2 scales the running total by PromValue.ToFloat_10000() and rounds. If
    /// that factor were 0.1, a total of 1000 would become 1100. Because each percentage applies to
    /// the total so far, the order of SpellList changes the result.
    /// </summary>
    public int GetAttValue(PromType promTy,int originVal)
    {
        if (mLevelData != null)
        {
            switch (promTy)
            {
                case PromType.Attack:
                    originVal += mLevelData.Attack;
                    break;
                case PromType.DefPhysical:
                    originVal += mLevelData.DefPhysical;
                    break;
                case PromType.DefMagic:
                    originVal += mLevelData.DefMagic;
                    break;
                case PromType.Hp:
                    originVal += mLevelData.Hp;
                    break;
                case PromType.Mp:
                    originVal += mLevelData.Mp;
                    break;
                default:
                    break;
            }
        }

        for (int i = 0; i < EquipList.Count; ++i)
        {
            Equip equip = EquipList[i];
            if (equip.MainPromType == promTy && equip.Quality >= 0 && equip.PromValue.Length>equip.Quality)
            {
                originVal += equip.PromValue[equip.Quality];
            }

            // Adds those of the first Quality sub values that are of this stat, never reading past
            // SubType or SubValue.
            for (int j = 0; j < equip.Quality && j < equip.SubType.Length && j < equip.SubValue.Length; ++j)
            {
                int promValue = equip.SubType[j] == promTy ? equip.SubValue[j] : 0;

                originVal += promValue;
            }
        }

        for (int i = 0; i < SpellList.Count; ++i)
        {
            Spell spell = SpellList[i];

            if (spell.PromType == promTy)
            {
                if (spell.PromMisc == 1)
                {
                    originVal += spell.PromValue;
                }
                else if (spell.PromMisc == 2)
                {
                    float addVal = originVal * spell.PromValue.ToFloat_10000(); 
                    originVal = (int)Mathf.RoundToInt(addVal + originVal);
                }
            }
        }

        return originVal;
    }

    /// <summary>
    /// Reads and writes MyHero directly; no bonuses are applied.
    /// </summary>
    public int CurHp
    {
        get { return MyHero.CurHp; }
        set { 
            MyHero.CurHp = value;
        }
    }

    public int CurMp
    {
        get { return MyHero.CurMp; }
        set
        {
            MyHero.CurMp = value;
        }
    }

    /// <summary>
    /// Reports 1 when no level data is loaded.
    /// </summary>
    public int GetLevel()
    {
        return mLevelData == null ? 1 : mLevelData.Level;
    }

    /// <summary>
    /// Level 0 is ignored. Level data is fetched again only when the level actually changes.
    /// </summary>
    public void SetLevel(int level)
    {
        if (level == 0)
            return;

        if (mLevelData == null ||
            (mLevelData != null && mLevelData.Level != level))
        {
            mLevelData = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(level);
        }
    }

    /// <summary>
    /// This is the computed maximum that ResetHpMp falls back to.
    /// </summary>
    public int GetHp()
    {
        int hp = GetAttValue(PromType.Hp, MyHero.Hp);
        return hp;
    }

    public int GetMp()
    {

        int ret = GetAttValue(PromType.Mp, MyHero.Mp);
        return ret;
    }

    public int GetAttack()
    {
        int ret = GetAttValue(PromType.Attack, MyHero.Attack);
        return ret;
    }

    public int GetDefPhysical()
    {
        int ret = GetAttValue(PromType.DefPhysical, MyHero.DefPhysical);
        return ret;
    }

    public int GetDefMagic()
    {
        int ret = GetAttValue(PromType.DefMagic, MyHero.DefMagic);
        return ret;
    }

    /// <summary>
    /// For this and the getters below, level data adds nothing, because the level switch covers
    /// only Attack, the defences, Hp and Mp.
    /// </summary>
    public int GetStr()
    {
        return GetAttValue(PromType.Str, MyHero.Str);
    }

    public int GetMana()
    {
        return GetAttValue(PromType.Mana, MyHero.Mana);
    }

    public int GetMind()
    {
        return GetAttValue(PromType.Mind, MyHero.Mind);
    }

    public int GetCon()
    {
        return GetAttValue(PromType.Con, MyHero.Con);
    }

    public int GetVit()
    {
        return GetAttValue(PromType.Vit, MyHero.Vit);
    }

    public int GetHit()
    {
        return GetAttValue(PromType.Hit, MyHero.Hit);
    }

    public int GetDodge()
    {
        return GetAttValue(PromType.Dodge, MyHero.Dodge);
    }

    public int GetCrit()
    {
        return GetAttValue(PromType.Crit, MyHero.Crit);
    }

    public int GetResilience()
    {
        return GetAttValue(PromType.Resilience, MyHero.Resilience);
    }

    public int GetCritRate()
    {
        return GetAttValue(PromType.CritRate, MyHero.CritRate);
    }

    public int GetTough()
    {
        return GetAttValue(PromType.Tough, MyHero.Tough);
    }

    public int GetBlock()
    {
        return GetAttValue(PromType.Block, MyHero.Block);
    }

    public int GetBroken()
    {
        return GetAttValue(PromType.Broken, MyHero.Broken);
    }

    public int GetDmgInc()
    {
        return GetAttValue(PromType.DmgInc, MyHero.DmgInc);
    }

    public int GetDmgDec()
    {
        return GetAttValue(PromType.DmgDec, MyHero.DmgDec);
    }

    public int GetYinDmgInc()
    {
        return GetAttValue(PromType.YinDmgInc, MyHero.YinDmgInc);
    }

    public int GetYinDmgDec()
    {
        return GetAttValue(PromType.YinDmgDec, MyHero.YinDmgDec);
    }

    public int GetYangDmgInc()
    {
        return GetAttValue(PromType.YangDmgInc, MyHero.YangDmgInc);
    }

    public int GetYangDmgDec()
    {
        return GetAttValue(PromType.YangDmgDec, MyHero.YangDmgDec);
    }

    public int GetIceDmgInc()
    {
        return GetAttValue(PromType.IceDmgInc, MyHero.IceDmgInc);
    }

    public int GetIceDmgDec()
    {
        return GetAttValue(PromType.IceDmgDec, MyHero.IceDmgDec);
    }

    public int GetFireDmgInc()
    {
        return GetAttValue(PromType.FireDmgInc, MyHero.FireDmgInc);
    }

    public int GetFireDmgDec()
    {
        return GetAttValue(PromType.FireDmgDec, MyHero.FireDmgDec);
    }

    public int GetThunderDmgInc()
    {
        return GetAttValue(PromType.ThunderDmgInc, MyHero.ThunderDmgInc);
    }

    public int GetThunderDmgDec()
    {
        return GetAttValue(PromType.ThunderDmgDec, MyHero.ThunderDmgDec);
    }

    public int GetPoisonDmgInc()
    {
        return GetAttValue(PromType.PoisonDmgInc, MyHero.PoisonDmgInc);
    }

    public int GetPoisonDmgDec()
    {
        return GetAttValue(PromType.PoisonDmgDec, MyHero.PoisonDmgDec);
    }

}
