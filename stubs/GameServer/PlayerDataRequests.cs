// Stand-in for the game server: the role's data that the screens outside this slice pull — the
// achievement totals, the career counters, the arena (an opponent drawn from the server's other
// roles, the day's counts), the sect's notice (from the settings) and the holders of a god
// position — and what the role has at entering: its formation data, its developed disciples (as
// the sect's pulls bring them too) and its production, sent at the end of EnterGame (a new
// role's, with its camp, from the settings' NewRole).
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class PlayerDataRequests : IRequestGroup
    {
        /// <summary>The running totals behind the achievement conditions.</summary>
        public class AchievementPart
        {
            public long ZazenTime, AddGold, ConsumeGold;
            public int ConsumeDiamond, AdvertNum, MarketPurchase, ProduceDrug, GetMine, VisitPartner, GetHerb, LevelUpPet, EvolvePet;
            public int[] ProduceEquip = new int[0];
            public int[] FinishPrestigeTask = new int[0];
            /// <summary>The counts kept by condition type (runes made, rune water used, …).</summary>
            public Dictionary<Achievement.ConType, int> Counts = new Dictionary<Achievement.ConType, int>();
        }

        public class CareerPart
        {
            public int RetreatCount, RetreatLose, XinMoLose, LeiJieLose, BattleCount, BattleWinCount, PlotBattleLose, TravelBattleLose;
            /// <summary>Fights decided ahead of their time (the old race's bouts), counted once it has come: when, and whether won.</summary>
            public List<KeyValuePair<long, bool>> Later = new List<KeyValuePair<long, bool>>();
            /// <summary>The session that pulled the career: it gets the career's snapshot (SnapshotCareer) each time a fight counts.</summary>
            public Session Session;
        }

        /// <summary>The arena: the opponent drawn for the day (0 for none) and the day's counts.</summary>
        public class ArenaPart
        {
            public int OpponentUid;
            public int ChallangeNum, WinNum, FreshNum;
            public bool IsGotAward;
            public long NextFreshTime;
        }

        /// <summary>The formation, the eight senses, soul bodies, the disciples and runes set in it, the rule pages and the nimbus.</summary>
        public class FormatPart
        {
            public int SoulBodyPage;
            public int FormatId;
            public Dictionary<Soul.SoulType, int> Souls = new Dictionary<Soul.SoulType, int>();
            public List<List<int>> SoulBodies = new List<List<int>>();
            public List<int> Children = new List<int>();
            public Dictionary<Rune.RuneSubType, List<int>> Runes = new Dictionary<Rune.RuneSubType, List<int>>();
            public int RuleUnlockPage;
            public long RuleUnlockTime;
            /// <summary>Each page's rule and unlock.</summary>
            public List<int[]> RulePages = new List<int[]>();
            public int NimbusWormIndex;
            public Dictionary<NimbusType, int> Nimbus = new Dictionary<NimbusType, int>();
        }

        /// <summary>What the role is making: each recipe, how many and when it is done.</summary>
        public class ProducePart
        {
            public class Item
            {
                public int RecipeId;
                public int Num;
                public long FinishTime;
            }

            public List<Item> Items = new List<Item>();
        }

        /// <summary>A new role's camp, formation and production, from the settings.</summary>
        public static void NewRole(Role role, ServerSettings.RoleValues values)
        {
            role.CurCampPrestigeIdx = values.CampPrestige;
            FormatPart format = role.Part<FormatPart>();
            format.FormatId = values.Formation;
            for (int i = 0; i < values.Souls.Length; i++)
            {
                format.Souls[(Soul.SoulType)(i + 1)] = values.Souls[i];
            }
            format.Children.AddRange(values.FormationDisciples);
            foreach (ServerSettings.Production production in values.Produce)
            {
                role.Part<ProducePart>().Items.Add(new ProducePart.Item { RecipeId = production.Recipe, Num = production.Num, FinishTime = role.BirthTime + production.Minutes * 60000L });
            }
        }

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            PullInfoRequests.Kinds[PullInfoType.Achievement] = (session, w, param) => WriteAchievement(session.Role.Part<AchievementPart>(), w);
            PullInfoRequests.Kinds[PullInfoType.CareerInfo] = (session, w, param) =>
            {
                CareerPart c = session.Role.Part<CareerPart>();
                c.Later.FindAll(f => f.Key <= AppTimer.CurTimeStampMsSecond).ForEach(f =>
                {
                    c.Later.Remove(f);
                    CountFight(session.Role, f.Value);
                });
                c.Session = session;
                WriteCareer(c, w);
            };
            PullInfoRequests.Kinds[PullInfoType.PVPActivity] = WriteArena;
            PullInfoRequests.Kinds[PullInfoType.GetSectNotice] = (session, w, param) =>
            {
                ServerSettings.SectNotice notice = session.State.Settings.SectNotices.Find(n => n.ServerId == session.ServerId && n.Sect == session.Role.Sect)
                    ?? new ServerSettings.SectNotice();
                NetUtils.WriteUTF(w, notice.PlayerName);
                w.Write(notice.SetTime);
                NetUtils.WriteUTF(w, notice.Content);
            };
            PullInfoRequests.Kinds[PullInfoType.GodhoodPlayerList] = WriteGodSeats;
        }

        /// <summary>
        /// A fight the stand-in decided, in the career of a role that fought it (none for a guard or a
        /// nameless entrant); one fought at a later time counts from then, none fought before the role
        /// was made. The session that pulled the career gets its snapshot.
        /// </summary>
        public static void CountFight(Role role, bool won, long at = 0)
        {
            if (role != null && at > AppTimer.CurTimeStampMsSecond)
            {
                role.Part<CareerPart>().Later.Add(new KeyValuePair<long, bool>(at, won));
            }
            else if (role != null && (at == 0 || at >= role.BirthTime))
            {
                CareerPart career = role.Part<CareerPart>();
                career.BattleCount++;
                career.BattleWinCount += won ? 1 : 0;
                if (career.Session != null)
                {
                    career.Session.Send(NetCode_S.SnapshotCareer, StatusCode.Ok, w => WriteCareer(career, w));
                }
            }
        }

        private static void WriteCareer(CareerPart c, BinaryWriter w)
        {
            foreach (int value in new[] { c.RetreatCount, c.RetreatLose, c.XinMoLose, c.LeiJieLose, c.BattleCount, c.BattleWinCount, c.PlotBattleLose, c.TravelBattleLose })
            {
                w.Write(value);
            }
        }

        private static void WriteAchievement(AchievementPart a, BinaryWriter w)
        {
            w.Write(a.ZazenTime);
            w.Write(a.AddGold);
            w.Write(a.ConsumeGold);
            foreach (int value in new[] { a.ConsumeDiamond, a.AdvertNum, a.MarketPurchase, a.ProduceDrug, a.GetMine, a.VisitPartner, a.GetHerb, a.LevelUpPet, a.EvolvePet })
            {
                w.Write(value);
            }
            w.Write((byte)a.ProduceEquip.Length);
            Array.ForEach(a.ProduceEquip, w.Write);
            w.Write((byte)a.FinishPrestigeTask.Length);
            Array.ForEach(a.FinishPrestigeTask, w.Write);
            w.Write((byte)a.Counts.Count);
            foreach (KeyValuePair<Achievement.ConType, int> count in a.Counts)
            {
                w.Write((byte)count.Key);
                w.Write(count.Value);
            }
        }

        /// <summary>A new day starts the counts afresh and draws the day's opponent from the server's other roles.</summary>
        private static void WriteArena(Session session, BinaryWriter w, int param)
        {
            Role role = session.Role;
            ArenaPart arena = role.Part<ArenaPart>();
            if (AppTimer.CurTimeStampMsSecond >= arena.NextFreshTime)
            {
                List<Role> others = session.State.ServerRoles(session.ServerId).FindAll(r => r != role);
                arena.OpponentUid = others.Count > 0 ? others[session.State.Random.Next(others.Count)].Uid : 0;
                arena.ChallangeNum = arena.WinNum = arena.FreshNum = 0;
                arena.IsGotAward = false;
                arena.NextFreshTime = ServerState.NextMidnight();
            }
            Role opponent = session.State.ServerRoles(session.ServerId).Find(r => r.Uid == arena.OpponentUid) ?? new Role();
            w.Write(opponent.Sex);
            w.Write(opponent.Sect);
            w.Write((short)opponent.Level);
            w.Write(opponent.HeadIcon);
            NetUtils.WriteUTF(w, opponent.Name ?? string.Empty);
            w.Write(arena.ChallangeNum);
            w.Write(arena.WinNum);
            w.Write(opponent.Uid);
            w.Write((byte)WeaponQuality(opponent));
            w.Write(arena.FreshNum);
            w.Write(arena.IsGotAward);
            w.Write(arena.NextFreshTime);
        }

        /// <summary>The quality of what the role wears on its first equipment slot; 0 for nothing.</summary>
        private static int WeaponQuality(Role role)
        {
            int pos = role.EquipList.Length > 0 ? role.EquipList[0] : -1;
            return pos >= 0 && pos < role.EquipSlots.Count && role.EquipSlots[pos] > 0 ? Equip.EquipFetcher.GetEquipByCopy(role.EquipSlots[pos]).Quality : 0;
        }

        /// <summary>The god position's seats: the server's roles that hold it, then its NPC seats (uid -1) up to TotalNum.</summary>
        private static void WriteGodSeats(Session session, BinaryWriter w, int godIdx)
        {
            God god = God.GodFetcher.GetGodByCopy(godIdx);
            List<Role> holders = session.State.ServerRoles(session.ServerId).FindAll(r => r.Godhood == godIdx);
            int seats = god != null ? Math.Max(god.TotalNum, holders.Count) : holders.Count;
            w.Write(godIdx);
            w.Write((byte)seats);
            for (int i = 0; i < seats; i++)
            {
                Role holder = i < holders.Count ? holders[i] : null;
                w.Write((short)(holder != null ? holder.Level : 0));
                w.Write(holder != null ? holder.Uid : -1);
                NetUtils.WriteUTF(w, holder != null ? holder.Name : string.Empty);
            }
        }

        /// <summary>The end of EnterGame: the formation data, in the order FormatAccessor.ReadForm reads it, the developed disciples, then the production.</summary>
        public static void WriteEnterGame(Role role, BinaryWriter w)
        {
            FormatPart f = role.Part<FormatPart>();
            w.Write((byte)f.SoulBodyPage);
            w.Write(f.FormatId);
            w.Write((byte)f.Souls.Count);
            foreach (KeyValuePair<Soul.SoulType, int> soul in f.Souls)
            {
                w.Write((byte)soul.Key);
                w.Write((short)soul.Value);
            }
            w.Write((byte)f.SoulBodies.Count);
            foreach (List<int> page in f.SoulBodies)
            {
                w.Write((byte)page.Count);
                page.ForEach(w.Write);
            }
            w.Write((byte)f.Children.Count);
            f.Children.ForEach(w.Write);
            w.Write((byte)f.Runes.Count);
            foreach (KeyValuePair<Rune.RuneSubType, List<int>> rune in f.Runes)
            {
                w.Write((byte)rune.Key);
                w.Write((byte)rune.Value.Count);
                rune.Value.ForEach(w.Write);
            }
            w.Write((byte)f.RuleUnlockPage);
            w.Write(f.RuleUnlockTime);
            w.Write((byte)f.RulePages.Count);
            foreach (int[] page in f.RulePages)
            {
                w.Write(page[0]);
                w.Write(page[1]);
            }
            w.Write((byte)f.NimbusWormIndex);
            w.Write((byte)f.Nimbus.Count);
            foreach (KeyValuePair<NimbusType, int> nimbus in f.Nimbus)
            {
                w.Write((byte)nimbus.Key);
                w.Write(nimbus.Value);
            }
            SectRequests.WriteDisciples(w, role.Part<SectRequests.SectPart>());
            List<ProducePart.Item> produce = role.Part<ProducePart>().Items;
            w.Write((byte)produce.Count);
            foreach (ProducePart.Item item in produce)
            {
                w.Write(item.RecipeId);
                w.Write((byte)item.Num);
                w.Write(item.FinishTime);
            }
        }
    }
}
