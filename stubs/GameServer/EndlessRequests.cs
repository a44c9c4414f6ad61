// Stand-in for the game server: the endless trial. Each day every road starts afresh at its first
// floor with no failures; a challenge is the role's power against the floor's NPC, higher wins; a
// win gives the floor's loot and opens the next floor, a loss counts against the day's failures.
// The ranking of a road is every role's floor on it, across the servers.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class EndlessRequests : IRequestGroup
    {
        /// <summary>What a role keeps of the trial: each road's item, until the next refresh.</summary>
        public class EndlessPart
        {
            public long NextFreshTime;
            public Dictionary<int, EndlessItem> Roads = new Dictionary<int, EndlessItem>();
        }

        /// <summary>How long a pulled ranking is kept before the client may pull it again.</summary>
        private const long RankKeepMs = 60 * 1000;

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            requests[NetCode_C.PullEndlessInfo] = (session, ios) =>
            {
                EndlessPart part = Fresh(session.Role);
                session.Send(NetCode_S.PullEndlessInfo, StatusCode.Ok, w =>
                {
                    w.Write(part.NextFreshTime);
                    w.Write((byte)part.Roads.Count);
                    foreach (KeyValuePair<int, EndlessItem> road in part.Roads)
                    {
                        WriteRoad(w, road.Key, road.Value);
                    }
                });
            };
            requests[NetCode_C.EndlessChallenge] = Challenge;
            requests[NetCode_C.PullEndlessRank] = (session, ios) =>
            {
                int roadIdx = ios.ReadInt32();
                var ranked = new List<(Role Role, int TowerIndex)>();
                foreach (Role role in session.State.AllRoles())
                {
                    EndlessItem item;
                    if (Fresh(role).Roads.TryGetValue(roadIdx, out item) && item.TowerIndex > 0)
                    {
                        ranked.Add((role, item.TowerIndex));
                    }
                }
                ranked.Sort((a, b) => b.TowerIndex.CompareTo(a.TowerIndex));
                int selfRank = ranked.FindIndex(r => r.Role == session.Role);
                session.Send(NetCode_S.PullEndlessRank, StatusCode.Ok, w =>
                {
                    w.Write(roadIdx);
                    w.Write(AppTimer.CurTimeStampMsSecond + RankKeepMs);
                    w.Write((short)ranked.Count);
                    foreach (var entry in ranked)
                    {
                        w.Write(entry.Role.Sex);
                        w.Write((short)(entry.TowerIndex - 1));
                        w.Write((short)entry.Role.Level);
                        w.Write(entry.Role.Uid);
                        w.Write(entry.Role.HeadIcon);
                        w.Write(entry.Role.ServerId);
                        w.Write(entry.Role.CurCampPrestigeIdx);
                        w.Write(entry.Role.VipTime);
                        NetUtils.WriteUTF(w, entry.Role.Name);
                    }
                    w.Write(selfRank >= 0);
                    if (selfRank >= 0)
                    {
                        w.Write(selfRank);
                    }
                });
            };
        }

        private static void Challenge(Session session, BinaryReader ios)
        {
            int roadIdx = ios.ReadInt32();
            Role role = session.Role;
            EndlessItem item;
            if (!Fresh(role).Roads.TryGetValue(roadIdx, out item))
            {
                session.Send(NetCode_S.EndlessChallenge, StatusCode.NotOpen, null);
                return;
            }
            EndlessMod mod = EndlessMod.EndlessModFetcher.GetEndlessModNoCopy(item.EndlessModId);
            if (item.TowerIndex >= mod.HeroID.Length || item.FailNum >= VipAdditionExt.getValueByVip(VipAddition.MAX_ENDLESS_FAIL_NUM, role.IsVip()))
            {
                session.Send(NetCode_S.EndlessChallenge, StatusCode.NotOpen, null);
                return;
            }
            Hero npc = Hero.HeroFetcher.GetHeroByCopy(mod.HeroID[item.TowerIndex]);
            bool isFail = Power(role.HeroIdx, role.Level) <= Power(npc.Idx, npc.Level);
            PlayerDataRequests.CountFight(role, !isFail);
            List<GoodsDrop> drops = new List<GoodsDrop>();
            if (isFail)
            {
                item.FailNum++;
            }
            else
            {
                drops = Loot.GetGoodsDropList(mod.LootID[item.TowerIndex]);
                role.Give(drops);
                item.TowerIndex++;
            }
            session.Send(NetCode_S.EndlessChallenge, StatusCode.Ok, w =>
            {
                w.Write(isFail);
                ServerState.WriteDrops(w, drops);
                WriteRoad(w, roadIdx, item);
            });
        }

        /// <summary>The role's trial, started afresh on every road once its refresh time has passed.</summary>
        private static EndlessPart Fresh(Role role)
        {
            EndlessPart part = role.Part<EndlessPart>();
            if (AppTimer.CurTimeStampMsSecond >= part.NextFreshTime)
            {
                part.NextFreshTime = ServerState.NextMidnight();
                part.Roads.Clear();
                foreach (EndlessRoad road in EndlessRoad.EndlessRoadFetcher.GetEndlessRoadAllNoCopy())
                {
                    // Each road's opponents are the EndlessMod of the road's own Idx.
                    part.Roads[road.Idx] = new EndlessItem { EndlessModId = road.Idx };
                }
            }
            return part;
        }

        private static void WriteRoad(BinaryWriter w, int roadIdx, EndlessItem item)
        {
            w.Write(roadIdx);
            w.Write((byte)item.FailNum);
            w.Write((short)item.TowerIndex);
            w.Write(item.EndlessModId);
        }

        /// <summary>A hero's power at a level: its hp, mp, attack and both defences with the level's bonus.</summary>
        public static int Power(int heroIdx, int level)
        {
            var hero = new HeroDataMgr(heroIdx, level);
            return hero.GetHp() + hero.GetMp() + hero.GetAttack() + hero.GetDefPhysical() + hero.GetDefMagic();
        }
    }
}
