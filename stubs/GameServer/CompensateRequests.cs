// Stand-in for the game server: the race champion (the role on the server that holds the champion
// title), his notice, what the others get from his insight and what he gets from it (the diamond
// tab); the daily counts and the gold exchange; the server's level cap.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class CompensateRequests : IRequestGroup
    {
        /// <summary>What a role keeps of this area.</summary>
        public class CompensatePart
        {
            /// <summary>The notice the role posted as champion.</summary>
            public string Notice = string.Empty;
            /// <summary>The champion's insight was bought today.</summary>
            public bool IsBuyExp;
            /// <summary>The diamonds listeners paid the role as champion, not yet taken.</summary>
            public int Income;
            /// <summary>All the diamonds listeners paid the role as champion.</summary>
            public int TotalIncome;
        }

        /// <summary>Each game server's level cap: the LevelLimit record in force and when its lifting began (0 before).</summary>
        public class LevelCaps
        {
            public Dictionary<int, int> LimitIdx = new Dictionary<int, int>();
            public Dictionary<int, long> StartTime = new Dictionary<int, long>();
        }

        private const long YearMs = 365L * 24 * 3600 * 1000;
        private const long DayMs = 24L * 3600 * 1000;

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            PullInfoRequests.Kinds[PullInfoType.DailyRefreshNum] = (session, w, param) =>
            {
                Role role = Refresh(session.Role);
                w.Write(role.ExchangeGoldNum);
                w.Write(role.IsGetCompensateIncome);
                w.Write(role.NextDailyRefreshTime);
            };
            PullInfoRequests.Kinds[PullInfoType.DistributeDiamond] = WriteDistributeDiamond;
            PullInfoRequests.Kinds[PullInfoType.RaceChampionMsg] = WriteChampion;
            PullInfoRequests.Kinds[PullInfoType.LevelLimitInfo] = WriteLevelLimit;
            requests[NetCode_C.SetRaceChampionMsg] = (session, ios) =>
            {
                string msg = NetUtils.ReadUTF(ios);
                if (!session.Role.Titles.Contains(GameConstUtils.id_race_champion_title))
                {
                    session.Send(NetCode_S.SetRaceChampionMsg, StatusCode.NotOpen, null);
                    return;
                }
                session.Role.Part<CompensatePart>().Notice = msg;
                session.Send(NetCode_S.SetRaceChampionMsg, StatusCode.Ok, w => NetUtils.WriteUTF(w, msg));
            };
            requests[NetCode_C.GetDailyCompensateIncome] = GetDailyCompensateIncome;
            requests[NetCode_C.BuyExp] = BuyExp;
            requests[NetCode_C.ExchangeGold] = ExchangeGold;
        }

        /// <summary>Past the role's daily refresh time, its daily counts start afresh until the next midnight.</summary>
        private static Role Refresh(Role role)
        {
            if (AppTimer.CurTimeStampMsSecond >= role.NextDailyRefreshTime)
            {
                role.ExchangeGoldNum = 0;
                role.IsGetCompensateIncome = false;
                role.Part<CompensatePart>().IsBuyExp = false;
                role.NextDailyRefreshTime = ServerState.NextMidnight();
            }
            return role;
        }

        /// <summary>One level's experience, as much of it as fits below twice the level's need.</summary>
        private static long GiveExp(Role role)
        {
            int need = HeroLevelUp.GetCurLevelExp(role.Level);
            long exp = Math.Max(0, Math.Min(need, 2L * need - role.Exp));
            role.Exp += exp;
            return exp;
        }

        /// <summary>The champion (blank without one), his notice, and whether the role bought his insight today.</summary>
        private static void WriteChampion(Session session, BinaryWriter w, int param)
        {
            Role champion = session.State.Champion(session.ServerId);
            NetUtils.WriteUTF(w, champion == null ? string.Empty : champion.Name);
            w.Write(champion == null ? (byte)0 : champion.Sect);
            w.Write(champion == null ? 0 : champion.HeadIcon);
            w.Write(champion == null ? (byte)0 : champion.Sex);
            w.Write(champion == null ? 0 : (int)((AppTimer.CurTimeStampMsSecond - champion.BirthTime) / YearMs));
            w.Write((short)(champion == null ? 0 : champion.Level));
            w.Write(champion == null ? 0 : champion.Godhood);
            NetUtils.WriteUTF(w, champion == null ? string.Empty : champion.Part<CompensatePart>().Notice);
            w.Write(Refresh(session.Role).Part<CompensatePart>().IsBuyExp);
        }

        /// <summary>
        /// The diamond tab: pulled again after a minute (listeners keep paying); the diamonds the
        /// listeners paid the role as champion and not yet taken, all they paid him, today (when
        /// the title holder takes them, as GetDailyCompensateIncome does), whether he took them
        /// today and whether he may (with diamonds due).
        /// </summary>
        private static void WriteDistributeDiamond(Session session, BinaryWriter w, int param)
        {
            Role role = Refresh(session.Role);
            CompensatePart part = role.Part<CompensatePart>();
            bool holder = role.Titles.Contains(GameConstUtils.id_race_champion_title);
            w.Write(AppTimer.CurTimeStampMsSecond + 60 * 1000);
            w.Write((long)part.Income);
            w.Write(part.TotalIncome);
            w.Write(role.NextDailyRefreshTime - DayMs);
            w.Write(role.NextDailyRefreshTime);
            w.Write(holder && role.IsGetCompensateIncome);
            w.Write(!role.IsGetCompensateIncome && DiamondsDue(role));
        }

        /// <summary>Whether the role holds the champion title and listeners' diamonds are due to him: the tab's flag and the take's rule.</summary>
        private static bool DiamondsDue(Role role)
        {
            return role.Titles.Contains(GameConstUtils.id_race_champion_title) && role.Part<CompensatePart>().Income > 0;
        }

        /// <summary>
        /// The title holder takes the diamonds listeners paid him, once some are due; a role far enough below the
        /// champion (more than num_offset_compensate levels) hears his insight for free. Once a day.
        /// </summary>
        private static void GetDailyCompensateIncome(Session session, BinaryReader ios)
        {
            bool getDiamond = ios.ReadBoolean();
            Role role = Refresh(session.Role);
            Role champion = session.State.Champion(session.ServerId);
            bool allowed = getDiamond ? DiamondsDue(role)
                : champion != null && champion.Level - role.Level > GameConstUtils.num_offset_compensate;
            if (role.IsGetCompensateIncome || !allowed)
            {
                session.Send(NetCode_S.GetDailyCompensateIncome, StatusCode.NotOpen, null);
                return;
            }
            role.IsGetCompensateIncome = true;
            GamePlayer.WealthType type = getDiamond ? GamePlayer.WealthType.Diamond : GamePlayer.WealthType.Exp;
            int amount;
            if (getDiamond)
            {
                CompensatePart part = role.Part<CompensatePart>();
                amount = part.Income;
                part.Income = 0;
                role.Diamond += amount;
            }
            else
            {
                amount = (int)GiveExp(role);
            }
            session.Send(NetCode_S.GetDailyCompensateIncome, StatusCode.Ok, w =>
            {
                w.Write((byte)Loot.LootType.Wealth);
                w.Write((int)type);
                w.Write(amount);
            });
        }

        /// <summary>
        /// A role at least module_buyexp, more than arry_level_distribute[1] and at most
        /// num_offset_compensate levels below the champion pays him for his insight, once a day.
        /// </summary>
        private static void BuyExp(Session session, BinaryReader ios)
        {
            Role role = Refresh(session.Role);
            Role champion = session.State.Champion(session.ServerId);
            CompensatePart part = role.Part<CompensatePart>();
            int offset = champion == null ? 0 : champion.Level - role.Level;
            if (part.IsBuyExp || role.Level < GameConstUtils.module_buyexp || offset <= GameConstUtils.arry_level_distribute[1] || offset > GameConstUtils.num_offset_compensate)
            {
                session.Send(NetCode_S.BuyExp, StatusCode.NotOpen, null);
                return;
            }
            int cost = GameUtils.getBuyExpCostDiamond(-offset);
            if (role.Diamond < cost)
            {
                session.Send(NetCode_S.BuyExp, StatusCode.DiamondNotEnough, null);
                return;
            }
            role.Diamond -= cost;
            champion.Part<CompensatePart>().Income += cost;
            champion.Part<CompensatePart>().TotalIncome += cost;
            part.IsBuyExp = true;
            long exp = GiveExp(role);
            session.Send(NetCode_S.BuyExp, StatusCode.Ok, w => w.Write(exp));
        }

        /// <summary>Today's next step of array_exchange_gold in diamonds for GoldExchange gold of the role's level per diamond.</summary>
        private static void ExchangeGold(Session session, BinaryReader ios)
        {
            Role role = Refresh(session.Role);
            if (role.ExchangeGoldNum >= GameConstUtils.array_exchange_gold.Length)
            {
                session.Send(NetCode_S.ExchangeGold, StatusCode.ExchangeGoldUsedUp, null);
                return;
            }
            int price = GameConstUtils.array_exchange_gold[role.ExchangeGoldNum];
            if (role.Diamond < price)
            {
                session.Send(NetCode_S.ExchangeGold, StatusCode.DiamondNotEnough, null);
                return;
            }
            HeroLevelUp levelUp = HeroLevelUp.LevelUpFetcher.GetLevelUpByNoCopy(role.Level);
            int gold = (levelUp == null ? 0 : levelUp.GoldExchange) * price;
            role.Diamond -= price;
            role.Gold += gold;
            role.ExchangeGoldNum++;
            session.Send(NetCode_S.ExchangeGold, StatusCode.Ok, w => w.Write(gold));
        }

        /// <summary>
        /// The cap in force (from LevelLimit 1 along NextId), whether its lifting runs, when it ends
        /// and how many roles take part. Lifting begins when a role reaches OpenLevel; it takes
        /// MaxTime less DescTime for each role at OpenLevel, at least MinTime; then the next cap holds.
        /// </summary>
        private static void WriteLevelLimit(Session session, BinaryWriter w, int param)
        {
            LevelCaps caps = session.State.Part<LevelCaps>();
            int server = session.ServerId;
            int idx;
            long start;
            if (!caps.LimitIdx.TryGetValue(server, out idx))
            {
                idx = 1;
            }
            caps.StartTime.TryGetValue(server, out start);
            int count = 0;
            long cancel = 0;
            LevelLimit limit;
            while ((limit = idx > 0 ? LevelLimit.LevelLimitFetcher.GetLevelLimitByCopy(idx) : null) != null)
            {
                int openLevel = limit.OpenLevel;
                count = session.State.ServerRoles(server).FindAll(r => r.Level >= openLevel).Count;
                if (start == 0 && count > 0)
                {
                    start = AppTimer.CurTimeStampMsSecond;
                }
                cancel = start == 0 ? 0 : Math.Max(start + limit.MinTime, start + limit.MaxTime - count * (long)limit.DescTime);
                if (start == 0 || AppTimer.CurTimeStampMsSecond < cancel)
                {
                    break;
                }
                idx = limit.NextId;
                start = 0;
            }
            caps.LimitIdx[server] = idx;
            caps.StartTime[server] = start;
            w.Write(limit == null ? 0 : idx);
            w.Write(start > 0);
            w.Write(cancel);
            w.Write(limit == null ? 0 : count);
        }
    }
}
