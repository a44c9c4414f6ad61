// Stand-in for the game server: the cave's requests — the cave upgrade at the Cave table's cost,
// the start of a meditation with or without a pill, the breakthrough retreat (its start with or
// without a pill, its finish decided by chance), and the holders of the god positions.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class CaveRequests : IRequestGroup
    {
        /// <summary>How long the stand-in lets the client keep its god position counts before it pulls them again.</summary>
        private const long GodhoodNumsInterval = 60000;

        /// <summary>The pill the running meditation was started with (0 for none), for its finish.</summary>
        public class ZazenPart
        {
            public int PillIdx;
        }

        /// <summary>The pill the running retreat was started with (0 for none), for its finish.</summary>
        public class RetreatPart
        {
            public int PillIdx;
        }

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            requests[NetCode_C.CaveLevelUp] = CaveLevelUp;
            requests[NetCode_C.ZazenStart] = ZazenStart;
            requests[NetCode_C.RetreatStart] = RetreatStart;
            requests[NetCode_C.RetreatFinish] = RetreatFinish;
            requests[NetCode_C.PullGodhoodInfo] = (session, ios) =>
            {
                ios.ReadInt32();
                session.Send(NetCode_S.PullGodhoodInfo, StatusCode.Ok, w => WriteGodhoodNums(session, w));
            };
            PullInfoRequests.Kinds[PullInfoType.GodhoodNums] = (session, w, param) => WriteGodhoodNums(session, w);
        }

        /// <summary>A cave below level 1 is at level 1; the upgrade takes that level's cost.</summary>
        private static void CaveLevelUp(Session session, BinaryReader ios)
        {
            bool useDiamond = ios.ReadBoolean();
            Role role = session.Role;
            int level = Math.Max(1, role.CaveLevel);
            Cave cave = Cave.CaveFetcher.GetCaveByCopy(level);
            if (level >= Cave.MaxCaveLevel || role.Level < cave.Limit)
            {
                session.Send(NetCode_S.CaveLevelUp, StatusCode.NotOpen, null);
                return;
            }
            if (useDiamond ? role.Diamond < cave.CostDiamond : role.Gold < cave.CostGold)
            {
                session.Send(NetCode_S.CaveLevelUp, useDiamond ? StatusCode.DiamondNotEnough : StatusCode.GoldNotEnough, null);
                return;
            }
            if (useDiamond)
            {
                role.Diamond -= cave.CostDiamond;
            }
            else
            {
                role.Gold -= cave.CostGold;
            }
            role.CaveLevel = level + 1;
            session.Send(NetCode_S.CaveLevelUp, StatusCode.Ok, w =>
            {
                w.Write(role.CaveLevel);
                w.Write(role.Gold);
                w.Write(role.Diamond);
            });
        }

        /// <summary>Item 0 starts without a pill; a pill is taken from the role's items.</summary>
        private static void ZazenStart(Session session, BinaryReader ios)
        {
            int itemIdx = ios.ReadInt32();
            Role role = session.Role;
            int held;
            role.Items.TryGetValue(itemIdx, out held);
            if (itemIdx > 0 && held < 1)
            {
                session.Send(NetCode_S.ZazenStart, StatusCode.NotOpen, null);
                return;
            }
            if (itemIdx > 0)
            {
                role.Items[itemIdx] = --held;
            }
            role.Part<ZazenPart>().PillIdx = itemIdx;
            role.ZazenStartTime = AppTimer.CurTimeStampMsSecond;
            session.Send(NetCode_S.ZazenStart, StatusCode.Ok, w =>
            {
                w.Write(role.ZazenStartTime);
                w.Write(itemIdx);
                w.Write(held);
            });
        }

        /// <summary>
        /// A retreat starts when none runs, the experience has reached what the level needs and a
        /// next level exists; it lasts the settings' RetreatSeconds. A pill must be a breakthrough
        /// pill the role holds; it is taken.
        /// </summary>
        private static void RetreatStart(Session session, BinaryReader ios)
        {
            int itemIdx = ios.ReadInt32();
            Role role = session.Role;
            int held;
            role.Items.TryGetValue(itemIdx, out held);
            if (role.RetreatStartTime > 0 || role.Exp < HeroLevelUp.GetCurLevelExp(role.Level) || HeroLevelUp.LevelUpFetcher.GetLevelUpByNoCopy(role.Level + 1) == null
                || itemIdx > 0 && (held < 1 || Item.ItemFetcher.GetItemByCopy(itemIdx).EffectType != Item.ItemEffectType.Retreat))
            {
                session.Send(NetCode_S.RetreatStart, StatusCode.NotOpen, null);
                return;
            }
            if (itemIdx > 0)
            {
                role.Items[itemIdx] = --held;
            }
            role.Part<RetreatPart>().PillIdx = itemIdx;
            role.RetreatStartTime = AppTimer.CurTimeStampMsSecond;
            role.RetreatEndTime = role.RetreatStartTime + session.State.Settings.RetreatSeconds * 1000L;
            session.Send(NetCode_S.RetreatStart, StatusCode.Ok, w =>
            {
                w.Write(role.RetreatStartTime);
                w.Write(role.RetreatEndTime);
                w.Write(itemIdx);
                w.Write(held);
            });
        }

        /// <summary>
        /// An ended retreat succeeds by chance: the level's rate, the cave's and the pill's, in
        /// hundredths of a percent. Success passes the level: its experience is spent and the role
        /// reaches the next. The career counts each retreat and each failure.
        /// </summary>
        private static void RetreatFinish(Session session, BinaryReader ios)
        {
            Role role = session.Role;
            if (role.RetreatStartTime == 0 || AppTimer.CurTimeStampMsSecond < role.RetreatEndTime)
            {
                session.Send(NetCode_S.RetreatFinish, StatusCode.NotOpen, null);
                return;
            }
            RetreatPart retreat = role.Part<RetreatPart>();
            HeroLevelUp level = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(role.Level);
            int rate = level.CurStateRetreatProp + Cave.CaveFetcher.GetCaveByCopy(Math.Max(1, role.CaveLevel)).RetreatProp
                + (retreat.PillIdx > 0 ? Item.ItemFetcher.GetItemByCopy(retreat.PillIdx).EffectMisc[1] : 0);
            bool success = session.State.Random.Next(10000) < rate;
            if (success)
            {
                role.Exp -= level.Exp;
                role.Level++;
            }
            PlayerDataRequests.CareerPart career = role.Part<PlayerDataRequests.CareerPart>();
            career.RetreatCount++;
            career.RetreatLose += success ? 0 : 1;
            role.RetreatStartTime = role.RetreatEndTime = 0;
            retreat.PillIdx = 0;
            session.Send(NetCode_S.RetreatFinish, StatusCode.Ok, w =>
            {
                w.Write(success);
                w.Write((short)role.Level);
                w.Write(role.Exp);
            });
        }

        /// <summary>When to pull again, then each god position held on the role's server and its holders.</summary>
        private static void WriteGodhoodNums(Session session, BinaryWriter w)
        {
            var nums = new Dictionary<int, int>();
            foreach (Role role in session.State.ServerRoles(session.Role.ServerId))
            {
                if (role.Godhood > 0)
                {
                    int num;
                    nums.TryGetValue(role.Godhood, out num);
                    nums[role.Godhood] = num + 1;
                }
            }
            w.Write(AppTimer.CurTimeStampMsSecond + GodhoodNumsInterval);
            w.Write((byte)nums.Count);
            foreach (KeyValuePair<int, int> pair in nums)
            {
                w.Write(pair.Key);
                w.Write(pair.Value);
            }
        }
    }
}
