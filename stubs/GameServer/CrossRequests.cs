// Stand-in for the game server: the cross-server war. The war of each cross group (its stage, its
// servers and their scores by activity), each role's war player (specialisation, spell order and
// the assembly taken from the role), the requests that set them and the pulls that read them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GameServer
{
    /// <summary>The war of one cross group (CrossGroup table), shared by the group's servers.</summary>
    public class CrossWar
    {
        private static readonly ConditionalWeakTable<ServerState, Dictionary<int, CrossWar>> mWars = new ConditionalWeakTable<ServerState, Dictionary<int, CrossWar>>();

        public readonly CrossGroup Group;
        public CrossAccessor.RaceStageStep Step;
        public long CompeteEndTime;
        public long EndTime;
        /// <summary>Each activity's score of each server of the group.</summary>
        public readonly Dictionary<CrossActivityType, Dictionary<int, int>> Scores = new Dictionary<CrossActivityType, Dictionary<int, int>>();

        private CrossWar(CrossGroup group)
        {
            Group = group;
            Step = AppTimer.CurTimeStampMsSecond < group.OpenTime ? CrossAccessor.RaceStageStep.CompeteWaitStart : CrossAccessor.RaceStageStep.CompeteDoing;
            foreach (CrossActivityType type in new[] { CrossActivityType.CrossCity, CrossActivityType.CrossBoss, CrossActivityType.CrossChampion })
            {
                Scores[type] = group.ServerList.ToDictionary(server => server, server => 0);
            }
        }

        /// <summary>The war of the server's group, made on first use; null when the server is in no group.</summary>
        public static CrossWar Of(ServerState state, int serverId)
        {
            CrossGroup group = CrossGroup.CrossGroupFetcher.GetCurServerCrossGroup(serverId);
            if (group == null)
            {
                return null;
            }
            Dictionary<int, CrossWar> wars = mWars.GetOrCreateValue(state);
            CrossWar war;
            if (!wars.TryGetValue(group.Idx, out war))
            {
                wars[group.Idx] = war = new CrossWar(group);
            }
            return war;
        }

        public int Score(CrossActivityType type, int serverId)
        {
            return Scores[type][serverId];
        }

        public int Total(int serverId)
        {
            return Scores.Values.Sum(scores => scores[serverId]);
        }

        /// <summary>From 0: the servers of the group with a higher total come before.</summary>
        public int Rank(int serverId)
        {
            int total = Total(serverId);
            return Group.ServerList.Count(server => Total(server) > total);
        }
    }

    /// <summary>A role's war player: set up once, then its specialisation, spell order and assembly change.</summary>
    public class CrossPlayer
    {
        public bool IsSaved;
        public int PromIdx;
        /// <summary>The spell of each round, by spell id.</summary>
        public List<int> Spells = new List<int>();
        public int BaseHeroId;
        public int Level;
        public int MentalSpell;
        public List<int> SoulBodies = new List<int>();
        public List<int> Pets = new List<int>();
        public List<int> Rules = new List<int>();
        /// <summary>The attribute values the specialisation adds; the tables here give it none.</summary>
        public Dictionary<PromType, int> Prom = new Dictionary<PromType, int>();

        /// <summary>
        /// The assembly as the role stands: its hero, level and pets. The stand-in's role keeps no
        /// soul bodies, rules or mental spell, so those stay empty.
        /// </summary>
        public void TakeAssembly(Role role)
        {
            BaseHeroId = role.HeroIdx;
            Level = role.Level;
            Pets = role.PetSlots.Where(pet => pet > 0).ToList();
        }

        /// <summary>As CrossRoleInfo.ReadFrom reads it.</summary>
        public void Write(BinaryWriter w)
        {
            w.Write(BaseHeroId);
            w.Write(Level);
            w.Write(MentalSpell);
            CrossRequests.WriteInts(w, Spells);
            CrossRequests.WriteInts(w, SoulBodies);
            CrossRequests.WriteInts(w, Pets);
            CrossRequests.WriteInts(w, Rules);
            w.Write((byte)Prom.Count);
            foreach (KeyValuePair<PromType, int> prom in Prom)
            {
                w.Write((byte)prom.Key);
                w.Write(prom.Value);
            }
        }
    }

    public class CrossRequests : IRequestGroup
    {
        /// <summary>The standing is counted at each pull; the client may pull it again after this long.</summary>
        private const long StatisPeriod = 10 * 60 * 1000;

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            requests[NetCode_C.SaveCrossPlayer] = SaveCrossPlayer;
            requests[NetCode_C.PullCrossInfo] = PullCrossInfo;
            requests[NetCode_C.PullCrossStatis] = PullCrossStatis;
            requests[NetCode_C.SetCrossProm] = SetCrossProm;
            requests[NetCode_C.SetCrossAssem] = SetCrossAssem;
            requests[NetCode_C.SetCrossSpell] = SetCrossSpell;
            PullInfoRequests.Kinds[PullInfoType.CrossRoleInfo] = (session, w, param) => session.Role.Part<CrossPlayer>().Write(w);
            // The shop's buy counts go stale at the role's next daily refresh.
            PullInfoRequests.Kinds[PullInfoType.ShopBuyInfo] = (session, w, param) => w.Write(session.Role.NextDailyRefreshTime);
        }

        /// <summary>The specialisation and the spell of each round (inventory positions; -1 idle, -2 normal attack).</summary>
        private static void SaveCrossPlayer(Session session, BinaryReader ios)
        {
            Role role = session.Role;
            var player = role.Part<CrossPlayer>();
            player.PromIdx = ios.ReadInt32();
            player.Spells = ReadInts(ios).Select(pos => SpellAt(role, pos)).ToList();
            player.TakeAssembly(role);
            player.IsSaved = true;
            session.Send(NetCode_S.SaveCrossPlayer, StatusCode.Ok, null);
        }

        private static int SpellAt(Role role, int pos)
        {
            if (pos == -1)
            {
                return GameConstUtils.id_idle_spell;
            }
            if (pos == -2)
            {
                return GameConstUtils.id_normal_attack_spell;
            }
            return pos >= 0 && pos < role.SpellSlots.Count ? role.SpellSlots[pos] : 0;
        }

        private static void PullCrossInfo(Session session, BinaryReader ios)
        {
            CrossWar war = CrossWar.Of(session.State, session.ServerId);
            if (war == null)
            {
                session.Send(NetCode_S.PullCrossInfo, StatusCode.NotOpen, null);
                return;
            }
            Role role = session.Role;
            int server = session.ServerId;
            // The full info adds the map's cities (CrossMapRequests).
            bool isFull = ios.ReadBoolean();
            CrossMapWar map = CrossMapWar.Of(session.State, server);
            session.Send(NetCode_S.PullCrossInfo, StatusCode.Ok, w =>
            {
                w.Write(role.Part<CrossPlayer>().IsSaved);
                w.Write((byte)war.Step);
                w.Write(war.CompeteEndTime);
                w.Write(war.EndTime);
                w.Write((byte)war.Rank(server));
                w.Write(war.Total(server));
                w.Write(war.Score(CrossActivityType.CrossChampion, server));
                w.Write(war.Score(CrossActivityType.CrossBoss, server));
                w.Write(war.Score(CrossActivityType.CrossCity, server));
                WriteInts(w, war.Group.ServerList);
                w.Write(role.CrossGold);
                w.Write(role.CrossTitle);
                w.Write(isFull);
                if (isFull)
                {
                    CrossMapRequests.WriteCities(w, map, role);
                }
            });
        }

        /// <summary>The standing once the map has fought what is due (CrossMapWar.Of).</summary>
        private static void PullCrossStatis(Session session, BinaryReader ios)
        {
            CrossMapWar.Of(session.State, session.ServerId);
            CrossWar war = CrossWar.Of(session.State, session.ServerId);
            if (war == null)
            {
                session.Send(NetCode_S.PullCrossStatis, StatusCode.NotOpen, null);
                return;
            }
            session.Send(NetCode_S.PullCrossStatis, StatusCode.Ok, w =>
            {
                w.Write(AppTimer.CurTimeStampMsSecond + StatisPeriod);
                w.Write((byte)war.Scores.Count);
                foreach (KeyValuePair<CrossActivityType, Dictionary<int, int>> activity in war.Scores)
                {
                    w.Write((byte)activity.Key);
                    w.Write((byte)activity.Value.Count);
                    foreach (KeyValuePair<int, int> score in activity.Value)
                    {
                        w.Write(score.Key);
                        w.Write(score.Value);
                    }
                }
            });
        }

        /// <summary>Another specialisation, for the diamonds the GameConst table names.</summary>
        private static void SetCrossProm(Session session, BinaryReader ios)
        {
            Role role = session.Role;
            var player = role.Part<CrossPlayer>();
            int promIdx = ios.ReadInt32();
            if (!player.IsSaved)
            {
                session.Send(NetCode_S.SetCrossProm, StatusCode.NotOpen, null);
                return;
            }
            if (role.Diamond < GameConstUtils.num_diamond_change_cross_player)
            {
                session.Send(NetCode_S.SetCrossProm, StatusCode.DiamondNotEnough, null);
                return;
            }
            role.Diamond -= GameConstUtils.num_diamond_change_cross_player;
            player.PromIdx = promIdx;
            session.Send(NetCode_S.SetCrossProm, StatusCode.Ok, w =>
            {
                w.Write(role.Diamond);
                player.Write(w);
            });
        }

        /// <summary>The assembly taken again from the role as it stands now; the spell order stays.</summary>
        private static void SetCrossAssem(Session session, BinaryReader ios)
        {
            var player = session.Role.Part<CrossPlayer>();
            if (!player.IsSaved)
            {
                session.Send(NetCode_S.SetCrossAssem, StatusCode.NotOpen, null);
                return;
            }
            player.TakeAssembly(session.Role);
            session.Send(NetCode_S.SetCrossAssem, StatusCode.Ok, player.Write);
        }

        /// <summary>The spell of each round again, by spell id.</summary>
        private static void SetCrossSpell(Session session, BinaryReader ios)
        {
            var player = session.Role.Part<CrossPlayer>();
            if (!player.IsSaved)
            {
                session.Send(NetCode_S.SetCrossSpell, StatusCode.NotOpen, null);
                return;
            }
            player.Spells = ReadInts(ios);
            session.Send(NetCode_S.SetCrossSpell, StatusCode.Ok, w => WriteInts(w, player.Spells));
        }

        private static List<int> ReadInts(BinaryReader ios)
        {
            var values = new List<int>();
            int count = ios.ReadByte();
            for (int i = 0; i < count; i++)
            {
                values.Add(ios.ReadInt32());
            }
            return values;
        }

        public static void WriteInts(BinaryWriter w, IList<int> values)
        {
            w.Write((byte)values.Count);
            foreach (int value in values)
            {
                w.Write(value);
            }
        }
    }
}
