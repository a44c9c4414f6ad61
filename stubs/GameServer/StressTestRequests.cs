// Stand-in for the game server: the requests of the stress-test robots that no screen's group
// answers — a purchase of the Commodity table's goods at its price, a PVE fight against an NPC (the Hero table's
// row; the higher power wins), the start of a journey, a public chat, the end of a meditation with
// its income, and the server-test pull, which echoes its parameter.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class StressTestRequests : IRequestGroup
    {
        /// <summary>The journey the role set out on and when.</summary>
        public class TravelPart
        {
            public int TravelIdx;
            public long StartTime;
        }

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            requests[NetCode_C.BuyProduct] = BuyProduct;
            requests[NetCode_C.EnterPVE] = EnterPVE;
            requests[NetCode_C.StartTravel] = (session, ios) =>
            {
                Travel travel = Travel.TravelFetcher.GetTravelByCopy(ios.ReadInt32());
                if (travel == null)
                {
                    session.Send(NetCode_S.StartTravel, StatusCode.NotOpen, null);
                    return;
                }
                TravelPart part = session.Role.Part<TravelPart>();
                part.TravelIdx = travel.Idx;
                part.StartTime = AppTimer.CurTimeStampMsSecond;
                session.Send(NetCode_S.StartTravel, StatusCode.Ok, null);
            };
            // No client in the slice reads a channel, so a chat is only answered.
            requests[NetCode_C.SendPublicChat] = SendPublicChat;
            requests[NetCode_C.ZazenFinish] = ZazenFinish;
            PullInfoRequests.Kinds[PullInfoType.ServerTest] = (session, w, param) => w.Write(param);
        }

        /// <summary>The message as its channel shows it (ChatMsg.ReadForm): sect or world, the sender's sect, no title, name, content.</summary>
        private static void SendPublicChat(Session session, BinaryReader ios)
        {
            string content = NetUtils.ReadUTF(ios);
            var channel = (ChannelType)ios.ReadByte();
            session.Send(NetCode_S.SendPublicChat, StatusCode.Ok, w =>
            {
                w.Write(channel == ChannelType.Sect);
                w.Write(session.Role.Sect);
                w.Write(0);
                NetUtils.WriteUTF(w, session.Role.Name);
                NetUtils.WriteUTF(w, content);
            });
        }

        /// <summary>The commodity's price in its first cost's wealth, times the amount, for its goods times the amount.</summary>
        private static void BuyProduct(Session session, BinaryReader ios)
        {
            Commodity commodity = Commodity.CommodityFetcher.GetCommodityByCopy(ios.ReadInt32());
            ios.ReadInt32();
            int amount = ios.ReadInt32();
            if (commodity == null || amount < 1)
            {
                session.Send(NetCode_S.BuyProduct, StatusCode.NotOpen, null);
                return;
            }
            Role role = session.Role;
            int cost = commodity.GetCostNum(0) * amount;
            switch (commodity.GetCostType(0))
            {
                case GamePlayer.WealthType.Gold:
                    if (role.Gold < cost)
                    {
                        session.Send(NetCode_S.BuyProduct, StatusCode.GoldNotEnough, null);
                        return;
                    }
                    role.Gold -= cost;
                    break;
                case GamePlayer.WealthType.Diamond:
                    if (role.Diamond < cost)
                    {
                        session.Send(NetCode_S.BuyProduct, StatusCode.DiamondNotEnough, null);
                        return;
                    }
                    role.Diamond -= cost;
                    break;
                default:
                    session.Send(NetCode_S.BuyProduct, StatusCode.NotOpen, null);
                    return;
            }
            role.Give(new List<GoodsDrop> { new GoodsDrop(commodity.GoodsType, commodity.GoodsIdx, commodity.GoodsNum * amount) });
            session.Send(NetCode_S.BuyProduct, StatusCode.Ok, null);
        }

        /// <summary>The role's hero at its level against the NPC at its own; the reply says whether the role won.</summary>
        private static void EnterPVE(Session session, BinaryReader ios)
        {
            ios.ReadByte();
            Hero npc = Hero.HeroFetcher.GetHeroByCopy(ios.ReadInt32());
            if (npc == null)
            {
                session.Send(NetCode_S.EnterPVE, StatusCode.NotOpen, null);
                return;
            }
            Role role = session.Role;
            bool isWin = EndlessRequests.Power(role.HeroIdx, role.Level) > EndlessRequests.Power(npc.Idx, npc.Level);
            PlayerDataRequests.CountFight(role, isWin);
            session.Send(NetCode_S.EnterPVE, StatusCode.Ok, w => w.Write(isWin));
        }

        /// <summary>
        /// The whole minutes sat, at most max_zazen_time, each giving the level's and the cave's
        /// income per minute, raised by the cave's, the luck's, the pill's and VIP's bonus.
        /// </summary>
        private static void ZazenFinish(Session session, BinaryReader ios)
        {
            Role role = session.Role;
            if (role.ZazenStartTime == 0)
            {
                session.Send(NetCode_S.ZazenFinish, StatusCode.NotOpen, null);
                return;
            }
            long minutes = Math.Min(AppTimer.CurTimeStampMsSecond - role.ZazenStartTime, GameConstUtils.max_zazen_time) / 60000;
            HeroLevelUp level = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(role.Level);
            Cave cave = Cave.CaveFetcher.GetCaveByCopy(Math.Max(1, role.CaveLevel));
            CaveRequests.ZazenPart zazen = role.Part<CaveRequests.ZazenPart>();
            int pillPercent = zazen.PillIdx > 0 ? Item.ItemFetcher.GetItemByCopy(zazen.PillIdx).EffectMisc[0] : 0;
            int luck = role.Luck();
            bool isVip = role.IsVip();
            role.Exp += minutes * (level.AutoExp + cave.BaseExp) * (10000 + GameUtils.GetPercentZazenAddition(cave.PercentExp, luck, pillPercent, isVip)) / 10000;
            role.Potential += minutes * (level.AutoPotential + cave.BasePotential) * (10000 + GameUtils.GetPercentZazenAddition(cave.PercentPotential, luck, pillPercent, isVip)) / 10000;
            role.ZazenStartTime = 0;
            zazen.PillIdx = 0;
            session.Send(NetCode_S.ZazenFinish, StatusCode.Ok, null);
        }
    }
}
