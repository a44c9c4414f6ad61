// Stand-in for the game server: reincarnation. A main role starts a divided self, a new role of
// its account on its server; each stage of the ReinLevel table that the divided self's level
// reaches in its sect gives the main role the stage's points, which it spends on the ReinTalent
// table's talents. The leaderboard ranks the main roles by all points earned.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    /// <summary>A role's reincarnation: as a main role its record, as a divided self its main role.</summary>
    public class ReinPart
    {
        public int ReinUid;
        public int MainUid;
        public int ReinDiamond;
        public int ReinPoint;
        public int ReinConsume;
        public Dictionary<Sect.SectType, ReinProgressItem> Progress = new Dictionary<Sect.SectType, ReinProgressItem>();
        public Dictionary<int, int> Talents = new Dictionary<int, int>();
    }

    public class ReinRequests : IRequestGroup
    {
        /// <summary>How long a pulled leaderboard is kept before it may be pulled again.</summary>
        private const long RankPullInterval = 60 * 1000;

        private const int RankSize = 100;

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            requests[NetCode_C.PullReinInfo] = PullReinInfo;
            requests[NetCode_C.PullReinRank] = PullReinRank;
            requests[NetCode_C.ReinCreatRole] = ReinStart;
            requests[NetCode_C.ReinGiveDiamond] = ReinGiveDiamond;
            requests[NetCode_C.ReinTalentLevelUp] = ReinTalentLevelUp;
            requests[NetCode_C.ReinTalentReset] = ReinTalentReset;
        }

        private static void PullReinInfo(Session session, BinaryReader ios)
        {
            ReinPart rein = session.Role.Part<ReinPart>();
            Role vice = Settle(session.State, rein);
            long now = AppTimer.CurTimeStampMsSecond;
            int rank = Board(session.State).FindIndex(r => r == session.Role);
            session.Send(NetCode_S.PullReinInfo, StatusCode.Ok, w =>
            {
                w.Write(vice != null ? vice.Sect : (byte)0);
                w.Write(vice != null ? vice.Level : 0);
                w.Write(rein.ReinDiamond);
                w.Write(rein.ReinPoint);
                w.Write(rein.ReinConsume);
                w.Write(vice != null ? (int)Math.Min(now - vice.BirthTime, int.MaxValue) : 0);
                w.Write(rein.ReinUid);
                w.Write(rank);
                w.Write((byte)rein.Progress.Count);
                foreach (ReinProgressItem item in rein.Progress.Values)
                {
                    w.Write((byte)item.SectType);
                    w.Write((byte)item.CurIndex);
                    w.Write(item.CostTime);
                }
                w.Write((byte)rein.Talents.Count);
                foreach (KeyValuePair<int, int> talent in rein.Talents)
                {
                    w.Write(talent.Key);
                    w.Write(talent.Value);
                }
            });
        }

        private static void PullReinRank(Session session, BinaryReader ios)
        {
            List<Role> board = Board(session.State);
            int rank = board.FindIndex(r => r == session.Role);
            session.Send(NetCode_S.PullReinRank, StatusCode.Ok, w =>
            {
                w.Write(rank);
                w.Write(AppTimer.CurTimeStampMsSecond + RankPullInterval);
                int count = Math.Min(board.Count, RankSize);
                w.Write((byte)count);
                for (int i = 0; i < count; i++)
                {
                    Role role = board[i];
                    w.Write(role.Sex);
                    w.Write(Total(role));
                    w.Write(role.Uid);
                    w.Write(role.HeadIcon);
                    w.Write(role.ServerId);
                    w.Write(role.VipTime);
                    w.Write(UseTime(role));
                    NetUtils.WriteUTF(w, role.Name);
                }
            });
        }

        /// <summary>
        /// A new divided self of the main role (the session's, or the main of the session's divided
        /// self), which inherits the diamonds set aside; the earlier one's stages are counted first.
        /// </summary>
        private static void ReinStart(Session session, BinaryReader ios)
        {
            byte sex = ios.ReadByte();
            int mainUid = session.Role.Part<ReinPart>().MainUid;
            Role main = mainUid > 0 ? session.State.AllRoles().Find(r => r.Uid == mainUid) : session.Role;
            ReinPart rein = main.Part<ReinPart>();
            Settle(session.State, rein);
            if (main.Diamond < rein.ReinDiamond)
            {
                session.Send(NetCode_S.ReinCreatRole, StatusCode.DiamondNotEnough, null);
                return;
            }
            Role vice = session.State.CreateRole(main.AccountKey, main.ServerId, sex);
            vice.Part<ReinPart>().MainUid = main.Uid;
            main.Diamond -= rein.ReinDiamond;
            vice.Diamond += rein.ReinDiamond;
            rein.ReinDiamond = 0;
            rein.ReinUid = vice.Uid;
            session.Send(NetCode_S.ReinCreatRole, StatusCode.Ok, w => w.Write(vice.Uid));
        }

        /// <summary>Sets the diamonds the next divided self inherits; they are taken when it starts.</summary>
        private static void ReinGiveDiamond(Session session, BinaryReader ios)
        {
            int diamond = ios.ReadInt32();
            if (diamond > session.Role.Diamond)
            {
                session.Send(NetCode_S.ReinGiveDiamond, StatusCode.DiamondNotEnough, null);
                return;
            }
            session.Role.Part<ReinPart>().ReinDiamond = diamond;
            session.Send(NetCode_S.ReinGiveDiamond, StatusCode.Ok, w => w.Write(diamond));
        }

        /// <summary>
        /// Raises a talent one level by the talent's own rule (points spent, level, points left,
        /// mutex); a talent the rule refuses, which the screen offers no button for, is not open.
        /// </summary>
        private static void ReinTalentLevelUp(Session session, BinaryReader ios)
        {
            int idx = ios.ReadInt32();
            Role role = session.Role;
            ReinPart rein = role.Part<ReinPart>();
            ReinTalent talent = ReinTalent.ReinTalentFetcher.GetReinTalentByCopy(idx, false);
            int level;
            rein.Talents.TryGetValue(idx, out level);
            var mutexs = new List<int>();
            foreach (int held in rein.Talents.Keys)
            {
                mutexs.Add(ReinTalent.ReinTalentFetcher.GetReinTalentByCopy(held, false).Mutex);
            }
            if (talent == null || !talent.GetTalentCanLearn(rein.ReinConsume, level, rein.ReinPoint, mutexs))
            {
                session.Send(NetCode_S.ReinTalentLevelUp, StatusCode.NotOpen, null);
                return;
            }
            int potential = level < talent.Potential.Length ? talent.Potential[level] : 0;
            if (role.Potential < potential)
            {
                session.Send(NetCode_S.ReinTalentLevelUp, StatusCode.PotentialNotEnough, null);
                return;
            }
            role.Potential -= potential;
            rein.ReinPoint -= talent.Rein[level];
            rein.ReinConsume += talent.Rein[level];
            rein.Talents[idx] = level + 1;
            session.Send(NetCode_S.ReinTalentLevelUp, StatusCode.Ok, w =>
            {
                w.Write(idx);
                w.Write(level + 1);
                w.Write(rein.ReinPoint);
                w.Write(rein.ReinConsume);
                w.Write(role.Potential);
            });
        }

        /// <summary>Unlearns every talent for the GameConst's diamonds and gives the points back.</summary>
        private static void ReinTalentReset(Session session, BinaryReader ios)
        {
            Role role = session.Role;
            ReinPart rein = role.Part<ReinPart>();
            int cost = GameConstUtils.rein_reset_consume_diamond;
            if (role.Diamond < cost)
            {
                session.Send(NetCode_S.ReinTalentReset, StatusCode.DiamondNotEnough, null);
                return;
            }
            role.Diamond -= cost;
            rein.ReinPoint += rein.ReinConsume;
            rein.ReinConsume = 0;
            rein.Talents.Clear();
            session.Send(NetCode_S.ReinTalentReset, StatusCode.Ok, w =>
            {
                w.Write(rein.ReinPoint);
                w.Write(rein.ReinConsume);
                w.Write(role.Diamond);
            });
        }

        /// <summary>
        /// Gives the main role the points of each stage its divided self's level has reached in the
        /// divided self's sect, and the time the divided self took; returns the divided self.
        /// </summary>
        private static Role Settle(ServerState state, ReinPart rein)
        {
            Role vice = rein.ReinUid > 0 ? state.AllRoles().Find(r => r.Uid == rein.ReinUid) : null;
            if (vice == null)
            {
                return null;
            }
            var sect = (Sect.SectType)vice.Sect;
            ReinLevel level = ReinLevel.ReinLevelFetcher.GetReinLevelAllByCopy(false).Find(l => l.Sect == sect);
            if (level == null)
            {
                return vice;
            }
            ReinProgressItem item;
            if (!rein.Progress.TryGetValue(sect, out item))
            {
                item = new ReinProgressItem();
                item.SectType = sect;
            }
            while (item.CurIndex < level.Level.Length && vice.Level >= level.Level[item.CurIndex])
            {
                rein.ReinPoint += level.Rein[item.CurIndex];
                item.CurIndex++;
                item.CostTime = AppTimer.CurTimeStampMsSecond - vice.BirthTime;
                rein.Progress[sect] = item;
            }
            return vice;
        }

        /// <summary>The roles with points earned, most first; the one that took less time first on a tie.</summary>
        private static List<Role> Board(ServerState state)
        {
            List<Role> board = state.AllRoles();
            foreach (Role role in board)
            {
                Settle(state, role.Part<ReinPart>());
            }
            board.RemoveAll(r => Total(r) <= 0);
            board.Sort((a, b) =>
            {
                int byPoints = Total(b).CompareTo(Total(a));
                return byPoints != 0 ? byPoints : UseTime(a).CompareTo(UseTime(b));
            });
            return board;
        }

        private static int Total(Role role)
        {
            ReinPart rein = role.Part<ReinPart>();
            return rein.ReinPoint + rein.ReinConsume;
        }

        private static long UseTime(Role role)
        {
            long useTime = 0;
            foreach (ReinProgressItem item in role.Part<ReinPart>().Progress.Values)
            {
                useTime += item.CostTime;
            }
            return useTime;
        }
    }
}
