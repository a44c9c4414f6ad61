// Stand-in for the game server: its settings (settings.json beside the program).
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    public class ServerSettings
    {
        public class ServerPort
        {
            public int ServerId;
            public int Port;
        }

        public class OldAccount
        {
            public string Account;
            public string Password;
        }

        /// <summary>What a role holds from the start, a new role's or one already there.</summary>
        public class RoleHoldings
        {
            /// <summary>Each item held: its Item record and its count.</summary>
            public int[][] Items = new int[0][];
            /// <summary>The God record of the god seat the role holds; 0 for none.</summary>
            public int Godhood;
            public List<SettingRequests.Mail> Mails = new List<SettingRequests.Mail>();
            /// <summary>The partners met: npc (Partner record), bond score and state (0 locked, 1 reward waiting, 2 reward taken).</summary>
            public List<PartnerInfo> Partners = new List<PartnerInfo>();
            /// <summary>The spells and pets of the avatar held.</summary>
            public int[] AvatarSpells = new int[0];
            public int[] AvatarPets = new int[0];
            /// <summary>The pets held, by Pet record.</summary>
            public int[] Pets = new int[0];
            /// <summary>The spells on the six battle slots, by Spell record (0 for none); each is held in the spell inventory.</summary>
            public int[] SpellList = new int[0];
            /// <summary>What a role holds of the war map's boss fights, by boss (attack, defence): its fights and its damage or rounds held.</summary>
            public int[] CrossBossBattles = new int[0];
            public int[] CrossBossScores = new int[0];
            /// <summary>The war's solo challenges left and the expedition disciples' revives.</summary>
            public int CrossSoloChallenges;
            public int CrossChildRevives;
            /// <summary>Its damage to the festival's disciples' world boss, in its best fight and in all; its rewards and fallen disciples (Child records).</summary>
            public int ChildWorldBossDamage;
            public long ChildWorldBossDamageAll;
            public int ChildWorldBossRewards;
            public int[] ChildWorldBossDeadChildren = new int[0];
        }

        /// <summary>A recipe being made: how many, and the minutes until it is done (0 or less: done).</summary>
        public class Production
        {
            public int Recipe;
            public int Num;
            public int Minutes;
        }

        public class RoleValues : RoleHoldings
        {
            public int Level;
            /// <summary>The experience gained within the level.</summary>
            public long Exp;
            public long Gold;
            public int Diamond;
            public long Potential;
            /// <summary>The sect a new role is in; 0 for none.</summary>
            public byte Sect;
            /// <summary>The Hero record of a new role's body, by sex: male, then female.</summary>
            public int[] Heroes = new int[0];
            public int HeadIcon;
            /// <summary>The other head icons a new role owns, for ever.</summary>
            public int[] HeadIcons = new int[0];
            /// <summary>Each reputation's starting level, by type.</summary>
            public int[] PrestigeLevels = new int[0];
            /// <summary>Each life skill's starting level, and its tool's.</summary>
            public int[] AuxSkillLevels = new int[0];
            public int[] PropLevels = new int[0];
            /// <summary>The equipment slots, each empty (-1).</summary>
            public int[] EquipList = new int[0];
            /// <summary>The Child records of the disciples a new role has, at the first ChildLevelUp.</summary>
            public int[] Disciples = new int[0];
            /// <summary>The disciple in development, as the game's ChildDevelopAccessor holds it; ChildIdx 0 for none.</summary>
            public ChildDevelopAccessor ChildDevelop = new ChildDevelopAccessor();
            /// <summary>The spells and pets of a developed avatar waiting to be kept or dropped; none when both are empty.</summary>
            public int[] DevelopedAvatarSpells = new int[0];
            public int[] DevelopedAvatarPets = new int[0];
            /// <summary>The CampLevel record of a new role's camp; 0 for none.</summary>
            public int CampPrestige;
            /// <summary>The Formation record in use (0 for none), each element's souls (金 to 土) and the Child records set in it.</summary>
            public int Formation;
            public int[] Souls = new int[0];
            public int[] FormationDisciples = new int[0];
            /// <summary>What a new role is making.</summary>
            public List<Production> Produce = new List<Production>();
            /// <summary>The sect battle's entries and points.</summary>
            public int PVPResMapNum;
            public int PVPResMapPoint;
            /// <summary>What a new role holds of the war map's solo fights: its points.</summary>
            public int CrossSoloPoint;
        }

        /// <summary>
        /// A role already on a game server when the stand-in starts, such as the last race's
        /// champion, with the passport it is played from.
        /// </summary>
        public class ExistingRole : RoleHoldings
        {
            public string Account;
            public string Password;
            public int ServerId;
            public string Name;
            public int Level;
            public int Sect;
            public int[] Titles = new int[0];
            /// <summary>The damage the role has dealt to each sage boss (SageBoss records from 1) at the first level of the running week.</summary>
            public long[] SageBossDamage = new long[0];
        }

        /// <summary>The notice of a sect on a game server: who set it, when (Unix milliseconds), its text.</summary>
        public class SectNotice
        {
            public int ServerId;
            public int Sect;
            public string PlayerName = string.Empty;
            public long SetTime;
            public string Content = string.Empty;
        }

        public string Ip = "127.0.0.1";
        /// <summary>0 takes a free port, as tests do.</summary>
        public int PassportPort;
        public List<ServerPort> Servers = new List<ServerPort>();
        /// <summary>Players in the game at once on one server; the next ones wait in a queue.</summary>
        public int MaxOnline = 100;
        public List<OldAccount> OldAccounts = new List<OldAccount>();
        /// <summary>The seed of the server's chances (searches, draws).</summary>
        public int Seed = 1;
        public RoleValues NewRole = new RoleValues { Level = 1 };
        /// <summary>The diamonds and gold the phone binding reward gives (as LobbyDialogue's desc_bind_phone_reward says).</summary>
        public int BindPhoneDiamond;
        public int BindPhoneGold;
        public List<ExistingRole> Roles = new List<ExistingRole>();
        /// <summary>The king race's schedule (KingRaceRequests.cs).</summary>
        public KingRaceSettings KingRace = new KingRaceSettings();
        /// <summary>How long a breakthrough retreat lasts.</summary>
        public int RetreatSeconds = 3600;
        /// <summary>The old race's schedule (RaceRequests.cs).</summary>
        public RaceSettings Race = new RaceSettings();
        /// <summary>When the cross war map's schedule began, in minutes from its first use (negative: before it; CrossMapRequests.cs).</summary>
        public int CrossMapStartMinutes;
        /// <summary>The sect battle's session and the last session whose rewards were given out (SectRequests.cs).</summary>
        public int PVPResMapSession;
        public int PVPResMapRewardSession;
        /// <summary>The sects' notices (PlayerDataRequests.cs); a sect without one has an empty notice.</summary>
        public List<SectNotice> SectNotices = new List<SectNotice>();

        public static ServerSettings Load(string path)
        {
            return JsonMapper.ToObject<ServerSettings>(File.ReadAllText(path));
        }
    }
}
