using System.Collections.Generic;

namespace NetPacket
{
    /// <summary>
    /// The role on entering the game. Inventory slots hold a record id, 0 for an empty slot.
    /// </summary>
    public class S2C_EnterGame
    {
        public long PlayerUid;
        public string Name;
        public Hero.Sex Sex;
        public int Level;
        public long CurLevelExp;
        public long Gold;
        public int Diamond;
        public Sect.SectType MySect;
        public int CurServerId;
        public int HeroIdx;
        public int CaveLevel;
        public long Potential;
        public long Nimbus;
        public long CrossGold;
        public int SagePoint;
        public long VipTime;
        public long BirthTime;
        public int RebirthFromUid;
        public bool IsBindPhone;
        public int ExchangeGoldNum;
        public bool IsGetCompensateIncome;
        public long NextDailyRefreshTime;
        public int Godhood;
        public int CurCampPrestigeIdx;
        public int CrossTitle;
        public long CrossCityEnterTime;
        public long ZazenStartTime;
        public long RetreatStartTime;
        public long RetreatEndTime;
        public int HeadIcon;
        /// <summary>Each owned head icon and its end time (0 for ever).</summary>
        public Dictionary<int, long> Icons = new Dictionary<int, long>();
        public List<int> Titles = new List<int>();
        public int[] PrestigeLevels;
        public int[] AuxSkillLevels;
        public int[] PropLevels;
        public int[] SpellList;
        public int[] EquipList;
        public int[] SpellSlots;
        public int[] SpellLevels;
        public int[] EquipSlots;
        public int[] PetSlots;
        /// <summary>Each item held and its count.</summary>
        public Dictionary<int, int> Items = new Dictionary<int, int>();
        public int[] Recipes;
    }
}
