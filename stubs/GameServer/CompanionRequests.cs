// Stand-in for the game server: the companions of the world creator. The visitors the recruit
// building calls, the companions known and the one assembled with, their affection (raised with
// the companion material up to a level's cap, past it by the companion's request at the request
// building), the requests searched for, and the material building's output. Costs and rewards are
// the config tables'; what the real server decides (who visits, their aptitude, the request a
// search finds) is decided here by the state's Random.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;

namespace GameServer
{
    public class CompanionRequests : IRequestGroup
    {
        private const long HourMs = 3600000L;
        /// <summary>The visitors a recruit calls, one for each of the recruit panel's rows.</summary>
        private const int VisitorNum = 3;

        /// <summary>The role's companion state beside its world's companions, as CompanionAccessor keeps it.</summary>
        public class CompanionState
        {
            public List<CompanionData> Visitors = new List<CompanionData>();
            public int SelectIdx;
            public long LastRecruitFreshTime;
            public int RecruitNum;
            /// <summary>The requests finished, a bit each.</summary>
            public BigInteger Finished;
            public List<int> Events = new List<int>();
            public long LastEventFreshTime;
            public int EventSearchNum;
            /// <summary>When each material building's output was last collected (or the building built).</summary>
            public Dictionary<int, long> LastRewardTime = new Dictionary<int, long>();
            public int CurCompanion;
        }

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            requests[NetCode_C.CompanionVisit] = (session, ios) =>
            {
                Role role = session.Role;
                CompanionState data = Refresh(role);
                if (data.RecruitNum <= 0)
                {
                    session.Send(NetCode_S.CompanionVisit, StatusCode.CountUsedUp, null);
                    return;
                }
                if (data.Visitors.Count > 0)
                {
                    session.Send(NetCode_S.CompanionVisit, StatusCode.NotOpen, null);
                    return;
                }
                data.RecruitNum--;
                Dictionary<int, CompanionData> owned = role.Part<WorldCreatorRequests.World>().Companions;
                List<Companion> all = Companion.CompanionFetcher.GetCompanionAllNoCopy();
                while (data.Visitors.Count < Math.Min(VisitorNum, all.Count))
                {
                    Companion companion = all[session.State.Random.Next(all.Count)];
                    if (data.Visitors.Exists(v => v.Idx == companion.Idx))
                    {
                        continue;
                    }
                    // Aptitude in ten-thousandths of the record's values, drawn for each attribute.
                    var aptitude = new int[companion.Attribute.Length];
                    for (int i = 0; i < aptitude.Length; i++)
                    {
                        aptitude[i] = session.State.Random.Next(1, 10001);
                    }
                    CompanionData known;
                    int sex = owned.TryGetValue(companion.Idx, out known) ? known.Sex : role.Sex == (byte)Hero.Sex.Female ? 1 : 2;
                    data.Visitors.Add(new CompanionData { Idx = companion.Idx, Sex = sex, Level = 1, AttArray = aptitude });
                }
                session.Send(NetCode_S.CompanionVisit, StatusCode.Ok, w => Write(w, role));
            };
            requests[NetCode_C.CompanionVisitSelect] = (session, ios) =>
            {
                int idx = ios.ReadInt32();
                bool isJustLook = ios.ReadBoolean();
                Role role = session.Role;
                CompanionState data = Refresh(role);
                Dictionary<int, CompanionData> owned = role.Part<WorldCreatorRequests.World>().Companions;
                CompanionData visitor = data.Visitors.Find(v => v.Idx == idx);
                if ((visitor == null && (isJustLook || idx != -1)) || (isJustLook && !owned.ContainsKey(idx)))
                {
                    session.Send(NetCode_S.CompanionVisitSelect, StatusCode.NotOpen, null);
                    return;
                }
                if (isJustLook)
                {
                    data.SelectIdx = idx;
                }
                else
                {
                    // A known companion takes the visitor's aptitude; a new one joins; -1 sends the
                    // visitors away.
                    if (visitor != null && owned.ContainsKey(idx))
                    {
                        owned[idx].AttArray = visitor.AttArray;
                    }
                    else if (visitor != null)
                    {
                        owned[idx] = visitor;
                    }
                    data.Visitors.Clear();
                    data.SelectIdx = 0;
                }
                session.Send(NetCode_S.CompanionVisitSelect, StatusCode.Ok, w => Write(w, role));
            };
            requests[NetCode_C.CompanionSensibility] = (session, ios) =>
            {
                Role role = session.Role;
                CompanionData companion;
                if (!role.Part<WorldCreatorRequests.World>().Companions.TryGetValue(ios.ReadInt32(), out companion))
                {
                    session.Send(NetCode_S.CompanionSensibility, StatusCode.NotOpen, null);
                    return;
                }
                // The level's cap is its Exp; past it only the companion's request leads.
                int cap = CompanionLevel.CompanionLevelFetcher.GetCompanionLevelByCopy(companion.Level, false).Exp;
                if (companion.Point >= cap)
                {
                    session.Send(NetCode_S.CompanionSensibility, StatusCode.ExpFull, null);
                    return;
                }
                int item = companion.Companion.Item;
                int held;
                role.Items.TryGetValue(item, out held);
                if (held <= 0)
                {
                    session.Send(NetCode_S.CompanionSensibility, StatusCode.ItemShort, null);
                    return;
                }
                // A material a point, as many as the cap takes.
                int used = Math.Min(held, cap - companion.Point);
                role.Items[item] = held - used;
                companion.Point += used;
                session.Send(NetCode_S.CompanionSensibility, StatusCode.Ok, w =>
                {
                    Write(w, role);
                    WriteItems(w, role, item);
                });
            };
            requests[NetCode_C.CompanionAssem] = (session, ios) =>
            {
                Role role = session.Role;
                CompanionState data = Refresh(role);
                CompanionData companion;
                if (!role.Part<WorldCreatorRequests.World>().Companions.TryGetValue(ios.ReadInt32(), out companion)
                    || companion.Idx == data.CurCompanion
                    || CompanionLevel.CompanionLevelFetcher.GetCompanionLevelByCopy(companion.Level, false).Exp != 0)
                {
                    session.Send(NetCode_S.CompanionAssem, StatusCode.NotOpen, null);
                    return;
                }
                // The first companion is free; a change costs diamonds.
                if (data.CurCompanion > 0)
                {
                    if (role.Diamond < GameConstUtils.companion_assem_consume_diamond)
                    {
                        session.Send(NetCode_S.CompanionAssem, StatusCode.DiamondNotEnough, null);
                        return;
                    }
                    role.Diamond -= GameConstUtils.companion_assem_consume_diamond;
                }
                data.CurCompanion = companion.Idx;
                // The companion's spell loot for the role's sect.
                int loot = 0;
                for (int i = 0; i < companion.Companion.Sect.Length; i++)
                {
                    if (companion.Companion.Sect[i] == role.Sect)
                    {
                        loot = companion.Companion.SpellLoot[i];
                    }
                }
                List<GoodsDrop> drops = Loot.GetGoodsDropList(loot);
                role.Give(drops);
                session.Send(NetCode_S.CompanionAssem, StatusCode.Ok, w =>
                {
                    ServerState.WriteDrops(w, drops);
                    Write(w, role);
                    WorldCreatorRequests.WriteWealth(w, role);
                });
            };
            requests[NetCode_C.CompanionEventSearch] = (session, ios) =>
            {
                int buildingIdx = ios.ReadInt32();
                Role role = session.Role;
                CompanionState data = Refresh(role);
                WorldCreatorRequests.World world = role.Part<WorldCreatorRequests.World>();
                CreatorSiteData site = SiteOf(world, buildingIdx, CreateBuilding.FuncEnum.DaoLvShiJian);
                if (site == null)
                {
                    session.Send(NetCode_S.CompanionEventSearch, StatusCode.NotOpen, null);
                    return;
                }
                if (data.EventSearchNum <= 0)
                {
                    session.Send(NetCode_S.CompanionEventSearch, StatusCode.CountUsedUp, null);
                    return;
                }
                data.EventSearchNum--;
                // The requests of the companions at a level's cap that the building's level allows.
                var found = new List<CompanionEvent>();
                foreach (CompanionEvent ev in CompanionEvent.CompanionEventFetcher.GetCompanionEventAllNoCopy())
                {
                    CompanionData companion;
                    if (ev.Building == buildingIdx && ev.BuildLevel <= site.BuildingLevel && !data.Events.Contains(ev.Idx)
                        && world.Companions.TryGetValue(ev.Companion, out companion) && AtCap(companion, ev))
                    {
                        found.Add(ev);
                    }
                }
                int count = 0;
                if (found.Count > 0)
                {
                    data.Events.Add(found[session.State.Random.Next(found.Count)].Idx);
                    count = 1;
                }
                session.Send(NetCode_S.CompanionEventSearch, StatusCode.Ok, w =>
                {
                    w.Write(count);
                    Write(w, role);
                });
            };
            requests[NetCode_C.CompanionEventFinish] = (session, ios) =>
            {
                CompanionEvent ev = CompanionEvent.CompanionEventFetcher.GetCompanionEventByCopy(ios.ReadInt32());
                Role role = session.Role;
                CompanionState data = Refresh(role);
                CompanionData companion = null;
                if (ev == null || !data.Events.Contains(ev.Idx)
                    || !role.Part<WorldCreatorRequests.World>().Companions.TryGetValue(ev.Companion, out companion) || !AtCap(companion, ev))
                {
                    session.Send(NetCode_S.CompanionEventFinish, StatusCode.NotOpen, null);
                    return;
                }
                int status = Pay(role, ev);
                if (status != StatusCode.Ok)
                {
                    session.Send(NetCode_S.CompanionEventFinish, status, null);
                    return;
                }
                companion.Level++;
                data.Events.Remove(ev.Idx);
                data.Finished |= BigInteger.One << ev.Idx;
                session.Send(NetCode_S.CompanionEventFinish, StatusCode.Ok, w =>
                {
                    w.Write(companion.Idx);
                    Write(w, role);
                    WorldCreatorRequests.WriteWealth(w, role);
                    WriteItems(w, role, ev.Type == CompanionEvent.EventType.Item ? new[] { ev.Misc } : new int[0]);
                });
            };
            requests[NetCode_C.CompanionResReward] = (session, ios) =>
            {
                int buildingIdx = ios.ReadInt32();
                Role role = session.Role;
                CompanionState data = Refresh(role);
                CreatorSiteData site = SiteOf(role.Part<WorldCreatorRequests.World>(), buildingIdx, CreateBuilding.FuncEnum.DaoLvCaiJi);
                long start;
                data.LastRewardTime.TryGetValue(buildingIdx, out start);
                long elapsed = AppTimer.CurTimeStampMsSecond - start;
                if (site == null || start == 0 || elapsed < GameConstUtils.sage_reward_min_time)
                {
                    session.Send(NetCode_S.CompanionResReward, StatusCode.NoReward, null);
                    return;
                }
                // The building's Prom an hour, for the whole hours up to sage_reward_max_time.
                CreateBuilding building = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(buildingIdx, false);
                long hours = Math.Min(elapsed, GameConstUtils.sage_reward_max_time) / HourMs;
                var drops = new List<GoodsDrop> { new GoodsDrop(Loot.LootType.Item, building.ItemId, (int)(hours * building.Prom[Math.Min(building.Prom.Length - 1, site.BuildingLevel)])) };
                role.Give(drops);
                data.LastRewardTime[buildingIdx] = AppTimer.CurTimeStampMsSecond;
                session.Send(NetCode_S.CompanionResReward, StatusCode.Ok, w =>
                {
                    ServerState.WriteDrops(w, drops);
                    Write(w, role);
                });
            };
        }

        /// <summary>A material building's output counts from when it was built.</summary>
        public static void Built(Role role, CreateBuilding building)
        {
            if (building.Type == CreateBuilding.FuncEnum.DaoLvCaiJi)
            {
                role.Part<CompanionState>().LastRewardTime[building.Idx] = AppTimer.CurTimeStampMsSecond;
            }
        }

        /// <summary>The companions as CompanionAccessor.ReadFrom and then ReadFromInventory read them.</summary>
        public static void Write(BinaryWriter w, Role role)
        {
            CompanionState data = role.Part<CompanionState>();
            w.Write((byte)data.Visitors.Count);
            foreach (CompanionData visitor in data.Visitors)
            {
                WriteCompanion(w, visitor);
            }
            w.Write(data.SelectIdx);
            w.Write(data.LastRecruitFreshTime);
            w.Write(data.RecruitNum);
            NetUtils.WriteUTF(w, data.Finished.ToString());
            w.Write((short)data.Events.Count);
            foreach (int ev in data.Events)
            {
                w.Write(ev);
            }
            w.Write(data.LastEventFreshTime);
            w.Write(data.EventSearchNum);
            w.Write((byte)data.LastRewardTime.Count);
            foreach (KeyValuePair<int, long> pair in data.LastRewardTime)
            {
                w.Write(pair.Key);
                w.Write(pair.Value);
            }
            Dictionary<int, CompanionData> owned = role.Part<WorldCreatorRequests.World>().Companions;
            w.Write(data.CurCompanion);
            w.Write((short)owned.Count);
            foreach (CompanionData companion in owned.Values)
            {
                WriteCompanion(w, companion);
            }
        }

        private static void WriteCompanion(BinaryWriter w, CompanionData companion)
        {
            w.Write((byte)companion.Sex);
            w.Write((short)companion.Level);
            w.Write(companion.Idx);
            w.Write(companion.Point);
            w.Write((byte)companion.AttArray.Length);
            foreach (int aptitude in companion.AttArray)
            {
                w.Write(aptitude);
            }
        }

        /// <summary>The count the role holds of each item.</summary>
        private static void WriteItems(BinaryWriter w, Role role, params int[] items)
        {
            w.Write((byte)items.Length);
            foreach (int item in items)
            {
                int held;
                role.Items.TryGetValue(item, out held);
                w.Write(item);
                w.Write(held);
            }
        }

        /// <summary>
        /// The role's companion state brought up to now: the recruits and the request searches come
        /// back one an interval up to their maximum.
        /// </summary>
        private static CompanionState Refresh(Role role)
        {
            CompanionState data = role.Part<CompanionState>();
            bool isVip = role.IsVip();
            ServerState.Recover(ref data.RecruitNum, ref data.LastRecruitFreshTime, GameConstUtils.companion_recruit_max_num,
                isVip ? GameConstUtils.companion_recruit_time_interval_vip : GameConstUtils.companion_recruit_time_interval);
            ServerState.Recover(ref data.EventSearchNum, ref data.LastEventFreshTime, GameConstUtils.companion_event_max_num,
                isVip ? GameConstUtils.companion_event_time_interval_vip : GameConstUtils.companion_event_time_interval);
            return data;
        }

        /// <summary>The companion has reached the cap of the level the request raises it from.</summary>
        private static bool AtCap(CompanionData companion, CompanionEvent ev)
        {
            int cap = CompanionLevel.CompanionLevelFetcher.GetCompanionLevelByCopy(companion.Level, false).Exp;
            return cap > 0 && cap == ev.Sensibility && companion.Point >= cap;
        }

        /// <summary>The building of the kind standing on the map, or null.</summary>
        private static CreatorSiteData SiteOf(WorldCreatorRequests.World world, int buildingIdx, CreateBuilding.FuncEnum type)
        {
            CreateBuilding building = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(buildingIdx, false);
            if (building == null || building.Type != type)
            {
                return null;
            }
            foreach (CreatorSiteData site in world.Data.CurMapItemDic.Values)
            {
                if (site.Building == buildingIdx)
                {
                    return site;
                }
            }
            return null;
        }

        /// <summary>Takes what the request asks for; the status when the role has not got it.</summary>
        private static int Pay(Role role, CompanionEvent ev)
        {
            int number = ev.Number;
            if (ev.Type == CompanionEvent.EventType.Item)
            {
                int held;
                role.Items.TryGetValue(ev.Misc, out held);
                if (held < number)
                {
                    return StatusCode.ItemShort;
                }
                role.Items[ev.Misc] = held - number;
                return StatusCode.Ok;
            }
            switch ((GamePlayer.WealthType)ev.Misc)
            {
                case GamePlayer.WealthType.Gold:
                    if (role.Gold < number)
                    {
                        return StatusCode.GoldNotEnough;
                    }
                    role.Gold -= number;
                    return StatusCode.Ok;
                case GamePlayer.WealthType.Diamond:
                    if (role.Diamond < number)
                    {
                        return StatusCode.DiamondNotEnough;
                    }
                    role.Diamond -= number;
                    return StatusCode.Ok;
            }
            return StatusCode.NotOpen;
        }
    }
}
