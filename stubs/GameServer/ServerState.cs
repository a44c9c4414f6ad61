// Stand-in for the game server: what it keeps in memory — passports and their tokens, old
// accounts, and each account's roles on each server.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class Role
    {
        public int Uid;
        public string Name;
        public byte Sex;
        public int Level;
        public long Exp;
        public long Gold;
        public int Diamond;
        public byte Sect;
        public long BirthTime;
        public int HeroIdx;
        public int CaveLevel;
        public long Potential;
        public long Nimbus;
        public long CrossGold;
        public int SagePoint;
        public long VipTime;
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
        /// <summary>By reputation type.</summary>
        public int[] PrestigeLevels = new int[0];
        /// <summary>By life skill type, from 1.</summary>
        public int[] AuxSkillLevels = new int[0];
        /// <summary>By life skill tool type, from 1.</summary>
        public int[] PropLevels = new int[0];
        /// <summary>The spell inventory position on each of the six battle slots.</summary>
        public int[] SpellList = new int[6];
        /// <summary>The equipment inventory position worn on each equipment slot; -1 for none.</summary>
        public int[] EquipList = new int[0];
        /// <summary>Spell inventory: record id (0 for an empty slot) and level of each slot.</summary>
        public List<int> SpellSlots = new List<int>();
        public List<int> SpellLevels = new List<int>();
        public List<int> EquipSlots = new List<int>();
        public List<int> PetSlots = new List<int>();
        /// <summary>Each item held and its count.</summary>
        public Dictionary<int, int> Items = new Dictionary<int, int>();
        public List<int> Recipes = new List<int>();

        private readonly Dictionary<Type, object> mParts = new Dictionary<Type, object>();

        /// <summary>What one group of requests keeps for the role, made on first use.</summary>
        public T Part<T>() where T : new()
        {
            object part;
            if (!mParts.TryGetValue(typeof(T), out part))
            {
                mParts[typeof(T)] = part = new T();
            }
            return (T)part;
        }
    }

    public class ServerState
    {
        private readonly object mLock = new object();
        private readonly Dictionary<string, KeyValuePair<string, int>> mPassports = new Dictionary<string, KeyValuePair<string, int>>();
        private readonly Dictionary<string, string> mTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, string> mOldAccounts = new Dictionary<string, string>();
        private readonly Dictionary<string, List<Role>> mRoles = new Dictionary<string, List<Role>>();
        private int mNextPassportId = 1;
        private int mNextRoleUid = 10001;

        public ServerState(ServerSettings settings)
        {
            Settings = settings;
            Random = new Random(settings.Seed);
            foreach (ServerSettings.OldAccount account in settings.OldAccounts)
            {
                mOldAccounts[account.Account] = account.Password;
            }
        }

        public ServerSettings Settings { get; private set; }

        /// <summary>Decides what the real server decides by chance; request handlers run under the state's lock.</summary>
        public Random Random { get; private set; }

        /// <summary>A new passport's id, or 0 when the account is taken.</summary>
        public int RegisterPassport(string account, string password)
        {
            lock (mLock)
            {
                if (mPassports.ContainsKey(account))
                {
                    return 0;
                }
                int id = mNextPassportId++;
                mPassports[account] = new KeyValuePair<string, int>(password, id);
                return id;
            }
        }

        /// <summary>A fresh token for the passport, or null when account or password is wrong.</summary>
        public string PassportLogin(string account, string password, out int passportId)
        {
            lock (mLock)
            {
                KeyValuePair<string, int> passport;
                passportId = 0;
                if (!mPassports.TryGetValue(account, out passport) || passport.Key != password)
                {
                    return null;
                }
                passportId = passport.Value;
                string token = Guid.NewGuid().ToString("N");
                mTokens[token] = account;
                return token;
            }
        }

        /// <summary>The passport account a token was given to, or null.</summary>
        public string AccountOfToken(string token)
        {
            lock (mLock)
            {
                string account;
                return mTokens.TryGetValue(token, out account) ? account : null;
            }
        }

        public bool OldAccountExists(string account)
        {
            lock (mLock)
            {
                return mOldAccounts.ContainsKey(account);
            }
        }

        public bool OldAccountLogin(string account, string password)
        {
            lock (mLock)
            {
                string stored;
                return mOldAccounts.TryGetValue(account, out stored) && stored == password;
            }
        }

        public List<Role> Roles(string accountKey, int serverId)
        {
            lock (mLock)
            {
                List<Role> roles;
                return mRoles.TryGetValue(accountKey + "@" + serverId, out roles) ? new List<Role>(roles) : new List<Role>();
            }
        }

        /// <summary>Every role of every account on every game server, with its server id.</summary>
        public List<KeyValuePair<int, Role>> AllRoles()
        {
            lock (mLock)
            {
                var all = new List<KeyValuePair<int, Role>>();
                foreach (KeyValuePair<string, List<Role>> roles in mRoles)
                {
                    int serverId = int.Parse(roles.Key.Substring(roles.Key.LastIndexOf('@') + 1));
                    roles.Value.ForEach(role => all.Add(new KeyValuePair<int, Role>(serverId, role)));
                }
                return all;
            }
        }

        public Role CreateRole(string accountKey, int serverId, byte sex)
        {
            lock (mLock)
            {
                var role = new Role();
                role.Uid = mNextRoleUid++;
                role.Name = (sex == 1 ? "少侠" : "仙子") + role.Uid;
                role.Sex = sex;
                role.Level = Settings.NewRole.Level;
                role.Gold = Settings.NewRole.Gold;
                role.Diamond = Settings.NewRole.Diamond;
                role.HeroIdx = Settings.NewRole.Heroes[sex - 1];
                role.HeadIcon = Settings.NewRole.HeadIcon;
                role.Icons[role.HeadIcon] = 0;
                role.PrestigeLevels = (int[])Settings.NewRole.PrestigeLevels.Clone();
                role.AuxSkillLevels = (int[])Settings.NewRole.AuxSkillLevels.Clone();
                role.PropLevels = (int[])Settings.NewRole.PropLevels.Clone();
                role.EquipList = (int[])Settings.NewRole.EquipList.Clone();
                role.BirthTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                role.Sect = Settings.NewRole.Sect;
                SectRequests.NewRole(role, Settings.NewRole);
                string key = accountKey + "@" + serverId;
                if (!mRoles.ContainsKey(key))
                {
                    mRoles[key] = new List<Role>();
                }
                mRoles[key].Add(role);
                return role;
            }
        }
    }
}
