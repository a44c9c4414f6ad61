// Stand-in for the game server: what it keeps in memory — passports and their tokens, old
// accounts, and each account's roles on each server.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class Role
    {
        public int Uid;
        /// <summary>The account and the server the role belongs to.</summary>
        public string AccountKey;
        public int ServerId;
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
        /// <summary>Diamonds paid for with money; a rebirth gives them back.</summary>
        public int PayDiamond;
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

        /// <summary>Gives the role the drops: wealth to its values, goods to its inventories.</summary>
        public void Give(List<GoodsDrop> drops)
        {
            foreach (GoodsDrop drop in drops)
            {
                switch (drop.Type)
                {
                    case Loot.LootType.Wealth:
                        switch ((GamePlayer.WealthType)drop.GoodsIdx)
                        {
                            case GamePlayer.WealthType.Gold: Gold += drop.Amount; break;
                            case GamePlayer.WealthType.Diamond: Diamond += drop.Amount; break;
                            case GamePlayer.WealthType.Exp: Exp += drop.Amount; break;
                            case GamePlayer.WealthType.Potentail: Potential += drop.Amount; break;
                            case GamePlayer.WealthType.Nimbus: Nimbus += drop.Amount; break;
                            case GamePlayer.WealthType.CrossGold: CrossGold += drop.Amount; break;
                            case GamePlayer.WealthType.SagePoint: SagePoint += drop.Amount; break;
                        }
                        break;
                    case Loot.LootType.Item:
                        int count;
                        Items.TryGetValue(drop.GoodsIdx, out count);
                        Items[drop.GoodsIdx] = count + drop.Amount;
                        break;
                    case Loot.LootType.Spell:
                        for (int i = 0; i < drop.Amount; i++)
                        {
                            int slot = SpellSlots.IndexOf(0);
                            if (slot < 0)
                            {
                                SpellSlots.Add(drop.GoodsIdx);
                                SpellLevels.Add(1);
                            }
                            else
                            {
                                SpellSlots[slot] = drop.GoodsIdx;
                                SpellLevels[slot] = 1;
                            }
                        }
                        break;
                    case Loot.LootType.Equip:
                        for (int i = 0; i < drop.Amount; i++)
                        {
                            EquipSlots.Add(drop.GoodsIdx);
                        }
                        break;
                    case Loot.LootType.Pet:
                        for (int i = 0; i < drop.Amount; i++)
                        {
                            PetSlots.Add(drop.GoodsIdx);
                        }
                        break;
                }
            }
        }

        /// <summary>A VIP until its VIP time has passed, as GamePlayer.IsVip counts it.</summary>
        public bool IsVip()
        {
            return AppTimer.CurTimeStampMsSecond < VipTime;
        }

        /// <summary>The luck the role's book spells give, as the game counts it.</summary>
        public int Luck()
        {
            var spells = new List<Spell>();
            for (int i = 0; i < SpellSlots.Count; i++)
            {
                Spell spell = SpellSlots[i] > 0 ? LSpell.SpellFetcher.GetSpellByCopy(SpellSlots[i]) : null;
                if (spell != null)
                {
                    spell.CurLevel = SpellLevels[i];
                    spells.Add(spell);
                }
            }
            return LSpell.GetBookSpellLuk(spells);
        }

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
        private readonly Dictionary<Type, object> mParts = new Dictionary<Type, object>();

        public ServerState(ServerSettings settings)
        {
            Settings = settings;
            Random = new Random(settings.Seed);
            foreach (ServerSettings.OldAccount account in settings.OldAccounts)
            {
                mOldAccounts[account.Account] = account.Password;
            }
            foreach (ServerSettings.ExistingRole existing in settings.Roles)
            {
                RegisterPassport(existing.Account, existing.Password);
                Role role = AddRole("passport:" + existing.Account, existing.ServerId, (byte)Hero.Sex.Male);
                role.Name = existing.Name;
                role.Level = existing.Level;
                role.Sect = (byte)existing.Sect;
                role.Titles.AddRange(existing.Titles);
                Hold(role, existing);
            }
        }

        public ServerSettings Settings { get; private set; }

        /// <summary>Decides what the real server decides by chance; request handlers run under the state's lock.</summary>
        public Random Random { get; private set; }

        /// <summary>The server's race champion: the holder of the champion title; null for none.</summary>
        public Role Champion(int serverId)
        {
            return ServerRoles(serverId).Find(r => r.Titles.Contains(GameConstUtils.id_race_champion_title));
        }

        /// <summary>The next local midnight, when the daily counts start afresh.</summary>
        public static long NextMidnight()
        {
            return new DateTimeOffset(DateTime.Today.AddDays(1)).ToUnixTimeMilliseconds();
        }

        /// <summary>One more every period since the last fresh time, up to the maximum; at the maximum the clock waits at now.</summary>
        public static void Recover(ref int num, ref long lastFreshTime, int max, long period)
        {
            long now = AppTimer.CurTimeStampMsSecond;
            long periods = (now - lastFreshTime) / period;
            if (periods > 0 && num < max)
            {
                num = (int)Math.Min(max, num + periods);
                lastFreshTime += periods * period;
            }
            if (num >= max)
            {
                lastFreshTime = now;
            }
        }

        /// <summary>Drops as the replies carry them: a byte count, then each drop's type, goods and amount.</summary>
        public static void WriteDrops(BinaryWriter w, List<GoodsDrop> drops)
        {
            w.Write((byte)drops.Count);
            foreach (GoodsDrop drop in drops)
            {
                w.Write((byte)drop.Type);
                w.Write(drop.GoodsIdx);
                w.Write(drop.Amount);
            }
        }

        private int mNextBattleIdx = 1;

        /// <summary>A new battle's id, unique on the server, so a replay finds its own battle whichever report it came in.</summary>
        public int NewBattleIdx()
        {
            lock (mLock)
            {
                return mNextBattleIdx++;
            }
        }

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

        /// <summary>
        /// A fresh token for a channel user whose login the channel vouched for; the user's passport,
        /// "channel:" and the user id, is made at the first login.
        /// </summary>
        public string ChannelLogin(string channelUserId, out int passportId)
        {
            lock (mLock)
            {
                string account = "channel:" + channelUserId;
                KeyValuePair<string, int> passport;
                if (!mPassports.TryGetValue(account, out passport))
                {
                    mPassports[account] = passport = new KeyValuePair<string, int>(null, mNextPassportId++);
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

        /// <summary>Every role on the game server.</summary>
        public List<Role> ServerRoles(int serverId)
        {
            lock (mLock)
            {
                var roles = new List<Role>();
                foreach (List<Role> list in mRoles.Values)
                {
                    roles.AddRange(list.FindAll(r => r.ServerId == serverId));
                }
                return roles;
            }
        }

        /// <summary>Every role of every account on every server.</summary>
        public List<Role> AllRoles()
        {
            lock (mLock)
            {
                var all = new List<Role>();
                foreach (List<Role> roles in mRoles.Values)
                {
                    all.AddRange(roles);
                }
                return all;
            }
        }

        /// <summary>What one group of requests keeps for the servers as a whole, made on first use.</summary>
        public T Part<T>() where T : new()
        {
            lock (mLock)
            {
                object part;
                if (!mParts.TryGetValue(typeof(T), out part))
                {
                    mParts[typeof(T)] = part = new T();
                }
                return (T)part;
            }
        }

        public Role CreateRole(string accountKey, int serverId, byte sex)
        {
            lock (mLock)
            {
                Role role = AddRole(accountKey, serverId, sex);
                SectRequests.NewRole(role, Settings.NewRole, Random);
                PlayerDataRequests.NewRole(role, Settings.NewRole);
                CrossMapRequests.NewRole(role, Settings.NewRole);
                Hold(role, Settings.NewRole);
                return role;
            }
        }

        /// <summary>A role on the account's server with a new role's name, body and values; the parts of the settings' NewRole are a new role's alone.</summary>
        private Role AddRole(string accountKey, int serverId, byte sex)
        {
            lock (mLock)
            {
                var role = new Role();
                role.Uid = mNextRoleUid++;
                role.AccountKey = accountKey;
                role.ServerId = serverId;
                role.Name = (sex == (byte)Hero.Sex.Male ? "少侠" : "仙子") + role.Uid;
                role.Sex = sex;
                role.Level = Settings.NewRole.Level;
                role.Exp = Settings.NewRole.Exp;
                role.Gold = Settings.NewRole.Gold;
                role.Diamond = Settings.NewRole.Diamond;
                role.Potential = Settings.NewRole.Potential;
                role.Sect = Settings.NewRole.Sect;
                role.HeroIdx = Settings.NewRole.Heroes[sex - 1];
                role.HeadIcon = Settings.NewRole.HeadIcon;
                role.Icons[role.HeadIcon] = 0;
                foreach (int icon in Settings.NewRole.HeadIcons)
                {
                    role.Icons[icon] = 0;
                }
                role.PrestigeLevels = (int[])Settings.NewRole.PrestigeLevels.Clone();
                role.AuxSkillLevels = (int[])Settings.NewRole.AuxSkillLevels.Clone();
                role.PropLevels = (int[])Settings.NewRole.PropLevels.Clone();
                role.EquipList = (int[])Settings.NewRole.EquipList.Clone();
                role.BirthTime = AppTimer.CurTimeStampMsSecond;
                string key = accountKey + "@" + serverId;
                if (!mRoles.ContainsKey(key))
                {
                    mRoles[key] = new List<Role>();
                }
                mRoles[key].Add(role);
                return role;
            }
        }

        /// <summary>The role holds what the settings give it, in place of what it held.</summary>
        private static void Hold(Role role, ServerSettings.RoleHoldings values)
        {
            role.Items = new Dictionary<int, int>();
            Array.ForEach(values.Items, item => role.Items[item[0]] = item[1]);
            role.Godhood = values.Godhood;
            role.Part<SettingRequests.SettingPart>().Mails = new List<SettingRequests.Mail>(values.Mails);
            SectRequests.SectPart sect = role.Part<SectRequests.SectPart>();
            sect.Partners = new Dictionary<int, PartnerInfo>();
            values.Partners.ForEach(partner => sect.Partners[partner.NpcIdx] = new PartnerInfo(partner));
            sect.Avatar = new AvatarData();
            sect.Avatar.SpellList.AddRange(values.AvatarSpells);
            sect.Avatar.PetList.AddRange(values.AvatarPets);
            role.PetSlots = new List<int>(values.Pets);
            // The battle bar reads inventory position 0 as no spell: the bar's spells are held from position 1.
            role.SpellSlots = values.SpellList.Length > 0 ? new List<int> { 0 } : new List<int>();
            role.SpellSlots.AddRange(values.SpellList);
            role.SpellLevels = role.SpellSlots.ConvertAll(spell => 1);
            role.SpellList = new int[6];
            for (int i = 0; i < values.SpellList.Length; i++)
            {
                role.SpellList[i] = values.SpellList[i] > 0 ? i + 1 : 0;
            }
            CrossMapPlayer cross = role.Part<CrossMapPlayer>();
            cross.BossBattles = new int[2];
            cross.BossScores = new int[2];
            Array.Copy(values.CrossBossBattles, cross.BossBattles, Math.Min(2, values.CrossBossBattles.Length));
            Array.Copy(values.CrossBossScores, cross.BossScores, Math.Min(2, values.CrossBossScores.Length));
            cross.SoloChallenges = values.CrossSoloChallenges;
            cross.ChildRevives = values.CrossChildRevives;
            FestivityRequests.FestivityPart festivity = role.Part<FestivityRequests.FestivityPart>();
            festivity.ChildWorldBossDamageOnce = values.ChildWorldBossDamage;
            festivity.ChildWorldBossDamageAll = values.ChildWorldBossDamageAll;
            festivity.BossRewardNum = values.ChildWorldBossRewards;
            festivity.DeadChildList = new List<int>(values.ChildWorldBossDeadChildren);
        }

        /// <summary>A new role in the old one's place, on its account and server; the old role is gone.</summary>
        public Role RebirthRole(Role old, byte sex)
        {
            lock (mLock)
            {
                foreach (KeyValuePair<string, List<Role>> pair in mRoles)
                {
                    if (pair.Value.Remove(old))
                    {
                        int at = pair.Key.LastIndexOf('@');
                        return CreateRole(pair.Key.Substring(0, at), int.Parse(pair.Key.Substring(at + 1)), sex);
                    }
                }
                return null;
            }
        }
    }
}
