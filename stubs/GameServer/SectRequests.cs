// Stand-in for the game server: the sect's requests — the disciples' and partners' pulls, the ally
// expedition, the avatar's keep-or-replace choice, the resource map's entries and dice, and the
// sect battle's points. The disciples' development, the partners' visits and the sect battle's
// fights run outside this slice: the stand-in answers with what it holds for the role (a new
// role's disciples, the disciple in development, the developed avatar and the sect battle's
// entries and points come from the settings' NewRole, the sect battle's session from the
// settings; a new disciple's birth, disposition, fate and nature are drawn by the server's chance
// from the ChildResult and ChildNature tables).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public class SectRequests : IRequestGroup
    {
        /// <summary>The role's disciples, partners, expedition, avatar and resource map.</summary>
        public class SectPart
        {
            /// <summary>The developed disciples: Child record and its ChildLevelUp record.</summary>
            public Dictionary<int, int> Disciples = new Dictionary<int, int>();
            /// <summary>The disciples' fate, birth, nature, disposition, proms, spells and pet slots, by Child record; a disciple without an entry is sent with none.</summary>
            public Dictionary<int, ChildData> DiscipleData = new Dictionary<int, ChildData>();
            /// <summary>The disciple in development, as the game reads it; ChildIdx 0 for none.</summary>
            public ChildDevelopAccessor Develop = new ChildDevelopAccessor();
            /// <summary>The partners met, by npc.</summary>
            public Dictionary<int, PartnerInfo> Partners = new Dictionary<int, PartnerInfo>();
            /// <summary>When the running expedition started (ms), 0 for none.</summary>
            public long TravelStartTime;
            public bool TravelCostDiamond;
            /// <summary>The expedition's income a minute, fixed at its start.</summary>
            public int TravelIncomeExp;
            public int TravelIncomePotential;
            public AvatarData Avatar = new AvatarData();
            /// <summary>A developed avatar waiting to be kept or dropped; null for none.</summary>
            public AvatarData DevelopedAvatar;
            /// <summary>Resource map entries, the place reached and the event met there.</summary>
            public int ResMapNum;
            public int ResMapMoveIndex;
            public int ResMapEvent;
            /// <summary>The sect battle's entries and the points won in it.</summary>
            public int PVPResMapNum;
            public int PVPResMapPoint;
        }

        /// <summary>A new role's disciples, its disciple in development, developed avatar and sect battle, from the settings.</summary>
        public static void NewRole(Role role, ServerSettings.RoleValues values, Random random)
        {
            SectPart part = role.Part<SectPart>();
            foreach (int child in values.Disciples)
            {
                part.Disciples[child] = 1;
                part.DiscipleData[child] = DrawDisciple(child, random);
            }
            // Shared by the new roles: the server only reads it.
            part.Develop = values.ChildDevelop;
            if (values.DevelopedAvatarSpells.Length > 0 || values.DevelopedAvatarPets.Length > 0)
            {
                part.DevelopedAvatar = new AvatarData();
                part.DevelopedAvatar.SpellList.AddRange(values.DevelopedAvatarSpells);
                part.DevelopedAvatar.PetList.AddRange(values.DevelopedAvatarPets);
            }
            part.PVPResMapNum = values.PVPResMapNum;
            part.PVPResMapPoint = values.PVPResMapPoint;
        }

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            // The events a dice may meet: the ResourceMapEvent table's records, or none (0).
            List<int> events = TableIdxs("ResourceMapEvent");
            events.Add(0);

            PullInfoRequests.Kinds[PullInfoType.ChildDevelopInfo] = (session, w, withPartners) =>
            {
                SectPart part = session.Role.Part<SectPart>();
                ChildDevelopAccessor develop = part.Develop;
                w.Write((short)develop.ObtainSpellNum);
                w.Write((short)develop.DevelopNum);
                // The day's developments are counted until midnight.
                w.Write(ServerState.NextMidnight());
                w.Write((byte)develop.OverType);
                w.Write((byte)develop.Step);
                w.Write(develop.ChildIdx);
                w.Write(develop.CurEventIdx);
                w.Write(develop.BirthIdx);
                w.Write(develop.FateIdx);
                w.Write(develop.DispostionIdx);
                WriteProms(w, develop.PromDic);
                w.Write((byte)develop.EventList.Count);
                develop.EventList.ForEach(w.Write);
                w.Write((byte)develop.ResultList.Count);
                develop.ResultList.ForEach(w.Write);
                w.Write((byte)develop.SuccessList.Count);
                develop.SuccessList.ForEach(w.Write);
                w.Write(withPartners == 1);
                if (withPartners == 1)
                {
                    // No visit under way (visits run outside this slice).
                    w.Write((byte)0);
                    w.Write(false);
                    w.Write(0);
                    w.Write(0);
                    w.Write(0L);
                    w.Write((byte)part.Partners.Count);
                    foreach (PartnerInfo partner in part.Partners.Values)
                    {
                        w.Write((byte)partner.Score);
                        w.Write((byte)partner.MPartnerState);
                        w.Write(partner.NpcIdx);
                    }
                    WriteDisciples(w, part);
                }
            };
            PullInfoRequests.Kinds[PullInfoType.ChildTravelInfo] = (session, w, param) =>
            {
                SectPart part = session.Role.Part<SectPart>();
                WriteTravel(w, part);
                WriteDisciples(w, part);
            };
            PullInfoRequests.Kinds[PullInfoType.AvatarData] = (session, w, param) =>
            {
                SectPart part = session.Role.Part<SectPart>();
                WriteAvatar(w, part.Avatar);
                w.Write(part.DevelopedAvatar != null);
                if (part.DevelopedAvatar != null)
                {
                    // Step, develop count, refresh time and the two random lists: none kept.
                    w.Write((byte)0);
                    w.Write((byte)0);
                    w.Write(0L);
                    w.Write((byte)0);
                    w.Write((byte)0);
                    WriteAvatar(w, part.DevelopedAvatar);
                }
            };

            // Each playable sect's points (the sects before ZhongLi), the sum of its roles' on the
            // server; the role's entries and points; the session and the last rewarded one.
            PullInfoRequests.Kinds[PullInfoType.PVPResMapSectPoint] = (session, w, param) =>
            {
                List<Role> roles = session.State.ServerRoles(session.ServerId);
                w.Write((byte)(Sect.SectType.ZhongLi - 1));
                for (int sect = 1; sect < (int)Sect.SectType.ZhongLi; sect++)
                {
                    w.Write(roles.Where(r => r.Sect == sect).Sum(r => r.Part<SectPart>().PVPResMapPoint));
                }
                SectPart part = session.Role.Part<SectPart>();
                w.Write(part.PVPResMapNum);
                w.Write(part.PVPResMapPoint);
                w.Write(session.State.Settings.PVPResMapSession);
                w.Write(session.State.Settings.PVPResMapRewardSession);
            };

            requests[NetCode_C.StartChildTravel] = (session, ios) =>
            {
                bool useDiamond = ios.ReadBoolean();
                Role role = session.Role;
                SectPart part = role.Part<SectPart>();
                int cost = useDiamond ? GameConstUtils.num_diamond_child_travel_cost : 0;
                if (part.TravelStartTime > 0)
                {
                    session.Send(NetCode_S.StartChildTravel, StatusCode.NotOpen, null);
                    return;
                }
                if (role.Diamond < cost)
                {
                    session.Send(NetCode_S.StartChildTravel, StatusCode.DiamondNotEnough, null);
                    return;
                }
                role.Diamond -= cost;
                int baseExp = 0, basePotential = 0;
                foreach (int levelUp in part.Disciples.Values)
                {
                    ChildLevelUp record = ChildLevelUp.ChildLevelUpFetcher.GetChildLevelUpByCopy(levelUp);
                    baseExp += record.AutoExp;
                    basePotential += record.AutoPotential;
                }
                int luck = role.Luck();
                bool vip = role.IsVip();
                part.TravelStartTime = AppTimer.CurTimeStampMsSecond;
                part.TravelCostDiamond = useDiamond;
                part.TravelIncomeExp = GameUtils.GetChildTravelIncome(baseExp, luck, useDiamond, vip);
                part.TravelIncomePotential = GameUtils.GetChildTravelIncome(basePotential, luck, useDiamond, vip);
                session.Send(NetCode_S.StartChildTravel, StatusCode.Ok, w =>
                {
                    WriteTravel(w, part);
                    w.Write(role.Diamond);
                });
            };
            requests[NetCode_C.FinishChildTravel] = (session, ios) =>
            {
                Role role = session.Role;
                SectPart part = role.Part<SectPart>();
                if (part.TravelStartTime == 0)
                {
                    session.Send(NetCode_S.FinishChildTravel, StatusCode.NotOpen, null);
                    return;
                }
                // The income of each whole minute away, up to the expedition's time; experience
                // up to twice the level's and potential up to max_potential.
                long away = Math.Min(AppTimer.CurTimeStampMsSecond - part.TravelStartTime, GameConstUtils.num_time_child_travel_cost);
                long minutes = away / 60000;
                long exp = Math.Max(0, Math.Min(part.TravelIncomeExp * minutes, HeroLevelUp.GetCurLevelExp(role.Level) * 2L - role.Exp));
                int potential = (int)Math.Max(0, Math.Min(part.TravelIncomePotential * minutes, GameConstUtils.max_potential - role.Potential));
                role.Exp += exp;
                role.Potential += potential;
                part.TravelStartTime = 0;
                session.Send(NetCode_S.FinishChildTravel, StatusCode.Ok, w =>
                {
                    w.Write(exp);
                    w.Write(potential);
                });
            };
            requests[NetCode_C.AvatarDeveLopEndChoose] = (session, ios) =>
            {
                bool isReplace = ios.ReadBoolean();
                SectPart part = session.Role.Part<SectPart>();
                if (part.DevelopedAvatar == null)
                {
                    session.Send(NetCode_S.AvatarDeveLopEndChoose, StatusCode.NotOpen, null);
                    return;
                }
                if (isReplace)
                {
                    part.Avatar = part.DevelopedAvatar;
                }
                part.DevelopedAvatar = null;
                session.Send(NetCode_S.AvatarDeveLopEndChoose, StatusCode.Ok, w => WriteAvatar(w, part.Avatar));
            };
            requests[NetCode_C.EnterResMap] = (session, ios) =>
            {
                ios.ReadInt32();
                SectPart part = session.Role.Part<SectPart>();
                part.ResMapNum++;
                part.ResMapMoveIndex = 0;
                part.ResMapEvent = 0;
                session.Send(NetCode_S.EnterResMap, StatusCode.Ok, w => WriteResMap(w, part));
            };
            requests[NetCode_C.ResMapDice] = (session, ios) =>
            {
                SectPart part = session.Role.Part<SectPart>();
                // A dice of the four faces the roll shows, and the event met where it lands.
                int dice = session.State.Random.Next(1, 5);
                part.ResMapMoveIndex += dice;
                part.ResMapEvent = events[session.State.Random.Next(events.Count)];
                session.Send(NetCode_S.ResMapDice, StatusCode.Ok, w =>
                {
                    w.Write((byte)dice);
                    WriteResMap(w, part);
                });
            };
        }

        /// <summary>The disciples, each its Child record and then as ChildData reads one.</summary>
        internal static void WriteDisciples(BinaryWriter w, SectPart part)
        {
            w.Write((byte)part.Disciples.Count);
            foreach (KeyValuePair<int, int> disciple in part.Disciples)
            {
                ChildData data;
                if (!part.DiscipleData.TryGetValue(disciple.Key, out data))
                {
                    data = new ChildData { SpellList = new List<int>(), PetList = new int[0] };
                }
                w.Write(disciple.Key);
                w.Write((short)disciple.Value);
                w.Write(disciple.Key);
                w.Write(data.FateIdx);
                w.Write(data.BirthIdx);
                w.Write(data.NatureIdx);
                w.Write(data.DispositionIdx);
                WriteProms(w, data.PromDic);
                w.Write((byte)data.SpellList.Count);
                data.SpellList.ForEach(w.Write);
                w.Write((byte)data.PetList.Length);
                foreach (int pet in data.PetList)
                {
                    w.Write((sbyte)pet);
                }
            }
        }

        /// <summary>A new disciple: a birth, a disposition and a fate of the ChildResult records of that type, and a ChildNature, each drawn.</summary>
        private static ChildData DrawDisciple(int child, Random random)
        {
            List<ChildResult> results = TableIdxs("ChildResult").Select(ChildResult.ChildResultFetcher.GetChildResultByCopy).ToList();
            Func<ChildResult.ResultType, int> draw = type =>
            {
                List<ChildResult> ofType = results.FindAll(result => result.Type == type);
                return ofType[random.Next(ofType.Count)].Idx;
            };
            List<int> natures = TableIdxs("ChildNature");
            var data = new ChildData(Child.ChildFetcher.GetChildByCopy(child)) { SpellList = new List<int>(), PetList = new int[0] };
            data.BirthIdx = draw(ChildResult.ResultType.Birth);
            data.DispositionIdx = draw(ChildResult.ResultType.Disposition);
            data.FateIdx = draw(ChildResult.ResultType.Fate);
            data.NatureIdx = natures[random.Next(natures.Count)];
            return data;
        }

        /// <summary>The records of a config table, by their first column.</summary>
        private static List<int> TableIdxs(string table)
        {
            return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Config", table + ".tsv"))
                .Skip(2).Select(line => int.Parse(line.Split('\t')[0])).ToList();
        }

        private static void WriteProms(BinaryWriter w, Dictionary<PromType, int> proms)
        {
            w.Write((byte)proms.Count);
            foreach (KeyValuePair<PromType, int> prom in proms)
            {
                w.Write((byte)prom.Key);
                w.Write(prom.Value);
            }
        }

        /// <summary>The game keeps the time the expedition can be finished from, start plus time_child_travel_can_finish.</summary>
        private static void WriteTravel(BinaryWriter w, SectPart part)
        {
            w.Write(part.TravelStartTime > 0 ? part.TravelStartTime + GameConstUtils.time_child_travel_can_finish : 0L);
            w.Write(part.TravelCostDiamond);
            w.Write(part.TravelIncomeExp);
            w.Write(part.TravelIncomePotential);
        }

        private static void WriteAvatar(BinaryWriter w, AvatarData avatar)
        {
            w.Write((byte)avatar.PetList.Count);
            avatar.PetList.ForEach(w.Write);
            w.Write((byte)avatar.SpellList.Count);
            avatar.SpellList.ForEach(w.Write);
            WriteProms(w, avatar.PromDic);
        }

        private static void WriteResMap(BinaryWriter w, SectPart part)
        {
            w.Write(part.ResMapNum);
            w.Write(part.ResMapMoveIndex);
            w.Write(part.ResMapEvent);
        }
    }
}
