// Stand-in for the game server: the festival. A server runs the festival of its ServerSetting row
// that started last (the stand-in keeps it open after its end time). The pull answers the role's
// state in its sub-events: the sign-in and the searches stay as they are until something sets
// them; the challenge-self trial climbs the floors of the festival's ChallengeSelf sub-event, each
// fight won by the floor's success rate (SubCondition) against the seeded chance, a win giving the
// floor's loot (Reward) and the next floor, a loss counting against the day's failures. The world
// boss pull answers the role's damages, rewards and fallen disciples, the boss's damage and the
// first single and total damage among the server's roles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public class FestivityRequests : IRequestGroup
    {
        /// <summary>What a role keeps of the festival; the failures start afresh each day.</summary>
        public class FestivityPart
        {
            public int FestivityId;
            public long NextFreshTime;
            public int DailyLoginRewardNum;
            public bool IsDailyLoginGetReward;
            public int SearchMapNum;
            public int ChallengeSelfIndex;
            public int ChallengeSelfEnemyIndex;
            public int ChallengeSelfFailNum;
            public long ChildWorldBossDamageAll;
            /// <summary>The role's highest damage in one fight.</summary>
            public int ChildWorldBossDamageOnce;
            public int BossRewardNum;
            /// <summary>The disciples (Child records) fallen to the boss.</summary>
            public List<int> DeadChildList = new List<int>();
        }

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            PullInfoRequests.Kinds[PullInfoType.Festivity] = (session, w, param) =>
            {
                FestivityPart part = Fresh(session);
                w.Write(part.FestivityId);
                w.Write(part.NextFreshTime);
                w.Write(part.DailyLoginRewardNum);
                w.Write(part.IsDailyLoginGetReward);
                w.Write(part.SearchMapNum);
                WriteChallengeSelf(w, part);
            };
            PullInfoRequests.Kinds[PullInfoType.FestivityWorldBoss] = (session, w, param) =>
            {
                List<Role> roles = session.State.ServerRoles(session.Role.ServerId);
                FestivityPart part = Fresh(session);
                w.Write(part.ChildWorldBossDamageAll);
                w.Write(part.ChildWorldBossDamageOnce);
                w.Write(roles.Sum(r => r.Part<FestivityPart>().ChildWorldBossDamageAll));
                w.Write(part.BossRewardNum);
                w.Write((byte)part.DeadChildList.Count);
                part.DeadChildList.ForEach(w.Write);
                // The first damage records: the roles with the highest single and total damage, none before a first damage.
                Role once = roles.OrderByDescending(r => r.Part<FestivityPart>().ChildWorldBossDamageOnce).First();
                Role total = roles.OrderByDescending(r => r.Part<FestivityPart>().ChildWorldBossDamageAll).First();
                var firsts = new List<Tuple<RankType, string, long>>
                {
                    Tuple.Create(RankType.ChildWorldBossOnce, once.Name, (long)once.Part<FestivityPart>().ChildWorldBossDamageOnce),
                    Tuple.Create(RankType.ChildWorldBossTotal, total.Name, total.Part<FestivityPart>().ChildWorldBossDamageAll),
                }.FindAll(first => first.Item3 > 0);
                w.Write((byte)firsts.Count);
                foreach (Tuple<RankType, string, long> first in firsts)
                {
                    w.Write((byte)first.Item1);
                    NetUtils.WriteUTF(w, first.Item2);
                    w.Write(first.Item3);
                }
            };
            requests[NetCode_C.ChallengeSelf] = ChallengeSelf;
        }

        private static void ChallengeSelf(Session session, BinaryReader ios)
        {
            FestivityPart part = Fresh(session);
            SubFestivity sub = part.FestivityId > 0
                ? SubFestivity.SubFestivityFetcher.GetSubFestivityCopyByType(SubFestivity.SubFestivityType.ChallengeSelf, part.FestivityId)
                : null;
            if (sub == null || part.ChallengeSelfIndex >= sub.mSubCondition.Length
                || part.ChallengeSelfFailNum >= GameConstUtils.max_challenge_self_fail_num)
            {
                session.Send(NetCode_S.ChallengeSelf, StatusCode.NotOpen, null);
                return;
            }
            bool isWin = session.State.Random.Next(10000) < sub.mSubCondition[part.ChallengeSelfIndex];
            List<GoodsDrop> drops = new List<GoodsDrop>();
            if (isWin)
            {
                drops = Loot.GetGoodsDropList(sub.mReward[part.ChallengeSelfIndex]);
                session.Role.Give(drops);
                part.ChallengeSelfIndex++;
                part.ChallengeSelfEnemyIndex++;
            }
            else
            {
                part.ChallengeSelfFailNum++;
            }
            bool isAllPassed = isWin && part.ChallengeSelfIndex >= sub.mSubCondition.Length;
            session.Send(NetCode_S.ChallengeSelf, StatusCode.Ok, w =>
            {
                w.Write((byte)(isAllPassed ? 0 : 1));
                ServerState.WriteDrops(w, drops);
                w.Write(isWin);
                WriteChallengeSelf(w, part);
            });
        }

        /// <summary>The role's festival part, on the server's festival, with the day's failures cleared once its refresh time has passed.</summary>
        private static FestivityPart Fresh(Session session)
        {
            FestivityPart part = session.Role.Part<FestivityPart>();
            part.FestivityId = 0;
            long now = AppTimer.CurTimeStampMsSecond;
            long started = 0;
            ServerSetting setting = ServerSetting.ServerSettingFetcher.GetServerSettingByNoCopy(session.Role.ServerId);
            if (setting != null)
            {
                foreach (int idx in setting.FestivityList)
                {
                    Festivity festivity = Festivity.FestivityFetcher.GetFestivityByCopy(idx);
                    if (festivity != null && festivity.StartTime <= now && festivity.StartTime > started)
                    {
                        started = festivity.StartTime;
                        part.FestivityId = idx;
                    }
                }
            }
            if (now >= part.NextFreshTime)
            {
                part.NextFreshTime = ServerState.NextMidnight();
                part.ChallengeSelfFailNum = 0;
            }
            return part;
        }

        private static void WriteChallengeSelf(BinaryWriter w, FestivityPart part)
        {
            w.Write((short)part.ChallengeSelfIndex);
            w.Write((short)part.ChallengeSelfEnemyIndex);
            w.Write((byte)part.ChallengeSelfFailNum);
        }
    }
}
