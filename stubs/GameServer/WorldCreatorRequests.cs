// Stand-in for the game server: the world creator (开天圣域). Each role's world — its map of lands and
// buildings, its resources and exchanges, its sage point collection and sage level rewards — the
// two rankings, and the sage boss that the roles of a cross group fight together. Costs and
// rewards are the config tables'; what the real server decides (the resource an exchange yields,
// a fight's damage) is decided here by the state's Random.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace GameServer
{
    public class WorldCreatorRequests : IRequestGroup
    {
        private const long HourMs = 3600000L;
        private const long WeekMs = 7 * 24 * HourMs;

        /// <summary>
        /// The role's world, kept in the game's own accessor, whose rules (which tiles are unlocked,
        /// which buildings a tile may take, the exchange costs) the server shares with the game.
        /// </summary>
        public class World
        {
            public WorldCreatorAccessor Data = new WorldCreatorAccessor();
            /// <summary>The role's companions by idx, as the companion buildings give them.</summary>
            public Dictionary<int, CompanionData> Companions = new Dictionary<int, CompanionData>();

            /// <summary>The world as WorldCreatorAccessor.ReadFrom reads it.</summary>
            public void Write(BinaryWriter w)
            {
                w.Write(Data.IsOpened);
                w.Write(Data.IsInit);
                w.Write((byte)Data.FreeExchangeNum);
                w.Write((short)Data.SageLevelRewardedLevel);
                w.Write(Data.LastSageRewardTime);
                w.Write(Data.LastFreeExchangeFreshTime);
                w.Write(Data.DailyFreshTime);
                w.Write((byte)Data.ExchangeNumDic.Count);
                foreach (KeyValuePair<GamePlayer.WealthType, int> pair in Data.ExchangeNumDic)
                {
                    w.Write((byte)pair.Key);
                    w.Write((byte)pair.Value);
                }
                w.Write((byte)Data.RescoureDic.Count);
                foreach (KeyValuePair<CreateResourceEnum, int> pair in Data.RescoureDic)
                {
                    w.Write((byte)pair.Key);
                    w.Write(pair.Value);
                }
                w.Write((byte)Data.CurMapItemDic.Count);
                foreach (KeyValuePair<int, CreatorSiteData> pair in Data.CurMapItemDic)
                {
                    w.Write((byte)pair.Key);
                    w.Write((short)pair.Value.BuildingLevel);
                    w.Write(pair.Value.Land);
                    w.Write(pair.Value.Building);
                }
            }

            /// <summary>Takes the resources, Costs[i] of kind i + 1, when all are there.</summary>
            public bool Pay(int[] costs)
            {
                for (int i = 0; i < costs.Length; i++)
                {
                    if (Data.GetCreateResourceNum((CreateResourceEnum)(i + 1)) < costs[i])
                    {
                        return false;
                    }
                }
                for (int i = 0; i < costs.Length; i++)
                {
                    Data.RescoureDic[(CreateResourceEnum)(i + 1)] = Data.GetCreateResourceNum((CreateResourceEnum)(i + 1)) - costs[i];
                }
                return true;
            }
        }

        /// <summary>A role's part in a sage boss session: its challenges and its rewards.</summary>
        public class SageFighter
        {
            public int ChallengeNum;
            public int ChallengeBuy;
            public int RewardIndex;
            /// <summary>Sage points earned in the levels beaten since the last reward, and whether it was the best on a final boss.</summary>
            public int PendingPoint;
            public bool PendingMvp;
        }

        /// <summary>The sage boss session of one cross group, from Monday noon to the next.</summary>
        public class CrossSage
        {
            public int Session;
            public long StartTime;
            public long EndTime;
            public int BossIndex;
            /// <summary>The damage each role has dealt to each boss at the current level.</summary>
            public Dictionary<int, Dictionary<Role, long>> Damage = new Dictionary<int, Dictionary<Role, long>>();
            public Dictionary<Role, SageFighter> Fighters = new Dictionary<Role, SageFighter>();

            public SageFighter FighterOf(Role role)
            {
                SageFighter fighter;
                if (!Fighters.TryGetValue(role, out fighter))
                {
                    Fighters[role] = fighter = new SageFighter();
                }
                return fighter;
            }

            public long DamageOn(int bossIdx)
            {
                long total = 0;
                Dictionary<Role, long> byRole;
                if (Damage.TryGetValue(bossIdx, out byRole))
                {
                    foreach (long damage in byRole.Values)
                    {
                        total += damage;
                    }
                }
                return total;
            }

            public long RemainHp(SageBoss boss)
            {
                return boss.MaxHp[Math.Min(boss.MaxHp.Length - 1, BossIndex)] - DamageOn(boss.Idx);
            }

            /// <summary>The role that dealt a boss the most damage, or null.</summary>
            public Role Mvp(int bossIdx)
            {
                Role best = null;
                Dictionary<Role, long> byRole;
                if (Damage.TryGetValue(bossIdx, out byRole))
                {
                    foreach (KeyValuePair<Role, long> pair in byRole)
                    {
                        if (best == null || pair.Value > byRole[best])
                        {
                            best = pair.Key;
                        }
                    }
                }
                return best;
            }
        }

        private static readonly ConditionalWeakTable<ServerState, Dictionary<int, CrossSage>> sCrossSages = new ConditionalWeakTable<ServerState, Dictionary<int, CrossSage>>();

        /// <summary>The running sage boss session of the cross group; a new one each week.</summary>
        public static CrossSage CrossSageOf(ServerState state, CrossGroup group)
        {
            Dictionary<int, CrossSage> sessions = sCrossSages.GetOrCreateValue(state);
            long now = AppTimer.CurTimeStampMsSecond;
            CrossSage sage;
            if (!sessions.TryGetValue(group.Idx, out sage) || now >= sage.EndTime)
            {
                DateTime today = DateTime.Now.Date;
                long start = new DateTimeOffset(today.AddDays(-(((int)today.DayOfWeek + 6) % 7)).AddHours(12)).ToUnixTimeMilliseconds();
                if (start > now)
                {
                    start -= WeekMs;
                }
                sage = new CrossSage { StartTime = start, EndTime = start + WeekMs, Session = (int)((start - group.OpenTime) / WeekMs) + 1 };
                sessions[group.Idx] = sage;
                // The damage that the settings' roles on the group's servers have dealt.
                foreach (ServerSettings.ExistingRole existing in state.Settings.Roles)
                {
                    Role role = state.ServerRoles(existing.ServerId).Find(r => r.Name == existing.Name);
                    for (int i = 0; i < existing.SageBossDamage.Length; i++)
                    {
                        if (existing.SageBossDamage[i] > 0 && Array.IndexOf(group.ServerList, existing.ServerId) >= 0)
                        {
                            if (!sage.Damage.ContainsKey(i + 1))
                            {
                                sage.Damage[i + 1] = new Dictionary<Role, long>();
                            }
                            sage.Damage[i + 1][role] = existing.SageBossDamage[i];
                        }
                    }
                }
            }
            return sage;
        }

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            requests[NetCode_C.PullWorldCreator] = (session, ios) =>
            {
                bool isEnter = ios.ReadBoolean();
                World world = Refresh(session.Role);
                WorldCreatorAccessor data = world.Data;
                bool isFirstOpen = isEnter && !data.IsOpened;
                if (isFirstOpen)
                {
                    // With no land every tile stays locked (only a land's neighbours unlock): the
                    // world starts with one land in the middle of the map.
                    data.IsOpened = true;
                    data.IsInit = true;
                    data.FreeExchangeNum = GameConstUtils.world_creator_exchange_free_max;
                    data.LastFreeExchangeFreshTime = AppTimer.CurTimeStampMsSecond;
                    List<CreateLand> lands = CreateLand.CreateLandFetcher.GetCreateLandAllNoCopy();
                    data.CurMapItemDic[GameConstUtils.world_creator_map_grid_max / 2] = new CreatorSiteData { Land = lands[session.State.Random.Next(lands.Count)].Idx };
                }
                session.Send(NetCode_S.PullWorldCreator, StatusCode.Ok, w =>
                {
                    w.Write(isFirstOpen);
                    world.Write(w);
                    CompanionRequests.Write(w, session.Role);
                });
            };
            requests[NetCode_C.WorldCreatorNewLand] = (session, ios) =>
            {
                int pos = ios.ReadInt32();
                CreateLand land = CreateLand.CreateLandFetcher.GetCreateLandByCopy(ios.ReadInt32(), false);
                World world = Refresh(session.Role);
                CreatorSiteData site;
                if (land == null || !world.Data.GetMapItems().TryGetValue(pos, out site) || site.Land > 0 || site.IsLock)
                {
                    session.Send(NetCode_S.WorldCreatorNewLand, StatusCode.CreatorTileLocked, null);
                    return;
                }
                if (!world.Pay(land.Resource))
                {
                    session.Send(NetCode_S.WorldCreatorNewLand, StatusCode.CreatorResourceShort, null);
                    return;
                }
                world.Data.CurMapItemDic[pos] = new CreatorSiteData { Land = land.Idx };
                session.Send(NetCode_S.WorldCreatorNewLand, StatusCode.Ok, world.Write);
            };
            requests[NetCode_C.WorldCreatorNewBuilding] = (session, ios) =>
            {
                int pos = ios.ReadInt32();
                int buildingIdx = ios.ReadInt32();
                World world = Refresh(session.Role);
                CreatorSiteData site;
                CreateBuilding building = world.Data.GetCanCreateBuilding(pos).Find(b => b.Idx == buildingIdx);
                if (!world.Data.CurMapItemDic.TryGetValue(pos, out site) || site.Land <= 0 || site.Building > 0 || building == null)
                {
                    session.Send(NetCode_S.WorldCreatorNewBuilding, StatusCode.CreatorTileLocked, null);
                    return;
                }
                if (!world.Pay(building.Resource))
                {
                    session.Send(NetCode_S.WorldCreatorNewBuilding, StatusCode.CreatorResourceShort, null);
                    return;
                }
                site.Building = buildingIdx;
                site.BuildingLevel = 0;
                CompanionRequests.Built(session.Role, building);
                session.Send(NetCode_S.WorldCreatorNewBuilding, StatusCode.Ok, w =>
                {
                    world.Write(w);
                    CompanionRequests.Write(w, session.Role);
                });
            };
            requests[NetCode_C.WorldCreatorBuildingLevelUp] = (session, ios) =>
            {
                int pos = ios.ReadInt32();
                World world = Refresh(session.Role);
                CreatorSiteData site;
                CreateBuilding building = null;
                if (world.Data.CurMapItemDic.TryGetValue(pos, out site) && site.Building > 0)
                {
                    building = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(site.Building, false);
                }
                if (building == null || site.BuildingLevel >= building.Level - 1 || site.BuildingLevel >= building.LevelResourceA.Length)
                {
                    session.Send(NetCode_S.WorldCreatorBuildingLevelUp, StatusCode.NotOpen, null);
                    return;
                }
                int level = site.BuildingLevel;
                if (!world.Pay(new[] { building.LevelResourceA[level], building.LevelResourceB[level], building.LevelResourceC[level] }))
                {
                    session.Send(NetCode_S.WorldCreatorBuildingLevelUp, StatusCode.CreatorResourceShort, null);
                    return;
                }
                site.BuildingLevel++;
                session.Send(NetCode_S.WorldCreatorBuildingLevelUp, StatusCode.Ok, world.Write);
            };
            requests[NetCode_C.WorldCreatorDelete] = (session, ios) =>
            {
                int pos = ios.ReadInt32();
                World world = Refresh(session.Role);
                CreatorSiteData site;
                if (!world.Data.CurMapItemDic.TryGetValue(pos, out site) || site.Building <= 0
                    || !CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(site.Building, false).Destroy)
                {
                    session.Send(NetCode_S.WorldCreatorDelete, StatusCode.NotOpen, null);
                    return;
                }
                // The land goes with its building.
                world.Data.CurMapItemDic.Remove(pos);
                session.Send(NetCode_S.WorldCreatorDelete, StatusCode.Ok, world.Write);
            };
            requests[NetCode_C.WorldCreatorExchange] = (session, ios) =>
            {
                var type = (GamePlayer.WealthType)ios.ReadByte();
                var resource = (CreateResourceEnum)ios.ReadByte();
                Role role = session.Role;
                World world = Refresh(role);
                int status = Exchange(role, world.Data, type);
                if (status != StatusCode.Ok)
                {
                    session.Send(NetCode_S.WorldCreatorExchange, status, null);
                    return;
                }
                if (resource <= CreateResourceEnum.None || resource > CreateResourceEnum.BiHuo)
                {
                    resource = (CreateResourceEnum)session.State.Random.Next(1, 4);
                }
                // An exchange yields from half to all of what the dearest land costs of that kind.
                int landCost = 0;
                foreach (CreateLand land in CreateLand.CreateLandFetcher.GetCreateLandAllNoCopy())
                {
                    landCost = Math.Max(landCost, land.Resource[(int)resource - 1]);
                }
                int num = session.State.Random.Next(landCost / 2, landCost + 1);
                world.Data.RescoureDic[resource] = world.Data.GetCreateResourceNum(resource) + num;
                session.Send(NetCode_S.WorldCreatorExchange, StatusCode.Ok, w =>
                {
                    w.Write((byte)resource);
                    w.Write(num);
                    world.Write(w);
                    WriteWealth(w, role);
                });
            };
            requests[NetCode_C.CreatorSageReward] = (session, ios) =>
            {
                Role role = session.Role;
                World world = Refresh(role);
                long elapsed = AppTimer.CurTimeStampMsSecond - world.Data.LastSageRewardTime;
                if (elapsed < GameConstUtils.sage_reward_min_time)
                {
                    session.Send(NetCode_S.CreatorSageReward, StatusCode.NoReward, null);
                    return;
                }
                // The sage point buildings give their Prom an hour, for the hours since the last
                // collection up to sage_reward_max_time.
                long perHour = 0;
                foreach (CreatorSiteData site in world.Data.CurMapItemDic.Values)
                {
                    CreateBuilding building = site.Building > 0 ? CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(site.Building, false) : null;
                    if (building != null && (building.Type == CreateBuilding.FuncEnum.JingYanShouHuo || building.Type == CreateBuilding.FuncEnum.JingYanJiaCheng))
                    {
                        perHour += building.Prom[Math.Min(building.Prom.Length - 1, site.BuildingLevel)];
                    }
                }
                int point = (int)(perHour * Math.Min(elapsed, GameConstUtils.sage_reward_max_time) / HourMs);
                role.SagePoint += point;
                world.Data.LastSageRewardTime = AppTimer.CurTimeStampMsSecond;
                session.Send(NetCode_S.CreatorSageReward, StatusCode.Ok, w =>
                {
                    w.Write(point);
                    world.Write(w);
                    WriteWealth(w, role);
                });
            };
            requests[NetCode_C.CreatorSageLevelReward] = (session, ios) =>
            {
                int sort = ios.ReadInt32();
                Role role = session.Role;
                World world = Refresh(role);
                SageLevel reached = SageLevel.SageLevelFetcher.GetSageLevelByCopy(role.SagePoint);
                SageLevel level = reached == null ? null : SageLevel.SageLevelFetcher.GetCanRewarderSageLevelNoCopy(world.Data.SageLevelRewardedLevel, reached.Sort);
                if (level == null || level.Sort != sort)
                {
                    session.Send(NetCode_S.CreatorSageLevelReward, StatusCode.NoReward, null);
                    return;
                }
                world.Data.SageLevelRewardedLevel = sort;
                List<GoodsDrop> drops = Loot.GetGoodsDropList(level.GetLootIdBySect(role.Sect));
                role.Give(drops);
                session.Send(NetCode_S.CreatorSageLevelReward, StatusCode.Ok, w =>
                {
                    ServerState.WriteDrops(w, drops);
                    world.Write(w);
                    WriteWealth(w, role);
                });
            };
            requests[NetCode_C.PullSagePointRank] = (session, ios) =>
            {
                List<Role> ranked = session.State.AllRoles().FindAll(r => r.SagePoint > 0);
                ranked.Sort((x, y) => x.SagePoint != y.SagePoint ? y.SagePoint.CompareTo(x.SagePoint) : x.Uid.CompareTo(y.Uid));
                ranked = ranked.GetRange(0, Math.Min(ranked.Count, byte.MaxValue));
                session.Send(NetCode_S.PullSagePointRank, StatusCode.Ok, w =>
                {
                    w.Write(ranked.IndexOf(session.Role));
                    w.Write((byte)ranked.Count);
                    foreach (Role role in ranked)
                    {
                        w.Write(role.Sex);
                        w.Write(role.SagePoint);
                        w.Write((short)role.Level); // read over by the game
                        w.Write(role.Uid);
                        w.Write(role.HeadIcon);
                        w.Write(role.ServerId);
                        w.Write((int)role.Sect); // read over by the game
                        w.Write(role.VipTime);
                        NetUtils.WriteUTF(w, role.Name);
                    }
                });
            };
            requests[NetCode_C.PullCompanionRank] = (session, ios) =>
            {
                var ranked = new List<KeyValuePair<Role, CompanionData>>();
                foreach (Role role in session.State.AllRoles())
                {
                    foreach (CompanionData companion in role.Part<World>().Companions.Values)
                    {
                        ranked.Add(new KeyValuePair<Role, CompanionData>(role, companion));
                    }
                }
                ranked.Sort((x, y) => y.Value.Point.CompareTo(x.Value.Point));
                ranked = ranked.GetRange(0, Math.Min(ranked.Count, byte.MaxValue));
                session.Send(NetCode_S.PullCompanionRank, StatusCode.Ok, w =>
                {
                    w.Write((byte)ranked.Count);
                    foreach (KeyValuePair<Role, CompanionData> pair in ranked)
                    {
                        w.Write(pair.Key.Sex);
                        w.Write(pair.Key.Uid);
                        w.Write(pair.Key.HeadIcon);
                        w.Write(pair.Key.ServerId);
                        w.Write(pair.Key.VipTime);
                        NetUtils.WriteUTF(w, pair.Key.Name);
                        w.Write((byte)pair.Value.Sex);
                        w.Write(pair.Value.Idx);
                        w.Write(pair.Value.Point);
                    }
                });
            };
            requests[NetCode_C.PullCrossSageInfo] = (session, ios) =>
            {
                CrossSage sage;
                SageFighter fighter;
                if (!EnterSage(session, out sage, out fighter))
                {
                    session.Send(NetCode_S.PullCrossSageInfo, StatusCode.NotOpen, null);
                    return;
                }
                session.Send(NetCode_S.PullCrossSageInfo, StatusCode.Ok, w => WriteSage(w, sage, fighter));
            };
            requests[NetCode_C.EnterCrossSagePVE] = (session, ios) =>
            {
                SageBoss boss = SageBoss.SageBossFetcher.GetSageBossByNoCopy(ios.ReadInt32());
                Role role = session.Role;
                CrossSage sage;
                SageFighter fighter;
                long now = AppTimer.CurTimeStampMsSecond;
                if (boss == null || !EnterSage(session, out sage, out fighter) || now < sage.StartTime || now > sage.EndTime
                    || sage.RemainHp(boss) <= 0
                    || (boss.IsBoss && SageBoss.SageBossFetcher.GetSageBossAllNoCopy().Exists(b => !b.IsBoss && sage.RemainHp(b) > 0)))
                {
                    session.Send(NetCode_S.EnterCrossSagePVE, StatusCode.NotOpen, null);
                    return;
                }
                if (GameConstUtils.sage_boss_start_challenge_num + fighter.ChallengeBuy + sage.BossIndex * GameConstUtils.sage_boss_add_challenge_num - fighter.ChallengeNum <= 0)
                {
                    session.Send(NetCode_S.EnterCrossSagePVE, StatusCode.NoChallenge, null);
                    return;
                }
                // The fight: one to ten rounds of the role's sage form striking with its attack.
                SageLevel form = SageLevel.SageLevelFetcher.GetSageLevelByCopy(role.SagePoint);
                long damage = Math.Min(sage.RemainHp(boss), (long)form.Attack * session.State.Random.Next(1, 11));
                fighter.ChallengeNum++;
                if (!sage.Damage.ContainsKey(boss.Idx))
                {
                    sage.Damage[boss.Idx] = new Dictionary<Role, long>();
                }
                Dictionary<Role, long> byRole = sage.Damage[boss.Idx];
                long dealt;
                byRole.TryGetValue(role, out dealt);
                byRole[role] = dealt + damage;
                if (boss.IsBoss && sage.RemainHp(boss) <= 0)
                {
                    EndLevel(sage, boss);
                }
                session.Send(NetCode_S.EnterCrossSagePVE, StatusCode.Ok, w =>
                {
                    w.Write(damage);
                    w.Write((byte)0);
                    WriteSage(w, sage, fighter);
                });
            };
            requests[NetCode_C.CrossSageBuyChallenge] = (session, ios) =>
            {
                Role role = session.Role;
                CrossSage sage;
                SageFighter fighter;
                int[] costs = GameConstUtils.sage_boss_challenge_diamond;
                if (!EnterSage(session, out sage, out fighter) || fighter.ChallengeBuy >= costs.Length)
                {
                    session.Send(NetCode_S.CrossSageBuyChallenge, StatusCode.CountUsedUp, null);
                    return;
                }
                if (role.Diamond < costs[fighter.ChallengeBuy])
                {
                    session.Send(NetCode_S.CrossSageBuyChallenge, StatusCode.DiamondNotEnough, null);
                    return;
                }
                role.Diamond -= costs[fighter.ChallengeBuy];
                fighter.ChallengeBuy++;
                session.Send(NetCode_S.CrossSageBuyChallenge, StatusCode.Ok, w =>
                {
                    WriteSage(w, sage, fighter);
                    WriteWealth(w, role);
                });
            };
            requests[NetCode_C.CrossSageReward] = (session, ios) =>
            {
                Role role = session.Role;
                CrossSage sage;
                SageFighter fighter;
                if (!EnterSage(session, out sage, out fighter) || sage.BossIndex <= fighter.RewardIndex)
                {
                    session.Send(NetCode_S.CrossSageReward, StatusCode.NoReward, null);
                    return;
                }
                int point = fighter.PendingPoint;
                bool mvp = fighter.PendingMvp;
                fighter.PendingPoint = 0;
                fighter.PendingMvp = false;
                fighter.RewardIndex = sage.BossIndex;
                role.SagePoint += point;
                session.Send(NetCode_S.CrossSageReward, StatusCode.Ok, w =>
                {
                    w.Write(point);
                    w.Write(mvp);
                    w.Write((byte)0);
                    WriteSage(w, sage, fighter);
                    WriteWealth(w, role);
                });
            };
        }

        /// <summary>
        /// The role's world brought up to now: the daily exchange counts start again each day, and
        /// the free exchanges come back one a period up to their maximum.
        /// </summary>
        private static World Refresh(Role role)
        {
            World world = role.Part<World>();
            WorldCreatorAccessor data = world.Data;
            if (AppTimer.CurTimeStampMsSecond >= data.DailyFreshTime)
            {
                data.ExchangeNumDic.Clear();
                data.DailyFreshTime = ServerState.NextMidnight();
            }
            int max = GameConstUtils.world_creator_exchange_free_max;
            long period = role.IsVip() ? GameConstUtils.time_world_creator_exchange_free_vip : GameConstUtils.time_world_creator_exchange_free;
            ServerState.Recover(ref data.FreeExchangeNum, ref data.LastFreeExchangeFreshTime, max, period);
            return world;
        }

        /// <summary>Takes what an exchange of the kind costs; the status when it can't be paid.</summary>
        private static int Exchange(Role role, WorldCreatorAccessor data, GamePlayer.WealthType type)
        {
            bool isVip = role.IsVip();
            switch (type)
            {
                case GamePlayer.WealthType.None:
                    if (data.FreeExchangeNum <= 0)
                    {
                        return StatusCode.CountUsedUp;
                    }
                    data.FreeExchangeNum--;
                    return StatusCode.Ok;
                case GamePlayer.WealthType.Gold:
                    if (role.Gold < GameConstUtils.world_creator_need_gold)
                    {
                        return StatusCode.GoldNotEnough;
                    }
                    role.Gold -= GameConstUtils.world_creator_need_gold;
                    return StatusCode.Ok;
                case GamePlayer.WealthType.Potentail:
                    if (role.Potential < GameConstUtils.world_creator_need_potential)
                    {
                        return StatusCode.PotentialNotEnough;
                    }
                    role.Potential -= GameConstUtils.world_creator_need_potential;
                    return StatusCode.Ok;
                case GamePlayer.WealthType.Diamond:
                    {
                        int cost = data.GetDiamondExchangeCost(isVip);
                        if (data.GetExchangeNum(type) >= VipAdditionExt.getValueByVip(VipAddition.MAX_CREATOR_EXCHANGE_DIAMOND_NUM, isVip))
                        {
                            return StatusCode.CountUsedUp;
                        }
                        if (role.Diamond < cost)
                        {
                            return StatusCode.DiamondNotEnough;
                        }
                        role.Diamond -= cost;
                        data.ExchangeNumDic[type] = data.GetExchangeNum(type) + 1;
                        return StatusCode.Ok;
                    }
                case GamePlayer.WealthType.CrossGold:
                    {
                        int cost = data.GetCrossGoldExchangeCost(isVip);
                        if (data.GetExchangeNum(type) >= VipAdditionExt.getValueByVip(VipAddition.MAX_CREATOR_EXCHANGE_CROSSGOLD_NUM, isVip))
                        {
                            return StatusCode.CountUsedUp;
                        }
                        if (role.CrossGold < cost)
                        {
                            return StatusCode.CrossGoldShort;
                        }
                        role.CrossGold -= cost;
                        data.ExchangeNumDic[type] = data.GetExchangeNum(type) + 1;
                        return StatusCode.Ok;
                    }
            }
            return StatusCode.NotOpen;
        }

        /// <summary>The role's sage boss session, when its server belongs to a cross group.</summary>
        private static bool EnterSage(Session session, out CrossSage sage, out SageFighter fighter)
        {
            CrossGroup group = CrossGroup.CrossGroupFetcher.GetCurServerCrossGroup(session.Role.ServerId);
            sage = group == null ? null : CrossSageOf(session.State, group);
            fighter = sage == null ? null : sage.FighterOf(session.Role);
            return sage != null;
        }

        /// <summary>
        /// The final boss fell: each role that fought at this level earns the share of the level's
        /// whole hp that it dealt, in percent, as sage points, and the best on the final boss is its
        /// MVP; the bosses come back a level higher.
        /// </summary>
        private static void EndLevel(CrossSage sage, SageBoss finalBoss)
        {
            long levelHp = 0;
            var dealt = new Dictionary<Role, long>();
            foreach (SageBoss boss in SageBoss.SageBossFetcher.GetSageBossAllNoCopy())
            {
                levelHp += boss.MaxHp[Math.Min(boss.MaxHp.Length - 1, sage.BossIndex)];
                Dictionary<Role, long> byRole;
                if (sage.Damage.TryGetValue(boss.Idx, out byRole))
                {
                    foreach (KeyValuePair<Role, long> pair in byRole)
                    {
                        long sum;
                        dealt.TryGetValue(pair.Key, out sum);
                        dealt[pair.Key] = sum + pair.Value;
                    }
                }
            }
            Role mvp = sage.Mvp(finalBoss.Idx);
            foreach (KeyValuePair<Role, long> pair in dealt)
            {
                SageFighter fighter = sage.FighterOf(pair.Key);
                fighter.PendingPoint += (int)Math.Ceiling(pair.Value * 100.0 / levelHp);
                fighter.PendingMvp |= pair.Key == mvp;
            }
            sage.BossIndex++;
            sage.Damage.Clear();
        }

        /// <summary>The session as SageBossAccessor.ReadFrom reads it.</summary>
        private static void WriteSage(BinaryWriter w, CrossSage sage, SageFighter fighter)
        {
            w.Write((byte)sage.BossIndex);
            w.Write(sage.Session);
            w.Write(sage.StartTime);
            w.Write(sage.EndTime);
            w.Write((byte)fighter.RewardIndex);
            w.Write((short)fighter.ChallengeNum);
            w.Write((short)fighter.ChallengeBuy);
            w.Write((byte)sage.Damage.Count);
            foreach (int bossIdx in sage.Damage.Keys)
            {
                w.Write(bossIdx);
                w.Write(sage.DamageOn(bossIdx));
            }
            w.Write((byte)sage.Damage.Count);
            foreach (int bossIdx in sage.Damage.Keys)
            {
                Role mvp = sage.Mvp(bossIdx);
                w.Write(bossIdx);
                w.Write(mvp.ServerId);
                NetUtils.WriteUTF(w, mvp.Name);
            }
        }

        /// <summary>The role's wealth after the request, each kind's total.</summary>
        internal static void WriteWealth(BinaryWriter w, Role role)
        {
            var totals = new long[] { role.Gold, role.Diamond, role.Exp, role.Potential, role.Nimbus, role.CrossGold, role.SagePoint };
            w.Write((byte)totals.Length);
            for (int i = 0; i < totals.Length; i++)
            {
                w.Write((byte)(i + 1));
                w.Write(totals[i]);
            }
        }
    }
}
