using System.Collections.Generic;

/// <summary>
/// The role the player has entered the game with, as the server sent it. Times are Unix times in
/// milliseconds; inventory positions count from 0 and a negative position means none.
/// </summary>
public class GamePlayer
{
    /// <summary>The kinds of wealth a role holds; a loot or a price names one.</summary>
    public enum WealthType
    {
        None = 0,
        [EnumDesc("灵石")] Gold = 1,
        [EnumDesc("仙玉")] Diamond = 2,
        [EnumDesc("经验")] Exp = 3,
        [EnumDesc("潜能")] Potentail = 4,
        [EnumDesc("灵气")] Nimbus = 5,
        [EnumDesc("战功")] CrossGold = 6,
        [EnumDesc("圣人点")] SagePoint = 7,
    }

    public long PlayerUid;
    public string Name = string.Empty;
    public Hero.Sex Sex;
    public int Level;
    public long CurLevelExp;
    public long Gold;
    public int Diamond;
    public Sect.SectType MySect;
    public int CurServerId;

    /// <summary>The role's body: its Hero record at the role's level.</summary>
    public HeroDataMgr Hero;
    /// <summary>0 before the first cave is built; screens show level 1 then.</summary>
    public int CaveLevel;
    public long Potential;
    public long Nimbus;
    /// <summary>War merit of the cross-server war.</summary>
    public long CrossGold;
    public int SagePoint;
    /// <summary>End of the month card; the role is VIP before it.</summary>
    public long VipTime;
    public long BirthTime;
    /// <summary>The role this one was reborn from; 0 for a first life.</summary>
    public int RebirthFromUid;
    public bool IsBindPhone;
    /// <summary>When the phone binding reward can next be taken; -1 until the server has said.</summary>
    public long NextPhoneRewardTime = -1;
    /// <summary>Gold exchanges made today.</summary>
    public int ExchangeGoldNum;
    /// <summary>Whether today's income from the champion was taken.</summary>
    public bool IsGetCompensateIncome;
    /// <summary>When the daily counts (ExchangeGoldNum, IsGetCompensateIncome) start afresh.</summary>
    public long NextDailyRefreshTime;
    /// <summary>The god position held (God record); 0 for none.</summary>
    public int Godhood;
    /// <summary>The CampLevel record of the role's camp prestige; 0 for none.</summary>
    public int CurCampPrestigeIdx;
    /// <summary>The Title record of the role's cross-server title; 0 for none.</summary>
    public int CrossTitle;
    /// <summary>From when the role may join the teams of cross-server cities.</summary>
    public long CrossCityEnterTime;
    /// <summary>Start of the running meditation; 0 when none runs.</summary>
    public long ZazenStartTime;
    /// <summary>Start of the running breakthrough retreat; 0 when none runs.</summary>
    public long RetreatStartTime;
    public long RetreatEndTime;
    public int HeadIcon;
    /// <summary>The head icons owned, in the order they were got.</summary>
    public List<int> IconList = new List<int>();
    /// <summary>The end of each owned head icon; 0 for one kept for ever.</summary>
    public Dictionary<int, long> IconEndTimes = new Dictionary<int, long>();
    public List<int> TitleList = new List<int>();
    /// <summary>The level of each reputation, indexed by PrestigeLevel.PrestigeType.</summary>
    public int[] PrestigeLevels = new int[0];
    /// <summary>The level of each life skill, in AuxSkillLevel.SkillType order.</summary>
    public List<AuxSkillLevel> AuxSkillList = new List<AuxSkillLevel>();
    /// <summary>The level of each life skill's tool, in PropLevelUp.PropLevelType order.</summary>
    public List<PropLevelUp> PropLevelList = new List<PropLevelUp>();
    /// <summary>The spell inventory position set on each of the six battle slots (Spell.PosType).</summary>
    public int[] SpellList = new int[6];
    /// <summary>The equipment inventory position worn on each equipment slot.</summary>
    public int[] EquipList = new int[0];
    public SpellInventoryList SpellInventory = new SpellInventoryList();
    /// <summary>Equipment by inventory position; an empty position holds null.</summary>
    public List<Equip> EquipInventory = new List<Equip>();
    /// <summary>Pets by inventory position; an empty position holds null.</summary>
    public List<Pet> PetInventory = new List<Pet>();
    /// <summary>The items held, each with its CurNum.</summary>
    public List<Item> ItemList = new List<Item>();
    /// <summary>The Recipe records learnt.</summary>
    public List<int> RecipeList = new List<int>();

    public bool IsVip()
    {
        return AppTimer.CurTimeStampMsSecond < VipTime;
    }

    /// <summary>The server has said when the phone binding reward can next be taken.</summary>
    public bool IsHavePhoneRewardTime
    {
        get { return NextPhoneRewardTime >= 0; }
    }

    /// <summary>The phone binding reward was taken and cannot be taken again yet.</summary>
    public bool IsPhoneRewarded()
    {
        return AppTimer.CurTimeStampMsSecond < NextPhoneRewardTime;
    }

    public int GetCurHeradIconIdx()
    {
        return HeadIcon;
    }

    /// <summary>
    /// Milliseconds the head icon still lasts: long.MaxValue for one kept for ever, negative once
    /// it ran out or for an icon not owned.
    /// </summary>
    public long GetHeadIconRemainTime(int iconIdx)
    {
        long endTime;
        if (!IconEndTimes.TryGetValue(iconIdx, out endTime))
        {
            return -1;
        }
        return endTime == 0 ? long.MaxValue : endTime - AppTimer.CurTimeStampMsSecond;
    }

    /// <summary>What is shown after the icon's name: nothing for one kept for ever, else its time left.</summary>
    public string GetHeadIconRemainTimeString(int iconIdx)
    {
        long remainTime = GetHeadIconRemainTime(iconIdx);
        if (remainTime == long.MaxValue)
        {
            return string.Empty;
        }
        return remainTime < 0 ? "(已过期)" : string.Format("(剩余{0})", TUtility.GetDayHourTime((int)(remainTime / 1000)));
    }

    public bool GetTilteExist(int titleIdx)
    {
        return TitleList.Contains(titleIdx);
    }

    public string GetCurCrossTitle()
    {
        Title title = CrossTitle > 0 ? Title.TitleFetcher.GetTitleByCopy(CrossTitle) : null;
        return title != null ? title.Name : "无";
    }

    public bool isCanEnterCrossCity()
    {
        return AppTimer.CurTimeStampMsSecond >= CrossCityEnterTime;
    }

    public int GetPrestigeLevel(PrestigeLevel.PrestigeType type)
    {
        return PrestigeLevels[(int)type];
    }

    /// <summary>
    /// A breakthrough can start: none runs and the experience has reached what the level needs.
    /// </summary>
    public bool CanRetreat()
    {
        return RetreatStartTime == 0 && CurLevelExp >= HeroLevelUp.GetCurLevelExp(Level);
    }

    /// <summary>The role's luck: the luck the books of its spells give (LSpell.GetBookSpellLuk).</summary>
    public int GetLuck()
    {
        return LSpell.GetBookSpellLuk(SpellInventory.GetAllSpellNoCopy());
    }
}
