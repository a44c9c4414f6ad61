// Stand-in for the game server: the old race and its pulls (PullRaceInfo). Each game server keeps
// one race; its stage and times come from the schedule in settings.json (Race). Its entrants are
// the roles on that server at the race's first pull: in the sect race each meets every other once;
// the first Groups * GroupSeats of its rank take the breakout's seats (seat i in group i % Groups),
// nameless entrants (negative uids) the seats left; each group's winner goes to the final eight.
// Every bout is decided by the two sides' levels, the higher wins, equal ones by chances from
// the server's seed; all are fought at the first pull, and a reply shows those whose time has come.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    /// <summary>The old race's schedule.</summary>
    public class RaceSettings
    {
        public int Session = 1;
        /// <summary>The stage at the race's first pull (RaceStage: 1 sect, 2 its end, 3 breakout, 4 its end, 5 final eight, 6 its end).</summary>
        public int Stage = 1;
        /// <summary>When that stage began, in minutes from the first pull (negative: before it).</summary>
        public int StartMinutes = -60;
        /// <summary>A stage's length, one day of battles; the final eight lasts four.</summary>
        public int StageMinutes = 1440;
    }

    public class RaceEntrant
    {
        public int Uid;
        public string Name;
        public byte Sect;
        public int Level;
    }

    /// <summary>Two entrants' fight: bouts at their times; the side that wins more of them wins it.</summary>
    public class RaceMatch
    {
        public RaceEntrant Left;
        public RaceEntrant Right;
        public List<long> Times = new List<long>();
        public List<int> Battles = new List<int>();
        public List<RaceEntrant> Winners = new List<RaceEntrant>();

        /// <summary>The bouts fought by now.</summary>
        public int Due
        {
            get { return Times.Count(t => t <= AppTimer.CurTimeStampMsSecond); }
        }

        public int Wins(RaceEntrant entrant)
        {
            return Winners.Take(Due).Count(w => w == entrant);
        }

        public RaceEntrant Outcome
        {
            get { return Winners.Count(w => w == Left) * 2 > Winners.Count ? Left : Right; }
        }

        /// <summary>The winner once every bout is fought; null before.</summary>
        public RaceEntrant Winner
        {
            get { return Due == Times.Count ? Outcome : null; }
        }
    }

    public class OldRace
    {
        public const int Groups = 8;
        public const int GroupSeats = 6;
        /// <summary>Each stage's start in stage lengths from the sect race's, by RaceStage.</summary>
        private static readonly int[] StageOffsets = { 0, 0, 1, 2, 3, 4, 8 };

        public readonly RaceSettings Settings;
        public readonly long Origin;
        public readonly long StageLength;
        public readonly List<RaceEntrant> SectRank;
        public readonly List<RaceMatch> SectMatches = new List<RaceMatch>();
        public readonly List<RaceEntrant>[] GroupPlayers = new List<RaceEntrant>[Groups];
        /// <summary>By group: each round's matches in BreakoutMatchList order.</summary>
        public readonly List<RaceMatch>[] GroupMatches = new List<RaceMatch>[Groups];
        public readonly List<RaceEntrant> Eight = new List<RaceEntrant>();
        /// <summary>By day: quarterfinals 0-1, then 2-3, the semifinals, the final.</summary>
        public readonly List<RaceMatch>[] EightMatches = new List<RaceMatch>[4];
        private readonly ServerState mState;
        /// <summary>The race's own chances, from the server's seed, apart from the chances of other requests.</summary>
        private readonly Random mRandom;

        public OldRace(ServerState state, int serverId)
        {
            mState = state;
            mRandom = new Random(state.Settings.Seed);
            Settings = state.Settings.Race;
            StageLength = Settings.StageMinutes * 60000L;
            Origin = AppTimer.CurTimeStampMsSecond + Settings.StartMinutes * 60000L - StageOffsets[Settings.Stage] * StageLength;
            List<RaceEntrant> entrants = state.ServerRoles(serverId).OrderBy(r => r.Uid)
                .Select(r => new RaceEntrant { Uid = r.Uid, Name = r.Name, Sect = r.Sect, Level = r.Level }).ToList();
            for (int i = 0; i < entrants.Count; i++)
            {
                for (int j = i + 1; j < entrants.Count; j++)
                {
                    SectMatches.Add(Match(entrants[i], entrants[j], StageStart(RaceStage.RaceSect)));
                }
            }
            SectRank = entrants.OrderByDescending(e => SectMatches.Count(m => m.Outcome == e)).ToList();
            string nameless = Hero.HeroFetcher.GetHeroByCopy(GameConstUtils.id_sect_race_default_hero).Name;
            int rounds = GameConstUtils.num_breakout_race_daily_battle;
            for (int g = 0; g < Groups; g++)
            {
                GroupPlayers[g] = new List<RaceEntrant>();
                for (int seat = g; seat < Groups * GroupSeats; seat += Groups)
                {
                    GroupPlayers[g].Add(seat < SectRank.Count ? SectRank[seat] : new RaceEntrant { Uid = -(seat + 1), Name = nameless, Level = state.Settings.NewRole.Level });
                }
                GroupMatches[g] = new List<RaceMatch>();
                for (int r = 0; r < rounds; r++)
                {
                    int[] pairs = RaceBreakoutGroup.BreakoutMatchList[r];
                    for (int m = 0; m < GroupSeats / 2; m++)
                    {
                        GroupMatches[g].Add(Match(GroupPlayers[g][pairs[m * 2]], GroupPlayers[g][pairs[m * 2 + 1]], BoutTime(RaceStage.RaceBreakout, 0, r, rounds)));
                    }
                }
                // The most matches won; the first seat of them on a tie, as getMaxPointPlayer picks.
                Eight.Add(GroupPlayers[g].OrderByDescending(p => GroupMatches[g].Count(m => m.Outcome == p)).First());
            }
            int bouts = GameConstUtils.num_eight_race_daily_battle;
            for (int day = 0; day < EightMatches.Length; day++)
            {
                List<RaceEntrant> sides = day < 2 ? Eight.GetRange(day * 4, 4)
                    : (day == 2 ? EightMatches[0].Concat(EightMatches[1]) : EightMatches[2]).Select(m => m.Outcome).ToList();
                EightMatches[day] = new List<RaceMatch>();
                for (int p = 0; p + 1 < sides.Count; p += 2)
                {
                    EightMatches[day].Add(Match(sides[p], sides[p + 1], Enumerable.Range(0, bouts).Select(b => BoutTime(RaceStage.EightRace, day, b, bouts)).ToArray()));
                }
            }
        }

        public static OldRace Of(Session session)
        {
            Dictionary<int, OldRace> races = session.State.Part<Dictionary<int, OldRace>>();
            OldRace race;
            if (!races.TryGetValue(session.ServerId, out race))
            {
                races[session.ServerId] = race = new OldRace(session.State, session.ServerId);
            }
            return race;
        }

        public long StageStart(RaceStage stage)
        {
            return Origin + StageOffsets[(int)stage] * StageLength;
        }

        public RaceStage Stage
        {
            get
            {
                var stage = RaceStage.RaceSect;
                for (var s = RaceStage.RaceSectEnd; s <= RaceStage.EightRaceEnd; s++)
                {
                    if (AppTimer.CurTimeStampMsSecond >= StageStart(s))
                    {
                        stage = s;
                    }
                }
                return stage;
            }
        }

        /// <summary>The final eight's day (1-4), 5 once it has ended, 0 before it.</summary>
        public int EightDay
        {
            get
            {
                RaceStage stage = Stage;
                if (stage < RaceStage.EightRace)
                {
                    return 0;
                }
                return stage == RaceStage.EightRaceEnd ? 5 : (int)((AppTimer.CurTimeStampMsSecond - StageStart(RaceStage.EightRace)) / StageLength) + 1;
            }
        }

        /// <summary>A day's bouts (or rounds) come evenly through it.</summary>
        public long BoutTime(RaceStage stage, int day, int bout, int bouts)
        {
            return StageStart(stage) + day * StageLength + (bout + 1) * StageLength / (bouts + 1);
        }

        public int Fought(RaceStage stage, int day, int bouts)
        {
            return Enumerable.Range(0, bouts).Count(b => AppTimer.CurTimeStampMsSecond >= BoutTime(stage, day, b, bouts));
        }

        private RaceMatch Match(RaceEntrant left, RaceEntrant right, params long[] times)
        {
            var match = new RaceMatch { Left = left, Right = right };
            foreach (long time in times)
            {
                match.Times.Add(time);
                match.Battles.Add(mState.NewBattleIdx());
                match.Winners.Add(left.Level != right.Level ? (left.Level > right.Level ? left : right) : (mRandom.Next(2) == 0 ? left : right));
                PlayerDataRequests.CountFight(mState.AllRoles().Find(r => r.Uid == left.Uid), match.Winners.Last() == left, time);
                PlayerDataRequests.CountFight(mState.AllRoles().Find(r => r.Uid == right.Uid), match.Winners.Last() == right, time);
            }
            return match;
        }

        public int SectPoint(RaceEntrant entrant)
        {
            return SectMatches.Count(m => m.Winner == entrant);
        }

        public int BreakoutPoint(int group, RaceEntrant entrant)
        {
            return GroupMatches[group].Count(m => m.Winner == entrant);
        }
    }

    public class RaceRequests : IRequestGroup
    {
        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            requests[NetCode_C.PullRaceInfo] = (session, ios) =>
            {
                var type = (RaceInfoType)ios.ReadByte();
                bool needSelfInfo = ios.ReadBoolean();
                OldRace race = OldRace.Of(session);
                RaceStage stage = race.Stage;
                Action<BinaryWriter> write;
                switch (type)
                {
                    case RaceInfoType.RaceSectPos:
                    case RaceInfoType.RaceSectPointRank:
                        write = w => WriteRank(w, race.SectRank.Select(e => new KeyValuePair<RaceEntrant, int>(e, race.SectPoint(e))).ToList());
                        break;
                    case RaceInfoType.RaceSectEndRank:
                        write = w => WriteRank(w, race.SectRank.Take(OldRace.Groups * OldRace.GroupSeats).Select(e => new KeyValuePair<RaceEntrant, int>(e, race.SectPoint(e))).ToList());
                        break;
                    case RaceInfoType.RaceBreakout:
                        write = w => WriteGroups(w, race, stage >= RaceStage.RaceBreakout ? OldRace.Groups : 0);
                        break;
                    case RaceInfoType.RaceBreakoutEndWinner:
                        write = w =>
                        {
                            int groups = stage >= RaceStage.RaceBreakoutEnd ? OldRace.Groups : 0;
                            w.Write((short)groups);
                            for (int g = 0; g < groups; g++)
                            {
                                w.Write(g);
                                NetUtils.WriteUTF(w, race.Eight[g].Name);
                                w.Write(race.BreakoutPoint(g, race.Eight[g]));
                            }
                        };
                        break;
                    case RaceInfoType.EightRaceEndWinner:
                        write = w => WriteEight(w, race, stage >= RaceStage.EightRace);
                        break;
                    default:
                        session.Send(NetCode_S.PullRaceInfo, StatusCode.NotOpen, null);
                        return;
                }
                session.Send(NetCode_S.PullRaceInfo, StatusCode.Ok, w =>
                {
                    w.Write((byte)type);
                    WriteStage(w, race, stage);
                    w.Write(needSelfInfo);
                    if (needSelfInfo)
                    {
                        RaceEntrant me = race.SectRank.Find(e => e.Uid == session.Role.Uid);
                        w.Write(0); // the sect race's challenges used: the slice makes none
                        w.Write(me != null ? race.SectPoint(me) : 0);
                        w.Write(race.SectRank.IndexOf(me) + 1);
                    }
                    write(w);
                });
            };
        }

        /// <summary>The stage, each stage's session (0 before it), the sect race's times, the days and rounds fought.</summary>
        private static void WriteStage(BinaryWriter w, OldRace race, RaceStage stage)
        {
            w.Write((byte)stage);
            w.Write(race.Settings.Session);
            w.Write(stage >= RaceStage.RaceBreakout ? race.Settings.Session : 0);
            w.Write(stage >= RaceStage.EightRace ? race.Settings.Session : 0);
            w.Write(race.StageStart(RaceStage.RaceSectEnd));
            w.Write(race.StageStart(RaceStage.RaceBreakout));
            w.Write((byte)(stage >= RaceStage.RaceBreakout ? 1 : 0));
            w.Write((byte)race.Fought(RaceStage.RaceBreakout, 0, GameConstUtils.num_breakout_race_daily_battle));
            int day = race.EightDay;
            w.Write((byte)day);
            w.Write((byte)(day >= 1 && day <= 4 ? race.Fought(RaceStage.EightRace, day - 1, GameConstUtils.num_eight_race_daily_battle) : 0));
        }

        /// <summary>A rank: each entrant's name and points.</summary>
        private static void WriteRank(BinaryWriter w, List<KeyValuePair<RaceEntrant, int>> rank)
        {
            w.Write((short)rank.Count);
            foreach (KeyValuePair<RaceEntrant, int> item in rank)
            {
                NetUtils.WriteUTF(w, item.Key.Name);
                w.Write(item.Value);
            }
        }

        /// <summary>Each group (RaceBreakoutGroup.ReadFrom), then each round fought and its matches (BreakoutHistory.ReadFrom).</summary>
        private static void WriteGroups(BinaryWriter w, OldRace race, int groups)
        {
            w.Write((byte)groups);
            int perRound = OldRace.GroupSeats / 2;
            for (int g = 0; g < groups; g++)
            {
                w.Write((byte)g);
                w.Write((byte)OldRace.GroupSeats);
                foreach (RaceEntrant player in race.GroupPlayers[g])
                {
                    WritePlayer(w, player, race.BreakoutPoint(g, player));
                }
                List<RaceMatch> fought = race.GroupMatches[g].Where(m => m.Winner != null).ToList();
                w.Write((byte)(fought.Count / perRound));
                for (int i = 0; i < fought.Count; i++)
                {
                    if (i % perRound == 0)
                    {
                        w.Write((byte)perRound);
                    }
                    WriteHistory(w, fought[i]);
                }
            }
        }

        /// <summary>The eight (EightPlayer.ReadFrom), then the champion once the final is fought.</summary>
        private static void WriteEight(BinaryWriter w, OldRace race, bool started)
        {
            List<RaceMatch> matches = race.EightMatches.SelectMany(day => day).ToList();
            w.Write((byte)(started ? race.Eight.Count : 0));
            for (int i = 0; started && i < race.Eight.Count; i++)
            {
                RaceEntrant player = race.Eight[i];
                w.Write((byte)matches.Sum(m => m.Wins(player)));
                WritePlayer(w, player, matches.Count(m => m.Winner == player));
            }
            RaceEntrant champion = race.EightMatches[3][0].Winner;
            w.Write(champion != null);
            if (champion != null)
            {
                NetUtils.WriteUTF(w, champion.Name);
                w.Write(champion.Sect);
                w.Write((short)champion.Level);
            }
        }

        /// <summary>As BreakoutPlayer.ReadFrom reads it.</summary>
        private static void WritePlayer(BinaryWriter w, RaceEntrant player, int point)
        {
            w.Write(player.Sect);
            w.Write((short)point);
            w.Write(player.Uid);
            NetUtils.WriteUTF(w, player.Name);
        }

        private static void WriteHistory(BinaryWriter w, RaceMatch match)
        {
            w.Write(match.Left.Uid);
            w.Write(match.Right.Uid);
            w.Write((byte)match.Times.Count);
            for (int i = 0; i < match.Times.Count; i++)
            {
                w.Write(match.Battles[i]);
                w.Write(match.Winners[i].Uid);
            }
        }
    }
}
