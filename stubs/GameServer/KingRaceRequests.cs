// Stand-in for the game server: the king race (诸界争霸赛). The server keeps one race; its stage and
// times come from the schedule in settings.json (KingRace). Its entrants are the roles the server
// holds, on every server; seats that roles leave empty in the group stage are taken by nameless
// entrants (negative uids). Each fight is decided by the two sides' levels: the higher wins, equal
// ones by the server's Random.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GameServer
{
    /// <summary>The king race's schedule.</summary>
    public class KingRaceSettings
    {
        public int Session = 1;
        /// <summary>The stage at the server's start (KingRaceStage: 1 entry, 2 grade, 3 group, 4 knockout).</summary>
        public int Stage = 1;
        /// <summary>When that stage began, in minutes from the server's start (negative: before it).</summary>
        public int StartMinutes = -60;
        /// <summary>Each stage's length. A stage's battles run at the config's times of its day.</summary>
        public int StageMinutes = 1440;
        /// <summary>The level of a nameless entrant.</summary>
        public int RobotLevel = 1;
        /// <summary>The champions of the sessions before this one, oldest first.</summary>
        public List<PastChampion> PastChampions = new List<PastChampion>();
    }

    /// <summary>The champion of a past session: its name, server and sect.</summary>
    public class PastChampion
    {
        public int Session;
        public string Name;
        public int ServerId;
        public int Sect;
    }

    /// <summary>What a role did in the race.</summary>
    public class KingRaceRecord
    {
        public int EntryPoint;
        public int EntryWin;
        public int EntryFail;
        public int EntryChallenges;
        /// <summary>The refresh of the challenge count that EntryChallenges counts in.</summary>
        public int EntryRefreshIndex;
        public int GradePoint;
        public int GradeWin;
        public int GradeFail;
        public int GradeChallenges;
        /// <summary>The session the spell order was set for.</summary>
        public int PropertySession;
        public int[] Spells = new int[0];
    }

    /// <summary>A role in the race, or a nameless entrant.</summary>
    public class KingRaceEntrant
    {
        public const string NamelessName = "黑衣人";

        public Role Role;
        public int ServerIdx;
        public int RobotUid;
        public int RobotLevel;

        public int Uid { get { return Role != null ? Role.Uid : RobotUid; } }
        public string Name { get { return Role != null ? Role.Name : NamelessName; } }
        public byte Sect { get { return Role != null ? Role.Sect : (byte)0; } }
        public byte Sex { get { return Role != null ? Role.Sex : (byte)Hero.Sex.Female; } }
        public int Level { get { return Role != null ? Role.Level : RobotLevel; } }
        public int HeadIcon { get { return Role != null ? Role.HeadIcon : 0; } }
        public int HeroIdx { get { return Role != null ? Role.HeroIdx : 0; } }
        public long VipTime { get { return Role != null ? Role.VipTime : 0; } }
        public KingRaceRecord Record { get { return Role != null ? Role.Part<KingRaceRecord>() : new KingRaceRecord(); } }
        public string Key { get { return KingRaceAccessor.GetKingRacePlayerKey(Uid, ServerIdx); } }
    }

    /// <summary>A fight of the group or knockout stage.</summary>
    public class KingRaceBattle
    {
        public int Key;
        public int Idx;
        public string LeftName;
        public string RightName;
        public bool LeftWin;
    }

    /// <summary>An entrant's group-stage standing: pairings won, battles won and lost.</summary>
    public class KingRaceStanding
    {
        public KingRaceEntrant Entrant;
        public int Seat;
        public int Num;
        public int WinNum;
        public int FailNum;
    }

    /// <summary>A knockout round: the winners' and losers' group pairs, the match winners, the fights.</summary>
    public class KingRaceKnockoutRound
    {
        public List<KingRaceEntrant> WinGroup = new List<KingRaceEntrant>();
        public List<KingRaceEntrant> LoseGroup = new List<KingRaceEntrant>();
        public List<KingRaceEntrant> Winners = new List<KingRaceEntrant>();
        public List<KingRaceEntrant> Losers = new List<KingRaceEntrant>();
        public List<KingRaceBattle> Battles = new List<KingRaceBattle>();
    }

    /// <summary>The one race the server keeps: its times, group seats, fights and champion.</summary>
    public class KingRace
    {
        public const int GradeGroups = 4;
        public const int GradeRankRows = 16;
        public const int GroupTeams = 8;
        public const int TeamSeats = 4;
        public const int KnockoutFightsPerPair = 3;

        private static readonly ConditionalWeakTable<ServerState, KingRace> mRaces = new ConditionalWeakTable<ServerState, KingRace>();

        public readonly ServerState State;
        public readonly KingRaceSettings Settings;
        /// <summary>When the entry stage begins; each stage follows the one before.</summary>
        public readonly long Origin;
        public readonly long StageLength;

        public List<KingRaceStanding> Seats;
        public readonly List<KingRaceBattle>[] GroupBattles = new List<KingRaceBattle>[GroupTeams];
        public readonly Dictionary<int, int>[] GroupWinLose = new Dictionary<int, int>[GroupTeams];
        public int GroupRoundsFought;
        public List<KingRaceEntrant> Seeds;
        public readonly List<KingRaceKnockoutRound> KnockoutRounds = new List<KingRaceKnockoutRound>();
        public KingRaceEntrant Champion;

        private KingRace(ServerState state)
        {
            State = state;
            Settings = state.Settings.KingRace;
            StageLength = Settings.StageMinutes * 60000L;
            Origin = AppTimer.CurTimeStampMsSecond + Settings.StartMinutes * 60000L - (Settings.Stage - 1) * StageLength;
            for (int i = 0; i < GroupTeams; i++)
            {
                GroupBattles[i] = new List<KingRaceBattle>();
                GroupWinLose[i] = new Dictionary<int, int>();
            }
        }

        public static KingRace Of(ServerState state)
        {
            return mRaces.GetValue(state, s => new KingRace(s));
        }

        public long StageStart(KingRaceStage stage)
        {
            return Origin + ((int)stage - 1) * StageLength;
        }

        public long StageEnd(KingRaceStage stage)
        {
            return StageStart(stage) + StageLength;
        }

        public KingRaceStage Stage
        {
            get
            {
                long passed = AppTimer.CurTimeStampMsSecond - StageStart((KingRaceStage)Settings.Stage);
                int stage = Settings.Stage + (passed < 0 ? 0 : (int)(passed / StageLength));
                return (KingRaceStage)Math.Min(stage, (int)KingRaceStage.Knockout);
            }
        }

        public bool IsIn(KingRaceStage stage)
        {
            long now = AppTimer.CurTimeStampMsSecond;
            return Stage == stage && now >= StageStart(stage) && now <= StageEnd(stage);
        }

        /// <summary>The entry challenges refresh once, at the config's time of the stage's day.</summary>
        public int EntryRefreshIndex
        {
            get
            {
                int index = AppTimer.CurTimeStampMsSecond >= EntryAddTime ? 1 : 0;
                return Math.Min(index, GameConstUtils.num_cross_king_entry_challenge_num.Length - 1);
            }
        }

        public long EntryAddTime
        {
            get { return StageStart(KingRaceStage.Entry) + GameConstUtils.time_cross_king_entry_add_challenge_num; }
        }

        public long GroupRoundTime(int round)
        {
            return StageStart(KingRaceStage.Group) + GameConstUtils.time_double_race_group_battle[round];
        }

        public long KnockoutRoundTime(int round)
        {
            return StageStart(KingRaceStage.Knockout) + GameConstUtils.time_double_race_knockout_battle[round];
        }

        private static int RoundsDue(int[] times, long start)
        {
            int rounds = 0;
            while (rounds < times.Length && AppTimer.CurTimeStampMsSecond >= start + times[rounds])
            {
                rounds++;
            }
            return rounds;
        }

        public int GroupRound
        {
            get { return RoundsDue(GameConstUtils.time_double_race_group_battle, StageStart(KingRaceStage.Group)); }
        }

        public int KnockoutRound
        {
            get { return RoundsDue(GameConstUtils.time_double_race_knockout_battle, StageStart(KingRaceStage.Knockout)); }
        }

        /// <summary>The roles of one server (the entry is run on each server), ranked by entry points, then wins.</summary>
        public List<KingRaceEntrant> EntryRank(int serverId)
        {
            var list = new List<KingRaceEntrant>();
            foreach (Role role in State.ServerRoles(serverId))
            {
                list.Add(new KingRaceEntrant { Role = role, ServerIdx = serverId });
            }
            list.Sort((x, y) =>
            {
                int c = y.Record.EntryPoint.CompareTo(x.Record.EntryPoint);
                if (c == 0) c = y.Record.EntryWin.CompareTo(x.Record.EntryWin);
                return c != 0 ? c : x.Uid.CompareTo(y.Uid);
            });
            return list;
        }

        public int ServerOf(Role role)
        {
            return role.ServerId;
        }

        /// <summary>
        /// The grade groups: the servers' entry ranks by turns (every server's first, then every
        /// second…), the first GradeGroups * GradeRankRows of them dealt to the groups in turn;
        /// each group ranked by grade points, then wins.
        /// </summary>
        public List<KingRaceEntrant>[] GradeGroupRanks()
        {
            List<Role> roles = State.AllRoles();
            var servers = new SortedSet<int>();
            roles.ForEach(role => servers.Add(role.ServerId));
            var ranks = new List<List<KingRaceEntrant>>();
            foreach (int serverId in servers)
            {
                ranks.Add(EntryRank(serverId));
            }
            var entry = new List<KingRaceEntrant>();
            for (int k = 0; entry.Count < roles.Count; k++)
            {
                foreach (List<KingRaceEntrant> rank in ranks)
                {
                    if (k < rank.Count)
                    {
                        entry.Add(rank[k]);
                    }
                }
            }
            var groups = new List<KingRaceEntrant>[GradeGroups];
            for (int g = 0; g < GradeGroups; g++)
            {
                groups[g] = new List<KingRaceEntrant>();
            }
            for (int i = 0; i < entry.Count && i < GradeGroups * GradeRankRows; i++)
            {
                groups[i % GradeGroups].Add(entry[i]);
            }
            foreach (List<KingRaceEntrant> group in groups)
            {
                List<KingRaceEntrant> byEntry = new List<KingRaceEntrant>(group);
                group.Sort((x, y) =>
                {
                    int c = y.Record.GradePoint.CompareTo(x.Record.GradePoint);
                    if (c == 0) c = y.Record.GradeWin.CompareTo(x.Record.GradeWin);
                    return c != 0 ? c : byEntry.IndexOf(x).CompareTo(byEntry.IndexOf(y));
                });
            }
            return groups;
        }

        /// <summary>The role's grade group, or -1 when it is not in the grade stage.</summary>
        public static int GradeGroupOf(List<KingRaceEntrant>[] groups, Role role, out KingRaceEntrant entrant)
        {
            for (int g = 0; g < groups.Length; g++)
            {
                entrant = groups[g].Find(e => e.Role == role);
                if (entrant != null)
                {
                    return g;
                }
            }
            entrant = null;
            return -1;
        }

        /// <summary>The entrant next to the given one in the list: the one above it, or below when it is first.</summary>
        public static KingRaceEntrant Neighbour(List<KingRaceEntrant> list, Role role)
        {
            int index = list.FindIndex(e => e.Role == role);
            if (index > 0)
            {
                return list[index - 1];
            }
            return index == 0 && list.Count > 1 ? list[1] : null;
        }

        public KingRaceEntrant Nameless(int uid)
        {
            return new KingRaceEntrant { RobotUid = uid, RobotLevel = Settings.RobotLevel };
        }

        /// <summary>The higher level wins, equal levels by chance; counted in the careers of the sides' roles.</summary>
        public bool Fight(KingRaceEntrant left, KingRaceEntrant right)
        {
            bool leftWin = left.Level != right.Level ? left.Level > right.Level : State.Random.Next(2) == 0;
            PlayerDataRequests.CountFight(left.Role, leftWin);
            PlayerDataRequests.CountFight(right.Role, !leftWin);
            return leftWin;
        }

        public KingRaceBattle Battle(int key, KingRaceEntrant left, KingRaceEntrant right)
        {
            return new KingRaceBattle { Key = key, Idx = State.NewBattleIdx(), LeftName = left.Name, RightName = right.Name, LeftWin = Fight(left, right) };
        }

        /// <summary>
        /// The group seats, drawn once the group stage has begun: the grade groups' ranks by turns,
        /// seat i in team i % GroupTeams; nameless entrants take the empty seats. Then the rounds
        /// whose time has come are fought.
        /// </summary>
        public void SettleGroup()
        {
            if (AppTimer.CurTimeStampMsSecond < StageStart(KingRaceStage.Group))
            {
                return;
            }
            if (Seats == null)
            {
                List<KingRaceEntrant>[] groups = GradeGroupRanks();
                var order = new List<KingRaceEntrant>();
                for (int k = 0; k < GradeRankRows; k++)
                {
                    foreach (List<KingRaceEntrant> group in groups)
                    {
                        if (k < group.Count)
                        {
                            order.Add(group[k]);
                        }
                    }
                }
                Seats = new List<KingRaceStanding>();
                for (int i = 0; i < GroupTeams * TeamSeats; i++)
                {
                    Seats.Add(new KingRaceStanding { Seat = i, Entrant = i < order.Count ? order[i] : Nameless(-(i + 1)) });
                }
            }
            int due = AppTimer.CurTimeStampMsSecond >= StageStart(KingRaceStage.Knockout) ? GameConstUtils.time_double_race_group_battle.Length : GroupRound;
            for (; GroupRoundsFought < due; GroupRoundsFought++)
            {
                int round = GroupRoundsFought;
                int[] match = round == 0 ? KingRaceAccessor.MatchArray0 : round == 1 ? KingRaceAccessor.MatchArray1 : KingRaceAccessor.MatchArray2;
                for (int team = 0; team < GroupTeams; team++)
                {
                    List<KingRaceStanding> members = Team(team);
                    for (int m = 0; m * 2 + 1 < match.Length; m++)
                    {
                        KingRaceStanding left = members[match[m * 2]];
                        KingRaceStanding right = members[match[m * 2 + 1]];
                        int leftWins = 0;
                        for (int b = 0; b < GameConstUtils.NUM_RACE_CHALLENGE_FOUR_BATTLE; b++)
                        {
                            KingRaceBattle battle = Battle(KingRaceAccessor.GetGroupBattleKey(round, m, b), left.Entrant, right.Entrant);
                            GroupBattles[team].Add(battle);
                            leftWins += battle.LeftWin ? 1 : 0;
                        }
                        int rightWins = GameConstUtils.NUM_RACE_CHALLENGE_FOUR_BATTLE - leftWins;
                        GroupWinLose[team][KingRaceAccessor.GetGroupBattleKey(round, m, 0)] = leftWins;
                        left.WinNum += leftWins;
                        left.FailNum += rightWins;
                        right.WinNum += rightWins;
                        right.FailNum += leftWins;
                        if (leftWins != rightWins)
                        {
                            (leftWins > rightWins ? left : right).Num++;
                        }
                    }
                }
            }
        }

        /// <summary>A team's seats, in seat order.</summary>
        public List<KingRaceStanding> Team(int team)
        {
            var members = new List<KingRaceStanding>();
            if (Seats != null)
            {
                for (int i = team; i < Seats.Count; i += GroupTeams)
                {
                    members.Add(Seats[i]);
                }
            }
            return members;
        }

        /// <summary>
        /// The knockout, once its stage has begun: the best of each team, a double elimination
        /// over the config's rounds. The winners' group plays at rounds 0, 2 and 4, the losers'
        /// group takes each loser there and plays at rounds 1 to 5, and the last round is the final
        /// of the two groups' champions.
        /// </summary>
        public void SettleKnockout()
        {
            if (AppTimer.CurTimeStampMsSecond < StageStart(KingRaceStage.Knockout))
            {
                return;
            }
            SettleGroup();
            if (Seeds == null)
            {
                Seeds = new List<KingRaceEntrant>();
                for (int team = 0; team < GroupTeams; team++)
                {
                    List<KingRaceStanding> members = Team(team);
                    members.Sort((x, y) =>
                    {
                        int c = (y.Num * 1000 + y.WinNum).CompareTo(x.Num * 1000 + x.WinNum);
                        return c != 0 ? c : x.Seat.CompareTo(y.Seat);
                    });
                    Seeds.Add(members[0].Entrant);
                }
            }
            int last = GameConstUtils.time_double_race_knockout_battle.Length - 1;
            while (KnockoutRounds.Count < KnockoutRound)
            {
                int r = KnockoutRounds.Count;
                var round = new KingRaceKnockoutRound();
                switch (r)
                {
                    case 0: round.WinGroup.AddRange(Seeds); break;
                    case 1: round.LoseGroup.AddRange(KnockoutRounds[0].Losers); break;
                    case 2:
                        round.WinGroup.AddRange(KnockoutRounds[0].Winners);
                        round.LoseGroup.AddRange(KnockoutRounds[1].Winners);
                        break;
                    case 3: round.LoseGroup.AddRange(new[] { KnockoutRounds[2].Winners[2], KnockoutRounds[2].Losers[0] }); break;
                    case 4:
                        round.WinGroup.AddRange(KnockoutRounds[2].Winners.GetRange(0, 2));
                        round.LoseGroup.AddRange(new[] { KnockoutRounds[3].Winners[0], KnockoutRounds[2].Losers[1] });
                        break;
                    case 5: round.LoseGroup.AddRange(new[] { KnockoutRounds[4].Winners[1], KnockoutRounds[4].Losers[0] }); break;
                }
                if (r == last)
                {
                    round.WinGroup.AddRange(new[] { KnockoutRounds[4].Winners[0], KnockoutRounds[5].Winners[0] });
                }
                int loseOffset = KingRaceAccessor.GetKingRaceKnockoutVsInfo(true, r).Length / 2;
                PlayPairs(round, round.WinGroup, r, 0);
                PlayPairs(round, round.LoseGroup, r, loseOffset);
                if (r == last)
                {
                    Champion = round.Winners[0];
                    round.LoseGroup.AddRange(new[] { round.WinGroup[1], round.WinGroup[0] });
                }
                KnockoutRounds.Add(round);
            }
        }

        private void PlayPairs(KingRaceKnockoutRound round, List<KingRaceEntrant> players, int r, int matchOffset)
        {
            for (int i = 0; i + 1 < players.Count; i += 2)
            {
                int leftWins = 0;
                for (int b = 0; b < KnockoutFightsPerPair; b++)
                {
                    KingRaceBattle battle = Battle(KingRaceAccessor.GetKnockoutBattleKey(r, matchOffset + i / 2, b), players[i], players[i + 1]);
                    round.Battles.Add(battle);
                    leftWins += battle.LeftWin ? 1 : 0;
                }
                bool leftWin = leftWins * 2 > KnockoutFightsPerPair;
                round.Winners.Add(leftWin ? players[i] : players[i + 1]);
                round.Losers.Add(leftWin ? players[i + 1] : players[i]);
            }
        }
    }

    public class KingRaceRequests : IRequestGroup
    {
        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            requests[NetCode_C.PullKingRaceInfo] = PullInfo;
            requests[NetCode_C.KingRaceEntryChallenge] = EntryChallenge;
            requests[NetCode_C.PullKingRaceGradeGroup] = (session, ios) =>
            {
                int team = ios.ReadInt32();
                if (team < 0 || team >= KingRace.GradeGroups)
                {
                    session.Send(NetCode_S.PullKingRaceGradeGroup, StatusCode.NotOpen, null);
                    return;
                }
                List<KingRaceEntrant>[] groups = KingRace.Of(session.State).GradeGroupRanks();
                session.Send(NetCode_S.PullKingRaceGradeGroup, StatusCode.Ok, w => WriteGradeTeam(w, team, groups[team]));
            };
            requests[NetCode_C.KingRaceGradeChallenge] = GradeChallenge;
            requests[NetCode_C.KingRaceSetProperty] = SetProperty;
            requests[NetCode_C.PullKingRaceDoubleGroup] = (session, ios) =>
            {
                int team = ios.ReadInt32();
                if (team < 0 || team >= KingRace.GroupTeams)
                {
                    session.Send(NetCode_S.PullKingRaceDoubleGroup, StatusCode.NotOpen, null);
                    return;
                }
                KingRace race = KingRace.Of(session.State);
                race.SettleGroup();
                session.Send(NetCode_S.PullKingRaceDoubleGroup, StatusCode.Ok, w =>
                {
                    WriteInfo(w, race, session.Role);
                    WriteGroupTeam(w, race, team);
                });
            };
            requests[NetCode_C.PullKingRaceDoubleGroupBattle] = (session, ios) =>
            {
                int team = ios.ReadInt32();
                if (team < 0 || team >= KingRace.GroupTeams)
                {
                    session.Send(NetCode_S.PullKingRaceDoubleGroupBattle, StatusCode.NotOpen, null);
                    return;
                }
                KingRace race = KingRace.Of(session.State);
                race.SettleGroup();
                session.Send(NetCode_S.PullKingRaceDoubleGroupBattle, StatusCode.Ok, w =>
                {
                    w.Write((byte)team);
                    WriteBattles(w, race.GroupBattles[team]);
                });
            };
            requests[NetCode_C.PullKingRaceDoubleKnockoutRound] = PullKnockoutRounds;
            requests[NetCode_C.PullKingRaceDoubleKnockoutBattle] = (session, ios) =>
            {
                int round = ios.ReadInt32();
                KingRace race = KingRace.Of(session.State);
                race.SettleKnockout();
                session.Send(NetCode_S.PullKingRaceDoubleKnockoutBattle, StatusCode.Ok, w =>
                {
                    w.Write((byte)round);
                    WriteBattles(w, round >= 0 && round < race.KnockoutRounds.Count ? race.KnockoutRounds[round].Battles : new List<KingRaceBattle>());
                });
            };
            requests[NetCode_C.PullKingRaceDoubleChampion] = PullChampions;
        }

        private static void PullInfo(Session session, BinaryReader ios)
        {
            var stage = (KingRaceStage)ios.ReadByte();
            KingRace race = KingRace.Of(session.State);
            race.SettleGroup();
            // None: the client does not know the stage yet, and gets the current one's data.
            if (stage == KingRaceStage.None)
            {
                stage = race.Stage;
            }
            session.Send(NetCode_S.PullKingRaceInfo, StatusCode.Ok, w =>
            {
                WriteInfo(w, race, session.Role);
                w.Write((byte)stage);
                switch (stage)
                {
                    case KingRaceStage.Entry:
                        WriteEntry(w, race, session.Role);
                        break;
                    case KingRaceStage.Grade:
                        WriteGrade(w, race, session.Role);
                        break;
                    case KingRaceStage.Group:
                        {
                            int myTeam = race.Seats == null ? -1 : race.Seats.FindIndex(s => s.Entrant.Role == session.Role) % KingRace.GroupTeams;
                            w.Write((byte)Math.Max(0, myTeam));
                            WriteGroupTeam(w, race, Math.Max(0, myTeam));
                            break;
                        }
                }
            });
        }

        private static void EntryChallenge(Session session, BinaryReader ios)
        {
            KingRace race = KingRace.Of(session.State);
            KingRaceRecord record = session.Role.Part<KingRaceRecord>();
            int refresh = race.EntryRefreshIndex;
            if (record.EntryRefreshIndex != refresh)
            {
                record.EntryRefreshIndex = refresh;
                record.EntryChallenges = 0;
            }
            if (!race.IsIn(KingRaceStage.Entry) || record.EntryChallenges >= GameConstUtils.num_cross_king_entry_challenge_num[refresh])
            {
                session.Send(NetCode_S.KingRaceEntryChallenge, StatusCode.NotOpen, null);
                return;
            }
            List<KingRaceEntrant> rank = race.EntryRank(race.ServerOf(session.Role));
            KingRaceEntrant me = rank.Find(e => e.Role == session.Role);
            KingRaceEntrant enemy = KingRace.Neighbour(rank, session.Role) ?? race.Nameless(-1);
            bool[] results = Bouts(race, me, enemy);
            int wins = Array.FindAll(results, r => r).Length;
            record.EntryPoint += wins;
            if (wins * 2 > results.Length)
            {
                record.EntryWin++;
            }
            else
            {
                record.EntryFail++;
            }
            record.EntryChallenges++;
            session.Send(NetCode_S.KingRaceEntryChallenge, StatusCode.Ok, w =>
            {
                WriteBouts(w, enemy, results);
                WriteEntry(w, race, session.Role);
            });
        }

        private static void GradeChallenge(Session session, BinaryReader ios)
        {
            KingRace race = KingRace.Of(session.State);
            KingRaceRecord record = session.Role.Part<KingRaceRecord>();
            List<KingRaceEntrant>[] groups = race.GradeGroupRanks();
            KingRaceEntrant me;
            int group = KingRace.GradeGroupOf(groups, session.Role, out me);
            if (!race.IsIn(KingRaceStage.Grade) || group < 0 || record.GradeChallenges >= GameConstUtils.max_grade_race_challenge_num)
            {
                session.Send(NetCode_S.KingRaceGradeChallenge, StatusCode.NotOpen, null);
                return;
            }
            KingRaceEntrant enemy = KingRace.Neighbour(groups[group], session.Role) ?? race.Nameless(-1);
            bool[] results = Bouts(race, me, enemy);
            int wins = Array.FindAll(results, r => r).Length;
            record.GradePoint += wins;
            if (wins * 2 > results.Length)
            {
                record.GradeWin++;
            }
            else
            {
                record.GradeFail++;
            }
            record.GradeChallenges++;
            session.Send(NetCode_S.KingRaceGradeChallenge, StatusCode.Ok, w =>
            {
                WriteBouts(w, enemy, results);
                WriteGrade(w, race, session.Role);
            });
        }

        private static bool[] Bouts(KingRace race, KingRaceEntrant me, KingRaceEntrant enemy)
        {
            var results = new bool[GameConstUtils.NUM_RACE_CHALLENGE_FOUR_BATTLE];
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = race.Fight(me, enemy);
            }
            return results;
        }

        /// <summary>The spell order: six picks, each an idle (-1) or normal attack (-2) or a spell the role holds.</summary>
        private static void SetProperty(Session session, BinaryReader ios)
        {
            var spells = new int[ios.ReadByte()];
            for (int i = 0; i < spells.Length; i++)
            {
                spells[i] = ios.ReadInt32();
            }
            Role role = session.Role;
            bool valid = spells.Length == 6 && Array.TrueForAll(spells, pos =>
                pos == -1 || pos == -2 || (pos >= 0 && pos < role.SpellSlots.Count && role.SpellSlots[pos] > 0));
            if (!valid)
            {
                session.Send(NetCode_S.KingRaceSetProperty, StatusCode.NotOpen, null);
                return;
            }
            KingRaceRecord record = role.Part<KingRaceRecord>();
            record.Spells = spells;
            record.PropertySession = KingRace.Of(session.State).Settings.Session;
            session.Send(NetCode_S.KingRaceSetProperty, StatusCode.Ok, w => w.Write(record.PropertySession));
        }

        private static void PullKnockoutRounds(Session session, BinaryReader ios)
        {
            var rounds = new int[ios.ReadByte()];
            for (int i = 0; i < rounds.Length; i++)
            {
                rounds[i] = ios.ReadInt32();
            }
            KingRace race = KingRace.Of(session.State);
            race.SettleKnockout();
            List<KingRaceEntrant> seeds = race.Seeds ?? new List<KingRaceEntrant>();
            session.Send(NetCode_S.PullKingRaceDoubleKnockoutRound, StatusCode.Ok, w =>
            {
                WriteInfo(w, race, session.Role);
                w.Write((byte)seeds.Count);
                for (int i = 0; i < seeds.Count; i++)
                {
                    WritePlayer(w, seeds[i], i, 0, 0, 0);
                    w.Write(seeds[i].HeadIcon);
                    w.Write((short)seeds[i].Level);
                    w.Write(0);
                }
                // A round is sent once it has been fought.
                List<int> fought = new List<int>(rounds).FindAll(r => r >= 0 && r < race.KnockoutRounds.Count);
                w.Write((byte)fought.Count);
                foreach (int r in fought)
                {
                    KingRaceKnockoutRound round = race.KnockoutRounds[r];
                    w.Write((byte)r);
                    WriteKeys(w, round.WinGroup);
                    WriteKeys(w, round.LoseGroup);
                    WriteKeys(w, round.Winners);
                }
            });
        }

        /// <summary>The champions of the finished races, newest first: count of them before skip (-1: all).</summary>
        private static void PullChampions(Session session, BinaryReader ios)
        {
            int skip = ios.ReadInt32();
            int count = ios.ReadInt32();
            ios.ReadBoolean();
            KingRace race = KingRace.Of(session.State);
            race.SettleKnockout();
            // A past champion is kept as no role of the server's: its uid, head and VIP time are none.
            var champions = race.Settings.PastChampions.Select(past => new KeyValuePair<int, KingRaceEntrant>(past.Session,
                new KingRaceEntrant { Role = new Role { Name = past.Name, Sect = (byte)past.Sect }, ServerIdx = past.ServerId })).ToList();
            if (race.Champion != null)
            {
                champions.Add(new KeyValuePair<int, KingRaceEntrant>(race.Settings.Session, race.Champion));
            }
            int end = skip < 0 ? champions.Count : Math.Min(skip, champions.Count);
            int start = Math.Max(0, end - count);
            session.Send(NetCode_S.PullKingRaceDoubleChampion, StatusCode.Ok, w =>
            {
                w.Write(champions.Count);
                w.Write((byte)(end - start));
                for (int i = end - 1; i >= start; i--)
                {
                    KingRaceEntrant champion = champions[i].Value;
                    w.Write(champion.Uid);
                    w.Write(champion.Sex);
                    w.Write(champion.Sect);
                    w.Write(champion.VipTime > AppTimer.CurTimeStampMsSecond);
                    w.Write(champions[i].Key);
                    w.Write(champion.HeadIcon);
                    w.Write(champion.ServerIdx);
                    NetUtils.WriteUTF(w, champion.Name);
                }
            });
        }

        /// <summary>The race's stage and times, as KingRaceAccessor.ReadFrom reads them.</summary>
        private static void WriteInfo(BinaryWriter w, KingRace race, Role role)
        {
            int refresh = race.EntryRefreshIndex;
            long entryEnd = race.StageEnd(KingRaceStage.Entry);
            int groupRound = race.GroupRound;
            int knockoutRound = race.KnockoutRound;
            int[] groupTimes = GameConstUtils.time_double_race_group_battle;
            int[] knockoutTimes = GameConstUtils.time_double_race_knockout_battle;
            w.Write((byte)race.Stage);
            w.Write(false);
            w.Write(race.Settings.Session);
            w.Write(role.Part<KingRaceRecord>().PropertySession);
            w.Write((byte)refresh);
            w.Write(refresh == 0 ? race.EntryAddTime : entryEnd);
            w.Write(race.StageStart(KingRaceStage.Entry));
            w.Write(entryEnd);
            w.Write(entryEnd);
            w.Write(race.StageStart(KingRaceStage.Grade));
            w.Write(race.StageEnd(KingRaceStage.Grade));
            w.Write(race.StageEnd(KingRaceStage.Grade));
            w.Write((byte)0);
            w.Write(race.StageEnd(KingRaceStage.Grade));
            w.Write(race.StageStart(KingRaceStage.Grade));
            w.Write(race.StageEnd(KingRaceStage.Grade));
            w.Write((byte)groupRound);
            w.Write(race.StageStart(KingRaceStage.Group));
            w.Write(race.GroupRoundTime(Math.Min(groupRound, groupTimes.Length - 1)));
            w.Write(race.StageEnd(KingRaceStage.Group));
            w.Write((byte)knockoutRound);
            w.Write(race.StageStart(KingRaceStage.Knockout));
            w.Write(race.KnockoutRoundTime(Math.Min(knockoutRound, knockoutTimes.Length - 1)));
            w.Write(race.StageEnd(KingRaceStage.Knockout));
        }

        /// <summary>The role's entry (KingRaceEntryInfo.ReadFromEntry), then the entry rank.</summary>
        private static void WriteEntry(BinaryWriter w, KingRace race, Role role)
        {
            List<KingRaceEntrant> rank = race.EntryRank(race.ServerOf(role));
            KingRaceRecord record = role.Part<KingRaceRecord>();
            KingRaceEntrant enemy = KingRace.Neighbour(rank, role);
            w.Write((byte)(record.EntryRefreshIndex == race.EntryRefreshIndex ? record.EntryChallenges : 0));
            w.Write(record.EntryPoint);
            w.Write((short)record.EntryWin);
            w.Write((short)record.EntryFail);
            w.Write(rank.FindIndex(e => e.Role == role));
            w.Write(enemy != null ? enemy.Uid : -1);
            if (enemy != null)
            {
                w.Write(enemy.Sect);
                w.Write((short)enemy.Level);
                w.Write(0);
                NetUtils.WriteUTF(w, enemy.Name);
            }
            int rows = Math.Min(rank.Count, byte.MaxValue);
            w.Write((byte)rows);
            for (int i = 0; i < rows; i++)
            {
                KingRaceRecord r = rank[i].Record;
                WritePlayer(w, rank[i], i, r.EntryPoint, r.EntryWin, r.EntryFail);
            }
        }

        /// <summary>Whether the role is in the grade stage, its grade (ReadFromGrade), then its group's rank.</summary>
        private static void WriteGrade(BinaryWriter w, KingRace race, Role role)
        {
            List<KingRaceEntrant>[] groups = race.GradeGroupRanks();
            KingRaceEntrant me;
            int group = KingRace.GradeGroupOf(groups, role, out me);
            w.Write(group >= 0);
            if (group >= 0)
            {
                KingRaceRecord record = role.Part<KingRaceRecord>();
                KingRaceEntrant enemy = KingRace.Neighbour(groups[group], role);
                w.Write((byte)group);
                w.Write((byte)record.GradeChallenges);
                w.Write((short)record.GradePoint);
                w.Write((short)record.GradeWin);
                w.Write((short)record.GradeFail);
                w.Write((byte)groups[group].IndexOf(me));
                w.Write(enemy != null ? enemy.ServerIdx : 0);
                w.Write(enemy != null ? enemy.Uid : -1);
                if (enemy != null)
                {
                    w.Write((short)enemy.Sect);
                    w.Write((short)enemy.Level);
                    w.Write(0);
                    NetUtils.WriteUTF(w, enemy.Name);
                }
            }
            int team = Math.Max(0, group);
            WriteGradeTeam(w, team, groups[team]);
        }

        private static void WriteGradeTeam(BinaryWriter w, int team, List<KingRaceEntrant> rank)
        {
            w.Write((byte)team);
            int rows = Math.Min(rank.Count, KingRace.GradeRankRows);
            w.Write((byte)rows);
            for (int i = 0; i < rows; i++)
            {
                KingRaceRecord r = rank[i].Record;
                WritePlayer(w, rank[i], i, r.GradePoint, r.GradeWin, r.GradeFail);
            }
        }

        /// <summary>A team's seats (uid, server, then ReadFromGroup) and its pairings' results.</summary>
        private static void WriteGroupTeam(BinaryWriter w, KingRace race, int team)
        {
            List<KingRaceStanding> members = race.Team(team);
            w.Write((byte)team);
            w.Write((byte)members.Count);
            foreach (KingRaceStanding member in members)
            {
                w.Write(member.Entrant.Uid);
                w.Write(member.Entrant.ServerIdx);
                w.Write((byte)member.Num);
                w.Write((byte)member.WinNum);
                w.Write((byte)member.FailNum);
                w.Write(member.Entrant.Sect);
                NetUtils.WriteUTF(w, member.Entrant.Name);
            }
            w.Write((byte)race.GroupWinLose[team].Count);
            foreach (KeyValuePair<int, int> result in race.GroupWinLose[team])
            {
                w.Write(result.Key);
                w.Write((byte)result.Value);
            }
        }

        /// <summary>A player as KingRacePlayer.ReadFromEntry reads it.</summary>
        private static void WritePlayer(BinaryWriter w, KingRaceEntrant entrant, int rank, int num, int win, int fail)
        {
            w.Write(entrant.Uid);
            w.Write(entrant.ServerIdx);
            NetUtils.WriteUTF(w, entrant.Name);
            w.Write(entrant.Sect);
            w.Write(entrant.Sex);
            w.Write(rank);
            w.Write(num);
            w.Write(entrant.VipTime);
            w.Write((short)win);
            w.Write((short)fail);
        }

        /// <summary>The fights: key, result (KingRaceResultInfo.ReadFrom), then both sides' names for the replay.</summary>
        private static void WriteBattles(BinaryWriter w, List<KingRaceBattle> battles)
        {
            w.Write((short)battles.Count);
            foreach (KingRaceBattle battle in battles)
            {
                w.Write(battle.Key);
                w.Write(battle.LeftWin);
                w.Write(battle.Idx);
                NetUtils.WriteUTF(w, battle.LeftName);
                NetUtils.WriteUTF(w, battle.RightName);
            }
        }

        private static void WriteKeys(BinaryWriter w, List<KingRaceEntrant> entrants)
        {
            w.Write((byte)entrants.Count);
            entrants.ForEach(e => NetUtils.WriteUTF(w, e.Key));
        }

        /// <summary>The bouts as SimpleBattleData.ReadFrom reads them.</summary>
        private static void WriteBouts(BinaryWriter w, KingRaceEntrant enemy, bool[] results)
        {
            w.Write((byte)0);
            w.Write(enemy.Sect);
            w.Write(enemy.HeroIdx);
            w.Write(enemy.HeadIcon);
            NetUtils.WriteUTF(w, enemy.Name);
            w.Write((byte)results.Length);
            Array.ForEach(results, w.Write);
        }
    }
}
