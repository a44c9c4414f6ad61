/*
 * Holds state for cross-server activities and answers queries over it: stage step, per-mode info
 * objects, the server list, city map, team rosters and per-activity server scores. Servers appear
 * both as ids and as positions in ServerList, and GetServerIndex and GetServerId convert between
 * the two. City ownership is stored as OwnServerIdx, where a negative value means no server holds
 * the city. Score queries merge ServerScoreDic across activities, while city queries read CityMap
 * and, for adjacency, the grid size of the current cross map. The join-team record is exposed only
 * while its version matches CityBattleVersion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CrossAccessor : DescObject
{
    public enum RaceStageStep
    {
        None,
        CompeteWaitStart,
        CompeteDoing,
        CompeteEnd,
        End,
    }

    public RaceStageStep CurStep = RaceStageStep.None;
    public long CompeteEndTime;
    public long EndTime;
    public bool IsInit = false;

    public bool IsRoleInfoInit;
    public bool IsSoloInfoInit;
    public bool IsCrossAtkBossInit;
    public bool IsCrossDefBossInit;
    public bool IsCrossChampionInit;

    public CrossMyServerInfo MyServerInfo = new CrossMyServerInfo();
    public List<int> ServerList = new List<int>();
    public CrossRoleInfo CrossRoleInfo = new CrossRoleInfo();
    public CrossSoloInfo CrossSoloInfo = new CrossSoloInfo();
    public CrossBossInfo CrossBossInfo = new CrossBossInfo();
    public CrossChampionInfo CrossChampionInfo = new CrossChampionInfo();

    public int CityBattleVersion;
    public long NextCrossCityBattleTime;
    public int CityBattleRoundOverNum;

    /// <summary>
    /// Backing field for MyJoinTeamInfo; read it through the property so that a record from another
    /// battle version is screened out.
    /// </summary>
    private CrossMyJoinTeamInfo mJoinTeamInfo = new CrossMyJoinTeamInfo();

    public int PersonalReward;
    public bool IsGetCrossReward;


    /// <summary>
    /// Keyed by GetTeamDicKey(city, team); each inner dictionary holds the players of one team.
    /// </summary>
    public Dictionary<int, Dictionary<int, CrossCityPlayer>> TeamPlayerDic = new Dictionary<int, Dictionary<int, CrossCityPlayer>>();
    public Dictionary<int, CrossCityItem> CityMap = new Dictionary<int, CrossCityItem>();
    public Dictionary<int, List<CrossCityMatchItem>> HistroyMatchList = new Dictionary<int, List<CrossCityMatchItem>>();

    /// <summary>
    /// Outer key is the activity and inner key is a server as stored in ServerList, mapping to that
    /// server's score; GetCrossStatisRankList and GetPlayerRewardPoint merge these.
    /// </summary>
    public Dictionary<CrossActivityType, Dictionary<int, int>> ServerScoreDic = new Dictionary<CrossActivityType, Dictionary<int, int>>();

    public long NextPullCrossStatisTime;
    public bool IsStatisInit;

    public CrossMyJoinTeamInfo MyJoinTeamInfo
    {
        get
        {
            // A join record whose PlayerTeamVersion differs from the current CityBattleVersion
            // belongs to another battle, so callers get a fresh empty record and the stored one is
            // left untouched.
            if (CityBattleVersion != mJoinTeamInfo.PlayerTeamVersion)
            {
                return new CrossMyJoinTeamInfo();
            }

            return mJoinTeamInfo;
        }

        set { mJoinTeamInfo = value; }
    }


    /// <summary>
    /// Builds one row per ServerList entry, in ServerList order and unsorted, taking that server's
    /// boss, champion and city scores from ServerScoreDic. An activity or server missing from the
    /// dictionary leaves that point at 0.
    /// </summary>
    public List<CrossServerRankItem> GetCrossStatisRankList()
    {
        var list = new List<CrossServerRankItem>();
        var bossDic = ServerScoreDic.ContainsKey(CrossActivityType.CrossBoss)
            ? ServerScoreDic[CrossActivityType.CrossBoss]
            : new Dictionary<int, int>();
        var championDic = ServerScoreDic.ContainsKey(CrossActivityType.CrossChampion)
            ? ServerScoreDic[CrossActivityType.CrossChampion]
            : new Dictionary<int, int>();
        var cityDic = ServerScoreDic.ContainsKey(CrossActivityType.CrossCity)
            ? ServerScoreDic[CrossActivityType.CrossCity]
            : new Dictionary<int, int>();
        for (var i = 0; i < ServerList.Count; i++)
        {
            var item = new CrossServerRankItem();
            item.ServerIdx = ServerList[i];
            if (bossDic.ContainsKey(item.ServerIdx)) item.PointBoss = bossDic[item.ServerIdx];
            if (championDic.ContainsKey(item.ServerIdx)) item.PointChampion = championDic[item.ServerIdx];
            if (cityDic.ContainsKey(item.ServerIdx)) item.PointCity = cityDic[item.ServerIdx];
            list.Add(item);
        }

        return list;
    }

    /// <summary>
    /// Linear search for the first position of serverId in ServerList; returns -1 when it is
    /// absent.
    /// </summary>
    public int GetServerIndex(int serverId)
    {
        for (var i = 0; i < ServerList.Count; i++)
        {
            if (serverId == ServerList[i])
            {
                return i;
            }
        }

        return -1;
    }

    public bool IsCityBattleEnd()
    {
        // True once the count of finished rounds reaches the configured maximum; CanChangeCityTeam
        // applies the same test.
        return CityBattleRoundOverNum >= GameConstUtils.max_city_battle_round_over;
    }

    /// <summary>
    /// Unknown city gives false. A city with a negative owner, held by no server, counts as an
    /// attack target for every server. Otherwise any server except the owner attacks.
    /// </summary>
    public bool IsAtkTeam(int cityIndex, int myServerId)
    {
        if (CityMap.ContainsKey(cityIndex))
        {
            var item = CityMap[cityIndex];
            var serverIdx = item.OwnServerIdx;
            if (serverIdx < 0) return true;
            return serverIdx != myServerId;
        }

        return false;
    }

    /// <summary>
    /// Fetches the hero for CrossRoleInfo.BaseHeroID and applies the bonuses in PromDic to it. An
    /// unknown id yields a default Hero without those bonuses.
    /// </summary>
    public Hero GetCrossHero()
    {
        var _hero = Hero.HeroFetcher.GetHeroByCopy(this.CrossRoleInfo.BaseHeroID);
        if (_hero == null)
            return new Hero();
        _hero.CrossProperties(this.CrossRoleInfo.PromDic);
        return _hero;
    }

    /// <summary>
    /// Packs city and team into one TeamPlayerDic key; for example, city 3 and team 2 give 302.
    /// Keys stay distinct only while teamIndex is below 100.
    /// </summary>
    public static int GetTeamDicKey(int cityIndex, int teamIndex)
    {
        return cityIndex * 100 + teamIndex;
    }

    public bool IsSelf(int cityIndex, int teamIndex, int posInTeam)
    {
        // With this version check, a join record from an earlier battle never matches any slot.
        if (MyJoinTeamInfo.PlayerTeamVersion != CityBattleVersion) return false;
        return MyJoinTeamInfo.CurJoinCity == cityIndex &&
               MyJoinTeamInfo.CurJoinTeamIndex == teamIndex &&
               MyJoinTeamInfo.CurPosInTeam == posInTeam;
    }

    /// <summary>
    /// Inverse of GetServerIndex. A negative index maps to the name_cross_city_npc constant, and an
    /// index past the end of ServerList gives 0.
    /// </summary>
    public int GetServerId(int serverIndex)
    {
        if (serverIndex < 0)
        {
            return GameConstUtils.name_cross_city_npc;
        }

        if (serverIndex < ServerList.Count)
            return ServerList[serverIndex];

        return 0;
    }

    public string GetServerNameByIdx(int serverIdx)
    {
        return ServerSetting.GetServerName(serverIdx);
    }

    /// <summary>
    /// Unknown city gives an empty string, an unowned city gives a fixed placeholder text, and
    /// otherwise the result is the owner's name from ServerSetting.
    /// </summary>
    public string GetCityOwnerName(int cityIndex)
    {
        if (!CityMap.ContainsKey(cityIndex))
        {
            return string.Empty;
        }

        var item = CityMap[cityIndex];
        if (item.OwnServerIdx < 0)
        {
            return "暂无";
        }

        return GetServerNameByIdx(item.OwnServerIdx);
    }

    /// <summary>
    /// Returns OwnServerIdx, or name_cross_city_npc when the city is unknown or has a negative
    /// owner.
    /// </summary>
    public int GetCityOwner(int cityIndex)
    {
        if (!CityMap.ContainsKey(cityIndex))
        {
            return GameConstUtils.name_cross_city_npc;
        }

        var item = CityMap[cityIndex];
        if (item.OwnServerIdx < 0)
        {
            return GameConstUtils.name_cross_city_npc;
        }

        return item.OwnServerIdx;
    }

    /// <summary>
    /// Applies the same two guards as GetCityOwner, both on the current owner, before returning
    /// LastOwnServerIdx.
    /// </summary>
    public int GetLastCityOwner(int cityIndex)
    {
        if (!CityMap.ContainsKey(cityIndex))
        {
            return GameConstUtils.name_cross_city_npc;
        }
        var item = CityMap[cityIndex];
        if (item.OwnServerIdx < 0)
        {
            return GameConstUtils.name_cross_city_npc;
        }
        return item.LastOwnServerIdx;
    }

    /// <summary>
    /// Returns null rather than a new item for an unknown city, so callers must check the result.
    /// </summary>
    public CrossCityItem GetCrossCityItem(int cityIndex)
    {
        if (!CityMap.ContainsKey(cityIndex))
        {
            return null;
        }

        return CityMap[cityIndex];
    }

    
    /// <summary>
    /// Maps a zero-based rank to its entry in array_cross_server_statis_score; ranks outside the
    /// array give 0.
    /// </summary>
    public static int GetServerStatisScore(int rank)
    {
        if (rank < 0 || rank >= GameConstUtils.array_cross_server_statis_score.Length) return 0;
        return GameConstUtils.array_cross_server_statis_score[rank];
    }

    /// <summary>
    /// Sums every activity's score per server and ranks serverId by how many servers have a
    /// strictly higher total. That rank is then turned into reward points, and tied servers share
    /// the average of the rank scores they span.
    /// </summary>
    public int GetPlayerRewardPoint(int serverId)
    {
        var totalPoint = new Dictionary<int, int>();
        foreach (var kv in ServerScoreDic)
        {
            var dic = kv.Value;
            foreach (var kValue in dic)
            {
                if (totalPoint.ContainsKey(kValue.Key))
                {
                    totalPoint[kValue.Key] += kValue.Value;
                }
                else
                {
                    totalPoint.Add(kValue.Key, kValue.Value);
                }
            }
        }

        // If serverId has no score at all, selfPoint stays 0 and the server is compared with the
        // others as if it had totalled 0.
        var selfPoint = 0;
        var challengerNum = 0;
        var queryNum = 0;
        if (totalPoint.ContainsKey(serverId))
        {
            selfPoint = totalPoint[serverId];
        }
        foreach (var kv in totalPoint)
        {
            if (kv.Value > selfPoint) challengerNum++;
            if (kv.Value == selfPoint) queryNum++;
        }

        // queryNum counts servers whose total equals selfPoint, normally including serverId
        // itself. It is 0 when serverId is absent and no server totals 0, and that case also takes
        // this branch, so no division happens.
        if (queryNum <= 1)
        {
            return GetServerStatisScore(challengerNum);
        }
        else
        {
            // Example: with totals A 10, B 7 and C 7, asking for B gives challengerNum 1 and
            // queryNum 2, so the result is (score[1] + score[2]) / 2 with integer division. Ranks
            // past the array end add nothing but still count in the divisor.
            var tPoint = 0;
            for (int i = challengerNum,
                maxNum = Mathf.Min(queryNum + challengerNum, GameConstUtils.array_cross_server_statis_score.Length);
                i < maxNum;
                i++)
            {
                tPoint += GameConstUtils.array_cross_server_statis_score[i];
            }

            return tPoint / queryNum;
        }
    }

    /// <summary>
    /// Checks, in order, that rounds remain and that NextCrossCityBattleTime is at least
    /// ratio_cross_city_join_cd ahead of the current timestamp. reason is assigned on every path
    /// and is empty on success.
    /// </summary>
    public bool CanChangeCityTeam(out string reason)
    {
        if (CityBattleRoundOverNum >= GameConstUtils.max_city_battle_round_over)
        {
            reason = "本届城战已全部结束";
            return false;
        }

        if (NextCrossCityBattleTime <
            AppTimer.CurTimeStampMsSecond + GameConstUtils.ratio_cross_city_join_cd)
        {
            reason = LobbyDialogue.GetDescStr("warn_cross_join_team");
            return false;
        }

        reason = string.Empty;
        return true;
    }

    /// <summary>
    /// A missing team yields a new empty dictionary that is not stored in TeamPlayerDic, so adding
    /// players to it changes nothing.
    /// </summary>
    public Dictionary<int, CrossCityPlayer> GetCrossTeamPlayers(int cityIndex, int teamIndex)
    {
        var key = GetTeamDicKey(cityIndex, teamIndex);
        if (TeamPlayerDic.ContainsKey(key))
        {
            return TeamPlayerDic[key];
        }

        return new Dictionary<int, CrossCityPlayer>();
    }

    /// <summary>
    /// Scans from the start for the index i whose band [array[i], array[i+1]) holds playerLevel.
    /// Any level not caught by an earlier band maps to the last index, and an empty array gives 0.
    /// </summary>
    public static int GetSoloAreaIndex(int playerLevel)
    {
        int[] array = GameConstUtils.array_cross_solo_level;
        for (int i = 0; i < array.Length; ++i)
        {
            if (i == array.Length - 1 || (playerLevel >= array[i] && playerLevel < array[i + 1]))
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Maps group indexes 0 to 4 to fixed labels; any other index gives an empty string.
    /// </summary>
    public static string GetCrossSoloGroup(int groupIndex, bool newLine = false)
    {
        string groupString = string.Empty;
        switch (groupIndex)
        {
            case 0:
                groupString = "大乘";
                break;
            case 1:
                groupString = "天仙";
                break;
            case 2:
                groupString = "真仙";
                break;
            case 3:
                groupString = "玄仙";
                break;
            case 4:
                groupString = "金仙";
                break;
            default:
                groupString = string.Empty;
                break;
        }
        if (newLine && groupString.Length > 0)
        {
            // Splits the label after its first character onto two lines; the length check keeps
            // Insert(1) away from an empty label.
            groupString = groupString.Insert(1, "\r\n");
        }
        return groupString;
    }

    /// <summary>
    /// A city is open to serverId if that server owns it or owns any city in CityMap among its
    /// GetNearestPos neighbours. An unknown cityId gives false.
    /// </summary>
    public bool IsServerCanOpen(int serverId, int cityId)
    {
        if (!CityMap.ContainsKey(cityId))
        {
            return false;
        }

        var ownerCity = CityMap[cityId];
        if (ownerCity.OwnServerIdx == serverId) return true;
        var around = GetNearestPos(cityId);
        for (int i = 0, length = around.Count; i < length; i++)
        {
            int pos = around[i];
            if (CityMap.ContainsKey(pos) && CityMap[pos].OwnServerIdx == serverId)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Lists neighbour indexes of a cell in a row-major grid of width Size[0] and Size[1] rows,
    /// taken from the cross map of the player's current server.
    /// </summary>
    public List<int> GetNearestPos(int pos)
    {
        var list = new List<int>();
        var crossMap =
            CrossMap.CrossMapFetcher.GetCrossMapByNoCopy(CrossGroup.GetCurCrossMapId(PlayerPrefsBridge.Instance.PlayerData.CurServerId));
        var posY = pos / crossMap.Size[0];
        // Cells in the first column, where pos is divisible by the width, get no left-hand
        // neighbours; with width 5, pos 7 adds 11, 6 and 1 here.
        if (pos % crossMap.Size[0] != 0)
        {
            list.Add(pos + crossMap.Size[0] - 1);
            list.Add(pos - 1);
            list.Add(pos - crossMap.Size[0] - 1);
        }

        // Cells in the last column get no right-hand neighbours; with width 5, pos 7 adds 8, 13
        // and 3 here.
        if ((pos + 1) % crossMap.Size[0] != 0)
        {
            list.Add(pos + 1);
            list.Add(pos + crossMap.Size[0] + 1);
            list.Add(pos - crossMap.Size[0] + 1);
        }

        // Straight vertical neighbours are added only when that row exists; with width 5 and 4
        // rows, pos 7 lies in row 1 and adds 12 and then 2.
        if (posY < crossMap.Size[1] - 1)
        {
            list.Add(pos + crossMap.Size[0]);
        }

        if (posY > 0)
        {
            list.Add(pos - crossMap.Size[0]);
        }

        return list;
    }
}
