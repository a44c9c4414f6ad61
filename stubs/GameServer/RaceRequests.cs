// Stand-in for the game server: the old race's pulls (PullRaceInfo). The race's stages run on the
// real server over days, outside the requests of this slice; the stand-in answers with the race
// lists it holds for the role, which stay empty until something sets them.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class RaceRequests : IRequestGroup
    {
        /// <summary>The old race as the role sees it, in the records the game keeps it in.</summary>
        public class Race
        {
            public List<NetRankBotting.RankItem> SectPos = new List<NetRankBotting.RankItem>();
            public List<NetRankBotting.RankItem> SectEnd = new List<NetRankBotting.RankItem>();
            /// <summary>By breakout group.</summary>
            public Dictionary<int, NetRankBotting.RankItem> BreakoutEnd = new Dictionary<int, NetRankBotting.RankItem>();
            public List<EightPlayer> Eight = new List<EightPlayer>();
        }

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            requests[NetCode_C.PullRaceInfo] = (session, ios) =>
            {
                var type = (RaceInfoType)ios.ReadByte();
                Race race = session.Role.Part<Race>();
                Action<BinaryWriter> write;
                switch (type)
                {
                    case RaceInfoType.RaceSectPos:
                        write = w => w.Write((short)race.SectPos.Count);
                        break;
                    case RaceInfoType.RaceSectEndRank:
                        write = w => w.Write((short)race.SectEnd.Count);
                        break;
                    case RaceInfoType.RaceBreakoutEndWinner:
                        write = w =>
                        {
                            w.Write((short)race.BreakoutEnd.Count);
                            foreach (int group in race.BreakoutEnd.Keys)
                            {
                                w.Write(group);
                            }
                        };
                        break;
                    case RaceInfoType.EightRaceEndWinner:
                        write = w =>
                        {
                            w.Write((byte)race.Eight.Count);
                            foreach (EightPlayer player in race.Eight)
                            {
                                w.Write((byte)player.WinNum);
                                w.Write((byte)player.Sect);
                                w.Write((short)player.Point);
                                w.Write(player.PlayerUid);
                                NetUtils.WriteUTF(w, player.Name);
                            }
                        };
                        break;
                    default:
                        session.Send(NetCode_S.PullRaceInfo, StatusCode.NotOpen, null);
                        return;
                }
                session.Send(NetCode_S.PullRaceInfo, StatusCode.Ok, w =>
                {
                    w.Write((byte)type);
                    write(w);
                });
            };
        }
    }
}
