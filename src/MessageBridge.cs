using System.Collections;
using System.Collections.Generic;
using System.IO;
using NetPacket;
using UnityEngine;

/// <summary>
/// The messages: C2S_X builds a request, S2C_X parses a reply and returns it. Before a reply's
/// handler runs, ApplyReply puts the reply's data into PlayerPrefsBridge.
/// </summary>
public class MessageBridge
{
    private static MessageBridge mInstance;

    /// <summary>
    /// Created on first use; every caller after that shares this one instance.
    /// </summary>
    public static MessageBridge Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MessageBridge();
            }
            return mInstance;
        }
    }

    /// <summary>Keeps in the player data what a reply carries of it.</summary>
    public void ApplyReply(NetCode_S code, BinaryReader ios)
    {
        // Each case reads the reply's fields in the order the server wrote them, and reading one
        // out of order shifts every field after it. A code with no case here leaves the stream
        // unread.
        switch (code)
        {
            case NetCode_S.SendPublicChat:
                ApplySendPublicChat(ios);
                break;
            case NetCode_S.EnterGame:
                ApplyEnterGame(ios);
                break;
            case NetCode_S.PullInfo:
                // S2C_PullInfo reads the type byte, so ApplyPullInfo starts at the data behind it.
                ApplyPullInfo(S2C_PullInfo(ios).Type, ios);
                break;
            case NetCode_S.PullRaceInfo:
                // S2C_PullRaceInfo reads the type byte here in the same way, before the race data.
                ApplyPullRaceInfo(S2C_PullRaceInfo(ios).Type, ios);
                break;
            case NetCode_S.PullEndlessInfo:
                ApplyEndlessInfo(ios);
                break;
            case NetCode_S.EndlessChallenge:
                ApplyEndlessChallenge(ios);
                break;
            case NetCode_S.PullEndlessRank:
                ApplyEndlessRank(ios);
                break;
            case NetCode_S.SetIcon:
                // The reply carries the icon now in use, and it replaces the local one.
                PlayerPrefsBridge.Instance.PlayerData.HeadIcon = S2C_SetIcon(ios).HeadIcon;
                break;
            case NetCode_S.GetBindPhoneReward:
                ApplyGetBindPhoneReward(ios);
                break;
            case NetCode_S.CaveLevelUp:
                ApplyCaveLevelUp(ios);
                break;
            case NetCode_S.ZazenStart:
                ApplyZazenStart(ios);
                break;
            case NetCode_S.RetreatStart:
                ApplyRetreatStart(ios);
                break;
            case NetCode_S.RetreatFinish:
                ApplyRetreatFinish(ios);
                break;
            case NetCode_S.SnapshotCareer:
                PlayerPrefsBridge.Instance.CareerAccessor.Init(S2C_SnapshotCareer(ios));
                break;
            case NetCode_S.PullGodhoodInfo:
                // Marked as initialised before the numbers are read. This reply carries only what
                // ReadGodhoodNums reads.
                PlayerPrefsBridge.Instance.GodhoodAccessor.IsGodhoodInit = true;
                ReadGodhoodNums(ios);
                break;
            case NetCode_S.PullReinInfo:
                ApplyPullReinInfo(S2C_PullReinInfo(ios));
                break;
            case NetCode_S.PullReinRank:
                ApplyPullReinRank(S2C_PullReinRank(ios));
                break;
            case NetCode_S.ReinGiveDiamond:
                // The reply's total replaces ReinDiamond; nothing is added to it.
                PlayerPrefsBridge.Instance.ReinAccessor.ReinDiamond = S2C_ReinGiveDiamond(ios).ReinDiamond;
                break;
            case NetCode_S.ReinTalentLevelUp:
                ApplyReinTalentLevelUp(S2C_ReinTalentLevelUp(ios));
                break;
            case NetCode_S.ReinTalentReset:
                ApplyReinTalentReset(S2C_ReinTalentReset(ios));
                break;
            case NetCode_S.PullCrossInfo:
                ApplyPullCrossInfo(ios);
                break;
            case NetCode_S.PullCrossStatis:
                ApplyPullCrossStatis(ios);
                break;
            case NetCode_S.SetCrossProm:
                // The diamonds left come first, as an Int32, ahead of the role info.
                PlayerPrefsBridge.Instance.PlayerData.Diamond = ios.ReadInt32();
                ApplyCrossRoleInfo(ios);
                PlayerPrefsBridge.Instance.RaiseSnapShot(PrefsSnapShotEventType.SnapshotCrossProm);
                break;
            case NetCode_S.SetCrossAssem:
                ApplyCrossRoleInfo(ios);
                break;
            case NetCode_S.SetCrossSpell:
                // The reply's spell list replaces the old list as a whole.
                PlayerPrefsBridge.Instance.CrossAccessor.CrossRoleInfo.SpellList = new List<int>(ReadBinaryTool.ReadArrayInt(ios));
                PlayerPrefsBridge.Instance.RaiseSnapShot(PrefsSnapShotEventType.SnapshotCrossSpell);
                break;
            case NetCode_S.PullCrossCityTeamers:
                ApplyCrossCityTeams(ios);
                break;
            case NetCode_S.CrossCityJoinTeam:
                // A join answers in the same layout as a teams pull and then also raises the
                // snapshot.
                ApplyCrossCityTeams(ios);
                PlayerPrefsBridge.Instance.RaiseSnapShot(PrefsSnapShotEventType.SnapshotCrossCityTeam);
                break;
            case NetCode_S.PullCrossCityBattle:
                ApplyCrossCityBattle(ios);
                break;
            case NetCode_S.PullCrossBossInfo:
                ApplyCrossBossInfo(ios);
                break;
            case NetCode_S.PullCrossBossRank:
                ApplyCrossBossRank(ios);
                break;
            case NetCode_S.PullCrossChampionInfo:
                ApplyCrossChampionInfo(ios);
                break;
            case NetCode_S.PullCrossChampionBattles:
                ApplyCrossChampionBattles(ios);
                break;
            case NetCode_S.PullCrossChild:
                ApplyCrossChild(ios);
                break;
            case NetCode_S.CrossChildChange:
                // S2C_CrossChildChange reads nothing, so the team and then a single status byte
                // follow at once.
                S2C_CrossChildChange(ios);
                ReadCrossChildTeam(ios);
                PlayerPrefsBridge.Instance.CrossChildAccessor.ChildStatus = (CrossChildAccessor.CrossChildStatus)ios.ReadByte();
                PlayerPrefsBridge.Instance.RaiseSnapShot(PrefsSnapShotEventType.SnapshotCrossChildExpedition);
                break;
            case NetCode_S.ExchangeGold:
                ApplyExchangeGold(ios);
                break;
            case NetCode_S.GetDailyCompensateIncome:
                ApplyDailyCompensateIncome(ios);
                break;
            case NetCode_S.BuyExp:
                ApplyBuyExp(ios);
                break;
            case NetCode_S.SetRaceChampionMsg:
                PlayerPrefsBridge.Instance.CompensateAccessor.RaceChampionMsg = NetUtils.ReadUTF(ios);
                break;
            case NetCode_S.PullKingRaceInfo:
                ApplyKingRaceInfo(ios);
                break;
            case NetCode_S.KingRaceEntryChallenge:
                // The battle data comes before the entry data, so EndPvpBattle runs before the new
                // entry info is stored.
                BattleMgr.Instance.EndPvpBattle(S2C_KingRaceEntryChallenge(ios).SimpleBattleData);
                ApplyKingRaceEntry(ios);
                break;
            case NetCode_S.PullKingRaceGradeGroup:
                ApplyKingRaceGradeTeam(ios);
                break;
            case NetCode_S.KingRaceGradeChallenge:
                // As with the entry challenge, the battle is ended before the grade data is read
                // and stored.
                BattleMgr.Instance.EndPvpBattle(S2C_KingRaceGradeChallenge(ios).SimpleBattleData);
                ApplyKingRaceGrade(ios);
                break;
            case NetCode_S.KingRaceSetProperty:
                PlayerPrefsBridge.Instance.KingRaceAccessor.PropertySession = ios.ReadInt32();
                break;
            case NetCode_S.PullKingRaceDoubleGroup:
                // The race's common fields come before the group team's data.
                PlayerPrefsBridge.Instance.KingRaceAccessor.ReadFrom(ios);
                ApplyKingRaceGroupTeam(ios);
                break;
            case NetCode_S.PullKingRaceDoubleGroupBattle:
                {
                    int team = ios.ReadByte();
                    Dictionary<int, KingRaceResultInfo> battles = ReadKingRaceBattles(ios);
                    // An empty result keeps whatever battles are already held for that team.
                    if (battles.Count > 0)
                    {
                        PlayerPrefsBridge.Instance.KingRaceAccessor.GroupRaceBattleDic[team] = battles;
                    }
                    break;
                }
            case NetCode_S.PullKingRaceDoubleKnockoutRound:
                ApplyKingRaceKnockoutRounds(ios);
                break;
            case NetCode_S.PullKingRaceDoubleKnockoutBattle:
                {
                    int round = ios.ReadByte();
                    // Unlike the group battles, a knockout round is always replaced, even by an
                    // empty set.
                    PlayerPrefsBridge.Instance.KingRaceAccessor.KnockoutBattleDic[round] = ReadKingRaceBattles(ios);
                    break;
                }
            case NetCode_S.PullKingRaceDoubleChampion:
                ApplyKingRaceChampions(ios);
                break;
            case NetCode_S.ChallengeSelf:
                ApplyChallengeSelf(ios);
                break;
            case NetCode_S.PullWorldCreator:
                // The first-open flag is read to move past it; it is not kept.
                S2C_PullWorldCreator(ios);
                PlayerPrefsBridge.Instance.WorldCreatorAccessor.ReadFrom(ios);
                ApplyCompanions(ios);
                break;
            case NetCode_S.WorldCreatorNewLand:
            case NetCode_S.WorldCreatorNewBuilding:
            case NetCode_S.WorldCreatorBuildingLevelUp:
            case NetCode_S.WorldCreatorDelete:
                PlayerPrefsBridge.Instance.WorldCreatorAccessor.ReadFrom(ios);
                // Only a new building's reply carries the companions after the world data.
                if (code == NetCode_S.WorldCreatorNewBuilding)
                {
                    ApplyCompanions(ios);
                }
                break;
            case NetCode_S.WorldCreatorExchange:
                // The resource and amount are read to move past them; the wealth totals follow the
                // world data.
                S2C_WorldCreatorExchange(ios);
                PlayerPrefsBridge.Instance.WorldCreatorAccessor.ReadFrom(ios);
                ReadWealth(ios);
                break;
            case NetCode_S.CreatorSageReward:
                S2C_CreatorSageReward(ios);
                PlayerPrefsBridge.Instance.WorldCreatorAccessor.ReadFrom(ios);
                ReadWealth(ios);
                break;
            case NetCode_S.CreatorSageLevelReward:
                // Wealth in the drops is added first. ReadWealth then sets the totals of the kinds
                // it lists, so for those kinds the totals win.
                ApplyDrops(S2C_CreatorSageLevelReward(ios).Drops);
                PlayerPrefsBridge.Instance.WorldCreatorAccessor.ReadFrom(ios);
                ReadWealth(ios);
                break;
            case NetCode_S.PullSagePointRank:
                // The ranking's items are parsed, but only the player's own rank is kept.
                PlayerPrefsBridge.Instance.WorldCreatorAccessor.SagePointRank = S2C_PullSagePointRank(ios).SelfRank;
                PlayerPrefsBridge.Instance.WorldCreatorAccessor.IsPullSagePointRank = true;
                break;
            case NetCode_S.PullCrossSageInfo:
                PlayerPrefsBridge.Instance.SageBossAccessor.ReadFrom(ios);
                PlayerPrefsBridge.Instance.SageBossAccessor.IsInit = true;
                break;
            case NetCode_S.EnterCrossSagePVE:
                // The damage is read to move past it; only the drops are applied.
                ApplyDrops(S2C_EnterCrossSagePVE(ios).Drops);
                PlayerPrefsBridge.Instance.SageBossAccessor.ReadFrom(ios);
                break;
            case NetCode_S.CrossSageBuyChallenge:
                PlayerPrefsBridge.Instance.SageBossAccessor.ReadFrom(ios);
                ReadWealth(ios);
                break;
            case NetCode_S.CrossSageReward:
                ApplyDrops(S2C_CrossSageReward(ios).Drops);
                PlayerPrefsBridge.Instance.SageBossAccessor.ReadFrom(ios);
                ReadWealth(ios);
                break;
            case NetCode_S.StartChildTravel:
                ReadChildTravel(ios);
                // The diamonds left follow the travel fields.
                PlayerPrefsBridge.Instance.PlayerData.Diamond = ios.ReadInt32();
                break;
            case NetCode_S.FinishChildTravel:
                ApplyFinishChildTravel(ios);
                break;
            case NetCode_S.AvatarDeveLopEndChoose:
                PlayerPrefsBridge.Instance.AvatarAccessor.ReadAvatarData(ios);
                // The develop data is dropped whichever choice was made.
                PlayerPrefsBridge.Instance.AvatarDevelopAccessor.DevelopAvatarData = null;
                break;
            case NetCode_S.EnterResMap:
                ReadResMap(ios);
                break;
            case NetCode_S.ResMapDice:
                // The dice value is read to move past it; the map state follows.
                S2C_ResMapDice(ios);
                ReadResMap(ios);
                break;
            case NetCode_S.CompanionVisit:
            case NetCode_S.CompanionVisitSelect:
                ApplyCompanions(ios);
                break;
            case NetCode_S.CompanionSensibility:
                ApplyCompanions(ios);
                // The item counts come after the companions.
                ReadItemNums(ios);
                break;
            case NetCode_S.CompanionAssem:
                ApplyDrops(S2C_CompanionAssem(ios).Drops);
                ApplyCompanions(ios);
                ReadWealth(ios);
                break;
            case NetCode_S.CompanionEventSearch:
                // The event count is read to move past it; it is not kept.
                S2C_CompanionEventSearch(ios);
                ApplyCompanions(ios);
                break;
            case NetCode_S.CompanionEventFinish:
                // The companion index is read to move past it; it is not kept.
                S2C_CompanionEventFinish(ios);
                ApplyCompanions(ios);
                ReadWealth(ios);
                ReadItemNums(ios);
                break;
            case NetCode_S.CompanionResReward:
                ApplyDrops(S2C_CompanionResReward(ios).Drops);
                ApplyCompanions(ios);
                break;
        }
    }

    /// <summary>The role's wealth after a request: each kind's total.</summary>
    private static void ReadWealth(BinaryReader ios)
    {
        // A byte count, then for each kind a type byte and an Int64 total.
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            // Arguments are evaluated left to right, so the type byte is read before its value.
            SetWealth((GamePlayer.WealthType)ios.ReadByte(), ios.ReadInt64());
        }
    }

    /// <summary>Sets the kind of wealth to the value, or adds the value to it.</summary>
    private static void SetWealth(GamePlayer.WealthType type, long value, bool add = false)
    {
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        // With add false the value replaces the field; with add true it is summed, so 100 gold
        // plus 50 gives 150. A kind with no case changes nothing.
        switch (type)
        {
            case GamePlayer.WealthType.Gold: player.Gold = (add ? player.Gold : 0) + value; break;
            // Diamond and SagePoint are int, so the long sum is cast and anything past int's range
            // wraps.
            case GamePlayer.WealthType.Diamond: player.Diamond = (int)((add ? player.Diamond : 0) + value); break;
            case GamePlayer.WealthType.Exp: player.CurLevelExp = (add ? player.CurLevelExp : 0) + value; break;
            case GamePlayer.WealthType.Potentail: player.Potential = (add ? player.Potential : 0) + value; break;
            case GamePlayer.WealthType.Nimbus: player.Nimbus = (add ? player.Nimbus : 0) + value; break;
            case GamePlayer.WealthType.CrossGold: player.CrossGold = (add ? player.CrossGold : 0) + value; break;
            case GamePlayer.WealthType.SagePoint: player.SagePoint = (int)((add ? player.SagePoint : 0) + value); break;
        }
        // Only Exp raises LevelUp. The event carries the stored level, which this method does not
        // change.
        if (type == GamePlayer.WealthType.Exp)
        {
            AppEvtMgr.Instance.Send(new EvtItemData(EvtType.LevelUp, string.Empty), player.Level);
        }
    }

    /// <summary>The companions: the visitors, requests and collection times, then the owned ones.</summary>
    private static void ApplyCompanions(BinaryReader ios)
    {
        // The companion state comes before the inventory in every reply that carries both.
        PlayerPrefsBridge.Instance.CompanionAccessor.ReadFrom(ios);
        PlayerPrefsBridge.Instance.CompanionAccessor.ReadFromInventory(ios);
    }

    /// <summary>The count held of each item a request used.</summary>
    private static void ReadItemNums(BinaryReader ios)
    {
        // A byte count, then for each item an Int32 index and an Int32 count.
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            // The call on the left runs before the right side, so the index is read before the
            // count. An item not held is added first, and the count replaces it.
            HeldItem(ios.ReadInt32()).CurNum = ios.ReadInt32();
        }
    }

    /// <summary>The item the player holds, added with none held when the player has none yet.</summary>
    private static Item HeldItem(int idx)
    {
        Item item = PlayerPrefsBridge.Instance.GetItemByIdx(idx);
        if (item == null)
        {
            // GetItemByCopy must return an item here, or setting CurNum throws.
            item = Item.ItemFetcher.GetItemByCopy(idx);
            // Starts at zero, so the caller's set or add gives the right count.
            item.CurNum = 0;
            PlayerPrefsBridge.Instance.PlayerData.ItemList.Add(item);
        }
        return item;
    }

    /// <summary>What the player got: wealth added to its values, goods to the inventories.</summary>
    private static void ApplyDrops(GoodsDrop[] drops)
    {
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        foreach (GoodsDrop drop in drops)
        {
            // Loot types with no case here are skipped.
            switch (drop.Type)
            {
                case Loot.LootType.Wealth:
                    // GoodsIdx names the wealth kind, and the amount is added to what is held.
                    SetWealth((GamePlayer.WealthType)drop.GoodsIdx, drop.Amount, true);
                    break;
                case Loot.LootType.Item:
                    // Adds to the held count; an item not held starts from zero.
                    HeldItem(drop.GoodsIdx).CurNum += drop.Amount;
                    break;
                case Loot.LootType.Spell:
                    // Each unit is a separate copy at level 1. An Amount of 0 or less adds none.
                    for (int i = 0; i < drop.Amount; i++)
                    {
                        Spell spell = LSpell.SpellFetcher.GetSpellByCopy(drop.GoodsIdx);
                        spell.CurLevel = 1;
                        player.SpellInventory.AddGoods(spell);
                    }
                    break;
                case Loot.LootType.Equip:
                    // One copy per unit, added at the end of the list; pets below work the same
                    // way.
                    for (int i = 0; i < drop.Amount; i++)
                    {
                        player.EquipInventory.Add(Equip.EquipFetcher.GetEquipByCopy(drop.GoodsIdx));
                    }
                    break;
                case Loot.LootType.Pet:
                    for (int i = 0; i < drop.Amount; i++)
                    {
                        player.PetInventory.Add(Pet.PetFetcher.GetPetByCopy(drop.GoodsIdx));
                    }
                    break;
            }
        }
    }

    /// <summary>The message sent, as the channel shows it: cached, and a world message counted.</summary>
    private void ApplySendPublicChat(BinaryReader ios)
    {
        var msg = new ChatMsg();
        msg.ReadForm(ios);
        ChatMsgAccessor chat = PlayerPrefsBridge.Instance.ChatMsgAccessor;
        chat.CacahMsg(msg);
        // Only world messages raise WorldChatCount.
        if (msg.ChannelType == ChannelType.World)
        {
            chat.WorldChatCount++;
        }
    }

    /// <summary>A pull's data after its type byte, kept in the accessor of that kind.</summary>
    private void ApplyPullInfo(PullInfoType type, BinaryReader ios)
    {
        // A type with no case reads nothing past its type byte.
        switch (type)
        {
            case PullInfoType.MailList:
                ApplyMailList(ios);
                break;
            case PullInfoType.NextPhoneRewardTime:
                PlayerPrefsBridge.Instance.PlayerData.NextPhoneRewardTime = ios.ReadInt64();
                break;
            case PullInfoType.GodhoodNums:
                ReadGodhoodNums(ios);
                break;
            case PullInfoType.CrossRoleInfo:
                ApplyCrossRoleInfo(ios);
                break;
            case PullInfoType.CrossSoloInfo:
                ApplyCrossSoloInfo(ios);
                break;
            case PullInfoType.CrossSoloPosList:
                // An Int16 count, then each position's player, read by ReadFromPos.
                PlayerPrefsBridge.Instance.CrossAccessor.CrossSoloInfo.SoloPosPlayer = ReadList<CrossPlayerItem>(ios.ReadInt16(), item => item.ReadFromPos(ios));
                break;
            case PullInfoType.ShopBuyInfo:
                PlayerPrefsBridge.Instance.ShopAccessor.ReadFrom(ios);
                break;
            case PullInfoType.DailyRefreshNum:
                {
                    GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
                    // Read in this order: exchanges done, income taken, next refresh time.
                    player.ExchangeGoldNum = ios.ReadInt32();
                    player.IsGetCompensateIncome = ios.ReadBoolean();
                    player.NextDailyRefreshTime = ios.ReadInt64();
                    break;
                }
            case PullInfoType.RaceChampionMsg:
                ApplyRaceChampionMsg(ios);
                break;
            case PullInfoType.DistributeDiamond:
                ApplyDistributeDiamond(ios);
                break;
            case PullInfoType.PVPResMapSectPoint:
                ApplyPVPResMapSectPoint(ios);
                break;
            case PullInfoType.LevelLimitInfo:
                PlayerPrefsBridge.Instance.LevelLimitAccessor.ReadFrom(ios);
                break;
            case PullInfoType.Festivity:
                ApplyFestivity(ios);
                break;
            case PullInfoType.FestivityWorldBoss:
                ApplyFestivityWorldBoss(ios);
                break;
            case PullInfoType.ChildDevelopInfo:
                PlayerPrefsBridge.Instance.ChildDevelopAccessor.ReadForm(ios);
                // Partner info follows only when this flag is true.
                if (ios.ReadBoolean())
                {
                    ReadPartnerInfo(ios);
                }
                break;
            case PullInfoType.ChildTravelInfo:
                // The travel fields come before the children in this reply.
                ReadChildTravel(ios);
                ReadChildren(ios);
                PlayerPrefsBridge.Instance.ChildAccessor.IsTravelInfoInit = true;
                break;
            case PullInfoType.Achievement:
                PlayerPrefsBridge.Instance.AchievementAccessor.ReadFrom(ios);
                break;
            case PullInfoType.CareerInfo:
                PlayerPrefsBridge.Instance.CareerAccessor.Init(S2C_SnapshotCareer(ios));
                break;
            case PullInfoType.PVPActivity:
                PlayerPrefsBridge.Instance.ActivityData.InitPVPAccessor(S2C_SnaphotPVPActivity(ios));
                break;
            case PullInfoType.GetSectNotice:
                ApplySectNotice(ios);
                break;
            case PullInfoType.GodhoodPlayerList:
                ApplyGodhoodPlayers(ios);
                break;
            case PullInfoType.AvatarData:
                PlayerPrefsBridge.Instance.AvatarAccessor.ReadAvatarData(ios);
                PlayerPrefsBridge.Instance.AvatarAccessor.IsAvatarInit = true;
                // Develop data follows only when flagged; otherwise any develop data held is
                // cleared.
                if (ios.ReadBoolean())
                {
                    PlayerPrefsBridge.Instance.AvatarDevelopAccessor.ReadForm(ios);
                }
                else
                {
                    PlayerPrefsBridge.Instance.AvatarDevelopAccessor.DevelopAvatarData = null;
                }
                break;
        }
    }

    private void ApplyCaveLevelUp(BinaryReader ios)
    {
        S2C_CaveLevelUp packet = S2C_CaveLevelUp(ios);
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        player.CaveLevel = packet.Level;
        // The reply's gold and diamonds replace the held values; nothing is subtracted here.
        player.Gold = packet.Gold;
        player.Diamond = packet.Diamond;
    }

    private void ApplyZazenStart(BinaryReader ios)
    {
        S2C_ZazenStart packet = S2C_ZazenStart(ios);
        PlayerPrefsBridge.Instance.PlayerData.ZazenStartTime = packet.StartTime;
        SetPillNum(packet.ItemIdx, packet.ItemNum);
    }

    /// <summary>The count left of the pill a start used; none was used when the player holds no such item.</summary>
    private static void SetPillNum(int idx, int num)
    {
        Item item = PlayerPrefsBridge.Instance.GetItemByIdx(idx);
        // Unlike HeldItem, an item not held is not added, and the count is dropped.
        if (item != null)
        {
            item.CurNum = num;
        }
    }

    private void ApplyRetreatStart(BinaryReader ios)
    {
        S2C_RetreatStart packet = S2C_RetreatStart(ios);
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        player.RetreatStartTime = packet.StartTime;
        player.RetreatEndTime = packet.EndTime;
        SetPillNum(packet.ItemIdx, packet.ItemNum);
    }

    /// <summary>The retreat is over; a breakthrough brings the new level's data.</summary>
    private void ApplyRetreatFinish(BinaryReader ios)
    {
        // IsSuccess is not used here: level and exp are written either way, and both retreat times
        // are cleared.
        S2C_RetreatFinish packet = S2C_RetreatFinish(ios);
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        player.RetreatStartTime = 0;
        player.RetreatEndTime = 0;
        player.Level = packet.Level;
        player.CurLevelExp = packet.Exp;
        player.Hero.SetLevel(packet.Level);
        AppEvtMgr.Instance.Send(new EvtItemData(EvtType.LevelUp, string.Empty), player.Level);
    }

    /// <summary>The holders of each god position and when they may be pulled again.</summary>
    private void ReadGodhoodNums(BinaryReader ios)
    {
        GodhoodAccessor godhood = PlayerPrefsBridge.Instance.GodhoodAccessor;
        godhood.NextGetNumsTime = ios.ReadInt64();
        // A new map on each read, so positions missing from the reply are gone.
        godhood.GodhoodNums = new Dictionary<int, int>();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            // The key is read before the value; a repeated key keeps the last value.
            godhood.GodhoodNums[ios.ReadInt32()] = ios.ReadInt32();
        }
    }

    /// <summary>The notice of the role's sect: who set it, when, and what it says; it may be pulled again after FreshCD.</summary>
    private static void ApplySectNotice(BinaryReader ios)
    {
        SectNoticeAccessor notice = PlayerPrefsBridge.Instance.SectNoticeAccessor;
        notice.PlayerName = NetUtils.ReadUTF(ios);
        notice.SetTime = ios.ReadInt64();
        notice.Content = NetUtils.ReadUTF(ios);
        // The next pull time comes from the local clock plus FreshCD, not from the reply.
        notice.NextFreshTime = AppTimer.CurTimeStampMsSecond + SectNoticeAccessor.FreshCD;
    }

    /// <summary>The seats of one god position (its God record first): a byte count, then each seat's holder.</summary>
    private static void ApplyGodhoodPlayers(BinaryReader ios)
    {
        int godIdx = ios.ReadInt32();
        // Replaces only this position's list; other positions keep theirs.
        PlayerPrefsBridge.Instance.GodhoodAccessor.GodhoodInfos[godIdx] = ReadList<GodhoodPlayer>(ios.ReadByte(), player => player.ReadFrom(ios));
    }

    /// <summary>The partners and the visits (PartnerAccessor), then the disciples they brought.</summary>
    private void ReadPartnerInfo(BinaryReader ios)
    {
        PlayerPrefsBridge.Instance.PartnerAccessor.Read(ios);
        PlayerPrefsBridge.Instance.PartnerAccessor.IsInit = true;
        // The children come right after the partner data in the stream.
        ReadChildren(ios);
    }

    /// <summary>The developed disciples, by their Child record.</summary>
    private static void ReadChildren(BinaryReader ios)
    {
        // Rebuilt and swapped in as a whole, so children missing from the reply are dropped.
        var children = new Dictionary<int, ChildData>();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            // This Int32 is the Child record's index, which comes before the child's own fields.
            var child = new ChildData(Child.ChildFetcher.GetChildByCopy(ios.ReadInt32()));
            child.ReadFrom(ios);
            // Keyed by the Idx the record holds after ReadFrom; a repeated Idx keeps the last.
            children[child.Idx] = child;
        }
        PlayerPrefsBridge.Instance.ChildAccessor.ChildDic = children;
    }

    /// <summary>The ally expedition: when it can be finished (0 for none), whether it was paid, and its income a minute.</summary>
    private static void ReadChildTravel(BinaryReader ios)
    {
        ChildAccessor child = PlayerPrefsBridge.Instance.ChildAccessor;
        child.TravelStartTime = ios.ReadInt64();
        child.TravelCostDiamond = ios.ReadBoolean();
        child.TravelIncomeExp = ios.ReadInt32();
        child.TravelIncomPotential = ios.ReadInt32();
    }

    /// <summary>The expedition is over: what it gave is added and none runs.</summary>
    private void ApplyFinishChildTravel(BinaryReader ios)
    {
        S2C_FinishChildTravel packet = S2C_FinishChildTravel(ios);
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        // Added to what is held, not replaced; TravelStartTime 0 then marks that none runs.
        player.CurLevelExp += packet.Exp;
        player.Potential += packet.Potential;
        PlayerPrefsBridge.Instance.ChildAccessor.TravelStartTime = 0L;
        AppEvtMgr.Instance.Send(new EvtItemData(EvtType.LevelUp, string.Empty), player.Level);
    }

    /// <summary>The resource map: today's entries, the place reached and the event met there.</summary>
    private static void ReadResMap(BinaryReader ios)
    {
        ActivityAccessor activity = PlayerPrefsBridge.Instance.ActivityData;
        activity.resMapNum = ios.ReadInt32();
        activity.resMapMoveIndex = ios.ReadInt32();
        activity.resMapEvent = ios.ReadInt32();
    }

    /// <summary>
    /// A race pull after its type byte: the race's stage, sessions, times, days and rounds; the
    /// role's own sect race standing when it was asked for; then the kind's data.
    /// </summary>
    private void ApplyPullRaceInfo(RaceInfoType type, BinaryReader ios)
    {
        RaceAccessor race = PlayerPrefsBridge.Instance.RaceAccessor;
        // This header is read for every type, ahead of the optional standing and the type's data.
        race.CurStage = (RaceStage)ios.ReadByte();
        race.SectSessionNum = ios.ReadInt32();
        race.BreakoutSessionNum = ios.ReadInt32();
        race.EightRaceSession = ios.ReadInt32();
        race.SectRaceBattleEndTime = ios.ReadInt64();
        race.SectRaceEndTime = ios.ReadInt64();
        race.BreakoutBattleDay = ios.ReadByte();
        race.BreakoutTodayBattleRound = ios.ReadByte();
        race.EightRaceDay = ios.ReadByte();
        race.EightTodayBattleRound = ios.ReadByte();
        // Present only when the request set needSelfInfo; otherwise the three fields are not sent
        // and the old ones stay.
        if (ios.ReadBoolean())
        {
            race.SectChallengeNum = ios.ReadInt32();
            race.Point = ios.ReadInt32();
            race.RankNum = ios.ReadInt32();
        }
        // A type with no case reads only the header.
        switch (type)
        {
            case RaceInfoType.RaceSectPos:
                race.RaceSectPosList = ReadList<NetRankBotting.RankItem>(ios.ReadInt16(), item => item.ReadFrom(ios));
                break;
            case RaceInfoType.RaceSectPointRank:
                race.RaceSectPointList = ReadList<NetRankBotting.RankItem>(ios.ReadInt16(), item => item.ReadFrom(ios));
                break;
            case RaceInfoType.RaceSectEndRank:
                race.RaceSectEndList = ReadList<NetRankBotting.RankItem>(ios.ReadInt16(), item => item.ReadFrom(ios));
                break;
            case RaceInfoType.RaceBreakout:
                race.BreakoutGroupDic = new Dictionary<int, RaceBreakoutGroup>();
                int count = ios.ReadByte();
                for (int i = 0; i < count; i++)
                {
                    var group = new RaceBreakoutGroup();
                    group.ReadFrom(ios);
                    race.BreakoutGroupDic[group.GroupNum] = group;
                    // After each group comes a byte count of rounds, each round with its own
                    // history list.
                    int rounds = ios.ReadByte();
                    for (int round = 0; round < rounds; round++)
                    {
                        // Round numbers count from 0 in the order of the reply.
                        race.SetGroupHistory(group.GroupNum, round, ReadList<RaceBreakoutGroup.BreakoutHistory>(ios.ReadByte(), history => history.ReadFrom(ios)));
                    }
                }
                break;
            case RaceInfoType.RaceBreakoutEndWinner:
                race.BreakoutEndList = new Dictionary<int, NetRankBotting.RankItem>();
                int groups = ios.ReadInt16();
                for (int i = 0; i < groups; i++)
                {
                    var winner = new NetRankBotting.RankItem();
                    // The key Int32 is read first. The winner is stored, then filled in place by
                    // ReadFrom.
                    race.BreakoutEndList[ios.ReadInt32()] = winner;
                    winner.ReadFrom(ios);
                }
                break;
            case RaceInfoType.EightRaceEndWinner:
                race.EightPlayerList = ReadList<EightPlayer>(ios.ReadByte(), player => player.ReadFrom(ios));
                // Cleared first, so a reply without a champion leaves none.
                race.EightRaceChampion = null;
                if (ios.ReadBoolean())
                {
                    race.EightRaceChampion = new NetRankBotting.OtherRoleInfo();
                    race.EightRaceChampion.Name = NetUtils.ReadUTF(ios);
                    race.EightRaceChampion.Sect = (Sect.SectType)ios.ReadByte();
                    race.EightRaceChampion.Level = ios.ReadInt16();
                }
                break;
        }
    }

    /// <summary>The mailbox: an Int16 count, then each mail; the ones not opened are the new ones.</summary>
    private void ApplyMailList(BinaryReader ios)
    {
        MailAccessor accessor = PlayerPrefsBridge.Instance.MailAccessor;
        // An Int16 count; zero or a negative count leaves both lists empty.
        accessor.MailAmount = ios.ReadInt16();
        accessor.MailList = new List<Mail>();
        accessor.NewMailList = new List<int>();
        for (int i = 0; i < accessor.MailAmount; i++)
        {
            var mail = new Mail();
            mail.ReadFrom(ios);
            accessor.MailList.Add(mail);
            if (!mail.IsOpened)
            {
                accessor.NewMailList.Add(mail.MailId);
            }
        }
        // The flag reflects only the unopened mails in this reply.
        accessor.IsHaveNewMail = accessor.NewMailList.Count > 0;
        accessor.Inited = true;
    }

    private void ApplyGetBindPhoneReward(BinaryReader ios)
    {
        S2C_GetBindPhoneReward packet = S2C_GetBindPhoneReward(ios);
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        // Diamonds and gold are added; the next reward time replaces the old one.
        player.Diamond += packet.Diamond;
        player.Gold += packet.Gold;
        player.NextPhoneRewardTime = packet.NextPhoneRewardTime;
    }

    private void ApplyPullReinInfo(S2C_PullReinInfo packet)
    {
        ReinAccessor rein = PlayerPrefsBridge.Instance.ReinAccessor;
        rein.ReinSect = packet.ReinSect;
        rein.ReinLevel = packet.ReinLevel;
        rein.ReinDiamond = packet.ReinDiamond;
        rein.ReinPoint = packet.ReinPoint;
        rein.ReinConsume = packet.ReinConsume;
        rein.ReinTime = packet.ReinTime;
        rein.ReinUid = packet.ReinUid;
        rein.ReinRank = packet.ReinRank;
        rein.ReinProgressDic = packet.ReinProgressDic;
        rein.ReinTalentDic = packet.ReinTalentDic;
        rein.IsInit = true;
    }

    private void ApplyPullReinRank(S2C_PullReinRank packet)
    {
        ReinAccessor rein = PlayerPrefsBridge.Instance.ReinAccessor;
        rein.ReinRank = packet.ReinRank;
        rein.NextPullRankTime = packet.NextPullRankTime;
        rein.ReginRankItems = packet.RankItems;
    }

    private void ApplyReinTalentLevelUp(S2C_ReinTalentLevelUp packet)
    {
        ReinAccessor rein = PlayerPrefsBridge.Instance.ReinAccessor;
        // Only the talent named in the reply changes.
        rein.ReinTalentDic[packet.TalentIdx] = packet.Level;
        rein.ReinPoint = packet.ReinPoint;
        rein.ReinConsume = packet.ReinConsume;
        // Potential becomes the reply's total; it is not added.
        PlayerPrefsBridge.Instance.PlayerData.Potential = packet.Potential;
    }

    private void ApplyReinTalentReset(S2C_ReinTalentReset packet)
    {
        ReinAccessor rein = PlayerPrefsBridge.Instance.ReinAccessor;
        // Every talent level is dropped, and diamonds become the reply's total.
        rein.ReinTalentDic.Clear();
        rein.ReinPoint = packet.ReinPoint;
        rein.ReinConsume = packet.ReinConsume;
        PlayerPrefsBridge.Instance.PlayerData.Diamond = packet.Diamond;
    }

    /// <summary>
    /// The war's state: whether the role has set up its war player, the stage and its times, this
    /// server's standing, the group's servers, then the role's war merit and title; the full info
    /// adds the map's cities.
    /// </summary>
    private void ApplyPullCrossInfo(BinaryReader ios)
    {
        CrossAccessor cross = PlayerPrefsBridge.Instance.CrossAccessor;
        // Only the set-up flag is read here, and it is not kept.
        S2C_PullCrossInfo(ios);
        cross.CurStep = (CrossAccessor.RaceStageStep)ios.ReadByte();
        cross.CompeteEndTime = ios.ReadInt64();
        cross.EndTime = ios.ReadInt64();
        cross.MyServerInfo.ReadFrom(ios);
        cross.ServerList = new List<int>(ReadBinaryTool.ReadArrayInt(ios));
        // Marked as initialised before the war merit, the title and the cities are read.
        cross.IsInit = true;
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        player.CrossGold = ios.ReadInt64();
        player.CrossTitle = ios.ReadInt32();
        if (ios.ReadBoolean())
        {
            ApplyCrossCities(ios);
        }
        // The snapshot goes out after every field, cities included, is stored.
        PlayerPrefsBridge.Instance.RaiseSnapShot(PrefsSnapShotEventType.SnapshotCrossGold);
    }

    /// <summary>When to pull again, then each activity's score of each server.</summary>
    private void ApplyPullCrossStatis(BinaryReader ios)
    {
        CrossAccessor cross = PlayerPrefsBridge.Instance.CrossAccessor;
        cross.NextPullCrossStatisTime = ios.ReadInt64();
        // Rebuilt on each pull, so activities missing from the reply are gone.
        cross.ServerScoreDic = new Dictionary<CrossActivityType, Dictionary<int, int>>();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            var scores = new Dictionary<int, int>();
            // The activity byte comes before that activity's server count.
            cross.ServerScoreDic[(CrossActivityType)ios.ReadByte()] = scores;
            int serverCount = ios.ReadByte();
            for (int j = 0; j < serverCount; j++)
            {
                // The server index is read before its score.
                scores[ios.ReadInt32()] = ios.ReadInt32();
            }
        }
        cross.IsStatisInit = true;
    }

    private void ApplyCrossRoleInfo(BinaryReader ios)
    {
        CrossAccessor cross = PlayerPrefsBridge.Instance.CrossAccessor;
        cross.CrossRoleInfo.ReadFrom(ios);
        cross.IsRoleInfoInit = true;
    }

    /// <summary>
    /// The city battles' version, next time and rounds over, each city by index, then the
    /// player's team. A new version (a round fought) drops the teams and reports of the last.
    /// </summary>
    private void ApplyCrossCities(BinaryReader ios)
    {
        CrossAccessor cross = PlayerPrefsBridge.Instance.CrossAccessor;
        int version = ios.ReadInt32();
        // Compared before CityBattleVersion is overwritten. The same version again keeps the
        // cached teams and reports.
        if (version != cross.CityBattleVersion)
        {
            cross.TeamPlayerDic.Clear();
            cross.HistroyMatchList.Clear();
        }
        cross.CityBattleVersion = version;
        cross.NextCrossCityBattleTime = ios.ReadInt64();
        cross.CityBattleRoundOverNum = ios.ReadByte();
        // The city map is rebuilt every time, whatever the version.
        cross.CityMap.Clear();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            int city = ios.ReadByte();
            var item = new CrossCityItem();
            item.ReadFrom(ios);
            cross.CityMap[city] = item;
        }
        // The player's team closes the city data.
        ReadCrossJoinTeam(ios);
    }

    private static void ReadCrossJoinTeam(BinaryReader ios)
    {
        var info = new CrossMyJoinTeamInfo();
        info.ReadFrom(ios);
        PlayerPrefsBridge.Instance.CrossAccessor.MyJoinTeamInfo = info;
    }

    /// <summary>A city's teams of the player's side, their members by seat, then the player's team.</summary>
    private void ApplyCrossCityTeams(BinaryReader ios)
    {
        CrossAccessor cross = PlayerPrefsBridge.Instance.CrossAccessor;
        // In this reply the city is an Int16.
        int city = ios.ReadInt16();
        int teams = ios.ReadByte();
        for (int t = 0; t < teams; t++)
        {
            var players = new Dictionary<int, CrossCityPlayer>();
            int count = ios.ReadByte();
            for (int i = 0; i < count; i++)
            {
                int seat = ios.ReadByte();
                var player = new CrossCityPlayer();
                player.ReadFrom(ios);
                players[seat] = player;
            }
            // The team number in the key is the team's place in the reply, from 0. Teams not sent
            // keep their old entries.
            cross.TeamPlayerDic[CrossAccessor.GetTeamDicKey(city, t)] = players;
        }
        ReadCrossJoinTeam(ios);
    }

    /// <summary>A city's matches, each followed by its fights' replays.</summary>
    private void ApplyCrossCityBattle(BinaryReader ios)
    {
        int city = ios.ReadInt16();
        var matches = new List<CrossCityMatchItem>();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            var match = new CrossCityMatchItem();
            match.ReadFrom(ios);
            // Each match's replays follow it at once, one for each BattleItemList entry, in that
            // order.
            AddPulledBattles(match.BattleItemList.ConvertAll(battle => battle.BattleIdx), ios);
            matches.Add(match);
        }
        // Replaces only this city's matches.
        PlayerPrefsBridge.Instance.CrossAccessor.HistroyMatchList[city] = matches;
    }

    /// <summary>Each fight handed to BattleMgr for its replay: whether the left side won, both sides' names.</summary>
    private static void AddPulledBattles(List<int> battleIdxs, BinaryReader ios)
    {
        // The stream has no count of its own: one record is read for each index, so the list must
        // match what the server sent.
        foreach (int battleIdx in battleIdxs)
        {
            var battle = new BattleSaveItem();
            battle.BattleIdx = battleIdx;
            battle.IsChallengerWin = ios.ReadBoolean();
            battle.ChallengerName = NetUtils.ReadUTF(ios);
            battle.DefierName = NetUtils.ReadUTF(ios);
            BattleMgr.Instance.AddPulledBattle(battle);
        }
    }

    /// <summary>
    /// count comes from the caller's read; zero or a negative count gives an empty list. Each item
    /// is a new T filled in place by read.
    /// </summary>
    private static List<T> ReadList<T>(int count, System.Action<T> read) where T : new()
    {
        var list = new List<T>();
        for (int i = 0; i < count; i++)
        {
            var item = new T();
            read(item);
            list.Add(item);
        }
        return list;
    }

    /// <summary>One boss's times (its next change, out, gone, the end of both), the player's fights and damage or rounds held.</summary>
    private void ApplyCrossBossInfo(BinaryReader ios)
    {
        CrossAccessor cross = PlayerPrefsBridge.Instance.CrossAccessor;
        CrossBossInfo boss = cross.CrossBossInfo;
        // The fields are read in one fixed order whatever the flag; the flag only picks which
        // fields they go to.
        bool isAtkBoss = ios.ReadBoolean();
        long freshTime = ios.ReadInt64();
        long startTime = ios.ReadInt64();
        long endTime = ios.ReadInt64();
        // This end time is shared by both bosses.
        boss.CrossBossBattleEndTime = ios.ReadInt64();
        int battleNum = ios.ReadInt32();
        // Damage for the attack boss, rounds held for the defend boss.
        int value = ios.ReadInt32();
        if (isAtkBoss)
        {
            boss.NextAtkBossFreshTime = freshTime;
            boss.AtkBossStartTime = startTime;
            boss.AtkBossEndTime = endTime;
            boss.AtkBossBattleNum = battleNum;
            boss.AtkBossDamage = value;
            cross.IsCrossAtkBossInit = true;
        }
        else
        {
            boss.NextDefBossFreshTime = freshTime;
            boss.DefBossStartTime = startTime;
            boss.DefBossEndTime = endTime;
            boss.DefBossBattleNum = battleNum;
            boss.DefBossRound = value;
            cross.IsCrossDefBossInit = true;
        }
    }

    /// <summary>One boss's ranking: when to pull it again, each server's score, the players and the player's place.</summary>
    private void ApplyCrossBossRank(BinaryReader ios)
    {
        CrossBossInfo boss = PlayerPrefsBridge.Instance.CrossAccessor.CrossBossInfo;
        // As in ApplyCrossBossInfo, the read order is fixed and the flag only chooses the target
        // fields.
        bool isAtkBoss = ios.ReadBoolean();
        long next = ios.ReadInt64();
        var scores = new Dictionary<int, int>();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            scores[ios.ReadInt32()] = ios.ReadInt32();
        }
        List<CrossPlayerItem> players = ReadList<CrossPlayerItem>(ios.ReadInt16(), item => item.ReadFromRank(ios));
        // The damage rank or the defend rank, depending on the flag.
        int rank = ios.ReadInt32();
        if (isAtkBoss)
        {
            boss.NextPullAtkBossRank = next;
            boss.AtkServerScoreDic = scores;
            boss.AtkBossPlayerRank = players;
            boss.DamageRank = rank;
        }
        else
        {
            boss.NextPullDefBossRank = next;
            boss.DefServerScoreDic = scores;
            boss.DefBossPlayerRank = players;
            boss.DefendRank = rank;
        }
    }

    /// <summary>The rounds fought, the next round's times, the latest round, each server's champion by server.</summary>
    private void ApplyCrossChampionInfo(BinaryReader ios)
    {
        CrossAccessor cross = PlayerPrefsBridge.Instance.CrossAccessor;
        CrossChampionInfo info = cross.CrossChampionInfo;
        info.BattleOverDayNum = ios.ReadByte();
        info.NextBattleTime = ios.ReadInt64();
        info.TodayBattleRound = ios.ReadByte();
        info.NextBattleStartTime = ios.ReadInt64();
        info.NextBattleEndTime = ios.ReadInt64();
        // Cleared first. Champions are keyed by ServerIdx, and a repeated server keeps the last.
        info.PlayerDic.Clear();
        foreach (CrossPlayerItem champion in ReadList<CrossPlayerItem>(ios.ReadByte(), item => item.ReadFromAreaChampoin(ios)))
        {
            info.PlayerDic[champion.ServerIdx] = champion;
        }
        cross.IsCrossChampionInit = true;
    }

    /// <summary>A round's bouts by match and bout, then their replays.</summary>
    private void ApplyCrossChampionBattles(BinaryReader ios)
    {
        CrossChampionInfo info = PlayerPrefsBridge.Instance.CrossAccessor.CrossChampionInfo;
        int round = ios.ReadByte();
        var battleIdxs = new List<int>();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            // Arguments are read left to right: the match byte, then the bout byte.
            int key = CrossChampionInfo.GetBattleKey(round, ios.ReadByte(), ios.ReadByte());
            var battle = new CrossChampionBattleItem();
            battle.ReadFrom(ios);
            info.BattleHistoryDic[key] = battle;
            battleIdxs.Add(battle.BattleIdx);
        }
        // All the bouts come first, then their replays as one block in the same order.
        AddPulledBattles(battleIdxs, ios);
    }

    /// <summary>
    /// The stage and its ends, the expedition (slots, floor, revives, status, place), the floor
    /// ranking, then the knockout: grade, fights, score, group, next battle, and the group's
    /// seats and fights when the player has one.
    /// </summary>
    private void ApplyCrossChild(BinaryReader ios)
    {
        CrossChildAccessor child = PlayerPrefsBridge.Instance.CrossChildAccessor;
        child.CurStage = (CrossChildAccessor.CrossChildStage)ios.ReadByte();
        child.ExpeditionEndTime = ios.ReadInt64();
        child.KnockoutEndTime = ios.ReadInt64();
        // The team sits between the end times and the tower floor.
        ReadCrossChildTeam(ios);
        child.ChildExpeditionTower = ios.ReadInt16();
        child.ChildReviveNum = ios.ReadByte();
        child.ChildStatus = (CrossChildAccessor.CrossChildStatus)ios.ReadByte();
        child.SelfRank = ios.ReadInt32();
        child.CrossChildRankList = ReadList<CrossPlayerItem>(ios.ReadInt16(), item => item.ReadFromRank(ios));
        child.KnockoutGradeIndex = ios.ReadInt32();
        child.KnockoutBattleNum = ios.ReadInt32();
        child.MyKnockoutScore = ios.ReadInt32();
        child.MyKnockoutTeam = ios.ReadInt32();
        child.KnockoutNextBattleTime = ios.ReadInt64();
        // Runs whether or not a group follows.
        child.ResetBreakoutPlayers();
        if (ios.ReadBoolean())
        {
            // The grade and team read above must come first, because this key is built from them.
            int key = CrossChildAccessor.GetGroupKey(child.KnockoutGradeIndex, child.MyKnockoutTeam);
            var group = new CrossChildGroup();
            group.ReadFrom(ios);
            child.BreakoutPlayerDic[key] = group;
            List<CrossChildBattleItem> reports = ReadList<CrossChildBattleItem>(ios.ReadByte(), report => report.ReadFrom(ios));
            // The reports' replays follow the whole report list, one for each report.
            AddPulledBattles(reports.ConvertAll(report => report.BattleIdx), ios);
            child.BattleReportDic[key] = reports;
        }
        child.IsInit = true;
    }

    /// <summary>The expedition's children by slot.</summary>
    private static void ReadCrossChildTeam(BinaryReader ios)
    {
        var team = new Dictionary<int, ChildTowerData>();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            int slot = ios.ReadByte();
            var data = new ChildTowerData();
            data.ReadFrom(ios);
            team[slot] = data;
        }
        // Replaces the team as a whole; slots missing from the reply end up empty.
        PlayerPrefsBridge.Instance.CrossChildAccessor.ChildTeamDic = team;
    }

    /// <summary>The solo stage and its times, the player's challenges, points and place, the ranking and each area's best.</summary>
    private void ApplyCrossSoloInfo(BinaryReader ios)
    {
        CrossAccessor cross = PlayerPrefsBridge.Instance.CrossAccessor;
        CrossSoloInfo solo = cross.CrossSoloInfo;
        solo.CurSoloStage = (CrossSoloInfo.CrossSoloStage)ios.ReadByte();
        solo.CrossSoloBattleStartTime = ios.ReadInt64();
        solo.CrossSoloBattleEndTime = ios.ReadInt64();
        solo.CrossSoloRewardStartTime = ios.ReadInt64();
        solo.CrossSoloRewardEndTime = ios.ReadInt64();
        solo.SoloChallengeNum = ios.ReadInt32();
        solo.CurPoint = ios.ReadInt32();
        // CurPointRank is an Int64 on the wire, unlike the Int32 fields around it.
        solo.CurPointRank = ios.ReadInt64();
        solo.CrossSoloPoint = ios.ReadInt32();
        solo.SoloRankList = ReadList<CrossPlayerItem>(ios.ReadInt16(), item => item.ReadFromRank(ios));
        solo.SoloAreaChampoin = ReadList<CrossPlayerItem>(ios.ReadByte(), item => item.ReadFromAreaChampoin(ios));
        cross.IsSoloInfoInit = true;
    }

    /// <summary>When to pull again, the diamonds due and the quota, when they may be taken, whether they were and whether they can be.</summary>
    private static void ApplyDistributeDiamond(BinaryReader ios)
    {
        CompensateAccessor accessor = PlayerPrefsBridge.Instance.CompensateAccessor;
        accessor.NextFreshTime = ios.ReadInt64();
        // DistributeDiamond is an Int64, while AccumulateDiamond is an Int32.
        accessor.DistributeDiamond = ios.ReadInt64();
        accessor.AccumulateDiamond = ios.ReadInt32();
        accessor.StartGetRewardTime = ios.ReadInt64();
        accessor.EndGetRewardTime = ios.ReadInt64();
        accessor.IsGetDistributeDiamond = ios.ReadBoolean();
        accessor.CanGetDiamond = ios.ReadBoolean();
        accessor.IsDistributeInit = true;
    }

    /// <summary>Each sect's points in the sect battle, then the player's entries and points, the session and the last rewarded one.</summary>
    private static void ApplyPVPResMapSectPoint(BinaryReader ios)
    {
        ActivityAccessor activity = PlayerPrefsBridge.Instance.ActivityData;
        activity.pvpResSectPoint = new List<int>(ReadBinaryTool.ReadArrayInt(ios));
        activity.pvpResMapNum = ios.ReadInt32();
        activity.pvpResMapPoint = ios.ReadInt32();
        activity.pvpResMapSession = ios.ReadInt32();
        activity.pvpResMapRewardSession = ios.ReadInt32();
        // The refresh time is reset locally after the fields are stored.
        activity.ResetPVPResSectFreshTime();
    }

    /// <summary>The champion (a blank one, sect None, when there is none), his notice and whether his insight was bought today.</summary>
    private void ApplyRaceChampionMsg(BinaryReader ios)
    {
        CompensateAccessor accessor = PlayerPrefsBridge.Instance.CompensateAccessor;
        var champion = new NetRankBotting.OtherRoleInfo();
        champion.Name = NetUtils.ReadUTF(ios);
        champion.Sect = (Sect.SectType)ios.ReadByte();
        champion.IconHead = ios.ReadInt32();
        champion.Sex = (Hero.Sex)ios.ReadByte();
        champion.Age = ios.ReadInt32();
        champion.Level = ios.ReadInt16();
        champion.Godhood = ios.ReadInt32();
        accessor.ChampionPlayer = champion;
        accessor.RaceChampionMsg = NetUtils.ReadUTF(ios);
        accessor.IsBuyExp = ios.ReadBoolean();
        accessor.IsInit = true;
        // The next refresh is set locally, after the champion and flags are stored.
        accessor.ResetNextRefreshTime();
    }

    /// <summary>The gold got for today's next price of array_exchange_gold in diamonds.</summary>
    private void ApplyExchangeGold(BinaryReader ios)
    {
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        // The reply gives only the gold received; the diamond cost is worked out here.
        player.Gold += S2C_ExchangeGold(ios).GetGold;
        // The price index is the number of exchanges already done today, taken before the count
        // rises. With 2 done, array_exchange_gold[2] is paid and the count becomes 3. A count past
        // the array's end throws.
        player.Diamond -= GameConstUtils.array_exchange_gold[player.ExchangeGoldNum];
        player.ExchangeGoldNum++;
    }

    /// <summary>Today's champion income: diamonds for the title holder, else experience.</summary>
    private void ApplyDailyCompensateIncome(BinaryReader ios)
    {
        // The single drop goes through ApplyDrops, so wealth and items are added the same way.
        ApplyDrops(new[] { S2C_GetDailyCompensateIncome(ios).Drop });
        PlayerPrefsBridge.Instance.PlayerData.IsGetCompensateIncome = true;
    }

    /// <summary>The champion's insight bought for getBuyExpCostDiamond of the level gap.</summary>
    private void ApplyBuyExp(BinaryReader ios)
    {
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        CompensateAccessor accessor = PlayerPrefsBridge.Instance.CompensateAccessor;
        // Needs ChampionPlayer from a champion message pull. A player at 60 with a champion at 55
        // pays getBuyExpCostDiamond(5).
        player.Diamond -= GameUtils.getBuyExpCostDiamond(player.Level - accessor.ChampionPlayer.Level);
        player.CurLevelExp += S2C_BuyExp(ios).Exp;
        accessor.IsBuyExp = true;
        AppEvtMgr.Instance.Send(new EvtItemData(EvtType.LevelUp, string.Empty), player.Level);
    }

    private void ApplyEnterGame(BinaryReader ios)
    {
        S2C_EnterGame packet = S2C_EnterGame(ios);
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        player.PlayerUid = packet.PlayerUid;
        player.Name = packet.Name;
        player.Sex = packet.Sex;
        player.Level = packet.Level;
        player.CurLevelExp = packet.CurLevelExp;
        player.Gold = packet.Gold;
        player.Diamond = packet.Diamond;
        player.MySect = packet.MySect;
        player.CurServerId = packet.CurServerId;
        // The hero is built from the index and level read in the packet.
        player.Hero = new HeroDataMgr(packet.HeroIdx, packet.Level);
        player.CaveLevel = packet.CaveLevel;
        player.Potential = packet.Potential;
        player.Nimbus = packet.Nimbus;
        player.CrossGold = packet.CrossGold;
        player.SagePoint = packet.SagePoint;
        player.VipTime = packet.VipTime;
        player.BirthTime = packet.BirthTime;
        player.RebirthFromUid = packet.RebirthFromUid;
        player.IsBindPhone = packet.IsBindPhone;
        player.ExchangeGoldNum = packet.ExchangeGoldNum;
        player.IsGetCompensateIncome = packet.IsGetCompensateIncome;
        player.NextDailyRefreshTime = packet.NextDailyRefreshTime;
        player.Godhood = packet.Godhood;
        player.CurCampPrestigeIdx = packet.CurCampPrestigeIdx;
        player.CrossTitle = packet.CrossTitle;
        player.CrossCityEnterTime = packet.CrossCityEnterTime;
        player.ZazenStartTime = packet.ZazenStartTime;
        player.RetreatStartTime = packet.RetreatStartTime;
        player.RetreatEndTime = packet.RetreatEndTime;
        player.HeadIcon = packet.HeadIcon;
        // Both come from one map: its keys are the icons, its values their end times.
        player.IconList = new List<int>(packet.Icons.Keys);
        player.IconEndTimes = packet.Icons;
        player.TitleList = packet.Titles;
        player.PrestigeLevels = packet.PrestigeLevels;
        player.AuxSkillList = new List<AuxSkillLevel>();
        for (int i = 0; i < packet.AuxSkillLevels.Length; i++)
        {
            // SkillType counts from 1, so the level at position 0 belongs to type 1.
            player.AuxSkillList.Add(AuxSkillLevel.AuxSkillFetcher.GetAuxSkilleByCopy(packet.AuxSkillLevels[i], (AuxSkillLevel.SkillType)(i + 1)));
        }
        player.PropLevelList = new List<PropLevelUp>();
        for (int i = 0; i < packet.PropLevels.Length; i++)
        {
            // The prop types count from 1 in the same way: position 0 belongs to type 1.
            player.PropLevelList.Add(PropLevelUp.propLevelUpFetcher.GetPropLevelUpByCopy(packet.PropLevels[i], (PropLevelUp.PropLevelType)(i + 1)));
        }
        player.SpellList = packet.SpellList;
        player.EquipList = packet.EquipList;
        player.SpellInventory = new SpellInventoryList();
        for (int i = 0; i < packet.SpellSlots.Length; i++)
        {
            // A slot of 0 or less is empty. Null is still added at its position, so later slots
            // keep theirs.
            Spell spell = packet.SpellSlots[i] > 0 ? LSpell.SpellFetcher.GetSpellByCopy(packet.SpellSlots[i]) : null;
            if (spell != null)
            {
                spell.CurLevel = packet.SpellLevels[i];
            }
            player.SpellInventory.AddGoodsOnPos(spell, i);
        }
        player.EquipInventory = new List<Equip>();
        foreach (int idx in packet.EquipSlots)
        {
            // Empty slots, 0 or less, stay as null so positions match the server's; pets below do
            // the same.
            player.EquipInventory.Add(idx > 0 ? Equip.EquipFetcher.GetEquipByCopy(idx) : null);
        }
        player.PetInventory = new List<Pet>();
        foreach (int idx in packet.PetSlots)
        {
            player.PetInventory.Add(idx > 0 ? Pet.PetFetcher.GetPetByCopy(idx) : null);
        }
        player.ItemList = new List<Item>();
        foreach (KeyValuePair<int, int> pair in packet.Items)
        {
            // Each item is a separate copy with the count from the reply.
            Item item = Item.ItemFetcher.GetItemByCopy(pair.Key);
            item.CurNum = pair.Value;
            player.ItemList.Add(item);
        }
        player.RecipeList = new List<int>(packet.Recipes);
        // After the packet come the formation, the children and production, in that order.
        PlayerPrefsBridge.Instance.FormatAccessor.ReadForm(ios);
        ReadChildren(ios);
        PlayerPrefsBridge.Instance.ProduceAccessor = new ProduceAccessor(S2C_SnapShotProduceBotting(ios));
        foreach (ProduceItem item in PlayerPrefsBridge.Instance.ProduceAccessor.ProduceList)
        {
            // One coroutine for each product in progress, run on GameClient's instance.
            GameClient.Instance.StartCoroutine(SendProductFinish(item));
        }
    }

    /// <summary>Sends ProductFinish once the product reaches its finish time, if the role in play still holds it.</summary>
    private static IEnumerator SendProductFinish(ProduceItem item)
    {
        // Milliseconds become seconds: a finish 10,000 ms away waits 10f.
        yield return new WaitForSeconds((item.FinishTime - AppTimer.CurTimeStampMsSecond) / 1000f);
        // Checks the current accessor's list, which a later EnterGame replaces.
        if (PlayerPrefsBridge.Instance.ProduceAccessor.ProduceList.Contains(item))
        {
            AppEvtMgr.Instance.Send(new EvtItemData(EvtType.ProductFinish, string.Empty), item);
        }
    }

    public IPacket C2S_PassportLogin(string account, string password)
    {
        var packet = new PacketWriter(NetCode_C.PassportLogin);
        // The account and then the password, each written with WriteUTF.
        NetUtils.WriteUTF(packet.Writer, account);
        NetUtils.WriteUTF(packet.Writer, password);
        return packet;
    }

    public S2C_PassportLogin S2C_PassportLogin(BinaryReader ios)
    {
        var packet = new S2C_PassportLogin();
        packet.Token = NetUtils.ReadUTF(ios);
        packet.PassportId = ios.ReadInt32();
        packet.Adult = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_RegisterPassport(string account, string password, PlatformType platform, string channel)
    {
        var packet = new PacketWriter(NetCode_C.RegisterPassport);
        NetUtils.WriteUTF(packet.Writer, account);
        NetUtils.WriteUTF(packet.Writer, password);
        // The platform goes as one byte, between the password and the channel.
        packet.Writer.Write((byte)platform);
        NetUtils.WriteUTF(packet.Writer, channel);
        return packet;
    }

    public S2C_RegisterPassport S2C_RegisterPassport(BinaryReader ios)
    {
        var packet = new S2C_RegisterPassport();
        packet.Account = NetUtils.ReadUTF(ios);
        return packet;
    }

    public IPacket C2S_PassportVerity(string token)
    {
        var packet = new PacketWriter(NetCode_C.PassportVerity);
        NetUtils.WriteUTF(packet.Writer, token);
        return packet;
    }

    public S2C_PassportVerity S2C_PassportVerity(BinaryReader ios)
    {
        var packet = new S2C_PassportVerity();
        packet.IsSuccess = ios.ReadBoolean();
        return packet;
    }

    public IPacket C2S_LoginFormPassport(string token, bool isReconnect)
    {
        var packet = new PacketWriter(NetCode_C.LoginFormPassport);
        NetUtils.WriteUTF(packet.Writer, token);
        packet.Writer.Write(isReconnect);
        return packet;
    }

    public S2C_LoginFormPassport S2C_LoginFormPassport(BinaryReader ios)
    {
        // This reply carries no fields to read.
        return new S2C_LoginFormPassport();
    }

    public IPacket C2S_Login(string account, string password, bool isReconnect)
    {
        var packet = new PacketWriter(NetCode_C.Login);
        NetUtils.WriteUTF(packet.Writer, account);
        NetUtils.WriteUTF(packet.Writer, password);
        packet.Writer.Write(isReconnect);
        return packet;
    }

    public S2C_Login S2C_Login(BinaryReader ios)
    {
        var packet = new S2C_Login();
        // A byte count, so at most 255 roles.
        packet.PlayerList = new NetMiniPlayer[ios.ReadByte()];
        for (int i = 0; i < packet.PlayerList.Length; i++)
        {
            packet.PlayerList[i] = new NetMiniPlayer();
            packet.PlayerList[i].Serialize(ios);
        }
        return packet;
    }

    public S2C_SnapshotLoginWait S2C_SnapshotLoginWait(BinaryReader ios)
    {
        var packet = new S2C_SnapshotLoginWait();
        packet.WaitNum = ios.ReadInt32();
        return packet;
    }

    public S2C_SnapshotCareer S2C_SnapshotCareer(BinaryReader ios)
    {
        var packet = new S2C_SnapshotCareer();
        packet.RetreatCount = ios.ReadInt32();
        packet.RetreatLose = ios.ReadInt32();
        packet.XinMoLose = ios.ReadInt32();
        packet.LeiJieLose = ios.ReadInt32();
        packet.BattleCount = ios.ReadInt32();
        packet.BattleWinCount = ios.ReadInt32();
        packet.PlotBattleLose = ios.ReadInt32();
        packet.TravelBattleLose = ios.ReadInt32();
        return packet;
    }

    public S2C_SnapShotProduceBotting S2C_SnapShotProduceBotting(BinaryReader ios)
    {
        var packet = new S2C_SnapShotProduceBotting();
        // A byte count, so at most 255 products in progress.
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            var item = new ProduceItem();
            item.ReadFrom(ios);
            packet.ProduceItemList.Add(item);
        }
        return packet;
    }

    public S2C_SnaphotPVPActivity S2C_SnaphotPVPActivity(BinaryReader ios)
    {
        var packet = new S2C_SnaphotPVPActivity();
        packet.PlayerSex = (Hero.Sex)ios.ReadByte();
        packet.PlayerSect = (Sect.SectType)ios.ReadByte();
        packet.PlayerLevel = ios.ReadInt16();
        packet.IconIdx = ios.ReadInt32();
        packet.PlayerName = NetUtils.ReadUTF(ios);
        packet.ChallangeNum = ios.ReadInt32();
        packet.WinNum = ios.ReadInt32();
        packet.PlayerId = ios.ReadInt32();
        packet.WeaponQuality = ios.ReadByte();
        packet.FreshNum = ios.ReadInt32();
        packet.IsGotAward = ios.ReadBoolean();
        packet.NextFreshTime = ios.ReadInt64();
        return packet;
    }

    public IPacket C2S_CreateRole(Hero.Sex sex)
    {
        var packet = new PacketWriter(NetCode_C.CreateRole);
        packet.Writer.Write((byte)sex);
        return packet;
    }

    public S2C_CreateRole S2C_CreateRole(BinaryReader ios)
    {
        var packet = new S2C_CreateRole();
        packet.RoleUid = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_EnterGame(int roleUid)
    {
        var packet = new PacketWriter(NetCode_C.EnterGame);
        packet.Writer.Write(roleUid);
        return packet;
    }

    public S2C_EnterGame S2C_EnterGame(BinaryReader ios)
    {
        var packet = new S2C_EnterGame();
        packet.PlayerUid = ios.ReadInt64();
        packet.Name = NetUtils.ReadUTF(ios);
        packet.Sex = (Hero.Sex)ios.ReadByte();
        // On the wire, Level is an Int16, Diamond an Int32 and Gold an Int64.
        packet.Level = ios.ReadInt16();
        packet.CurLevelExp = ios.ReadInt64();
        packet.Gold = ios.ReadInt64();
        packet.Diamond = ios.ReadInt32();
        packet.MySect = (Sect.SectType)ios.ReadByte();
        packet.CurServerId = ios.ReadInt32();
        packet.HeroIdx = ios.ReadInt32();
        packet.CaveLevel = ios.ReadInt16();
        packet.Potential = ios.ReadInt64();
        packet.Nimbus = ios.ReadInt64();
        packet.CrossGold = ios.ReadInt64();
        packet.SagePoint = ios.ReadInt32();
        packet.VipTime = ios.ReadInt64();
        packet.BirthTime = ios.ReadInt64();
        packet.RebirthFromUid = ios.ReadInt32();
        packet.IsBindPhone = ios.ReadBoolean();
        packet.ExchangeGoldNum = ios.ReadInt32();
        packet.IsGetCompensateIncome = ios.ReadBoolean();
        packet.NextDailyRefreshTime = ios.ReadInt64();
        packet.Godhood = ios.ReadInt32();
        packet.CurCampPrestigeIdx = ios.ReadInt32();
        packet.CrossTitle = ios.ReadInt32();
        packet.CrossCityEnterTime = ios.ReadInt64();
        packet.ZazenStartTime = ios.ReadInt64();
        packet.RetreatStartTime = ios.ReadInt64();
        packet.RetreatEndTime = ios.ReadInt64();
        packet.HeadIcon = ios.ReadInt32();
        // Icons: a byte count, then for each icon an Int32 index and an Int64 end time.
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            packet.Icons[ios.ReadInt32()] = ios.ReadInt64();
        }
        packet.Titles.AddRange(ReadBinaryTool.ReadArrayInt(ios));
        packet.PrestigeLevels = ReadBinaryTool.ReadArrayShort(ios);
        packet.AuxSkillLevels = ReadBinaryTool.ReadArrayShort(ios);
        packet.PropLevels = ReadBinaryTool.ReadArrayShort(ios);
        packet.SpellList = ReadBinaryTool.ReadArrayInt(ios);
        packet.EquipList = ReadBinaryTool.ReadArrayInt(ios);
        // The spell slots carry an Int16 count. SpellLevels has none and takes the slots' length.
        packet.SpellSlots = ReadBinaryTool.ReadArrayIntOutLength(ios, ios.ReadInt16());
        packet.SpellLevels = ReadBinaryTool.ReadArrayIntOutLength(ios, packet.SpellSlots.Length);
        packet.EquipSlots = ReadBinaryTool.ReadArrayIntOutLength(ios, ios.ReadInt16());
        packet.PetSlots = ReadBinaryTool.ReadArrayIntOutLength(ios, ios.ReadInt16());
        // Items: an Int16 count, then an index and a count for each; a repeated index keeps the
        // last.
        count = ios.ReadInt16();
        for (int i = 0; i < count; i++)
        {
            packet.Items[ios.ReadInt32()] = ios.ReadInt32();
        }
        packet.Recipes = ReadBinaryTool.ReadArrayIntOutLength(ios, ios.ReadInt16());
        return packet;
    }

    public IPacket C2S_HeroRebirthVerity(Hero.Sex sex)
    {
        var packet = new PacketWriter(NetCode_C.HeroRebirthVerity);
        packet.Writer.Write((byte)sex);
        return packet;
    }

    public S2C_HeroRebirthVerity S2C_HeroRebirthVerity(BinaryReader ios)
    {
        return new S2C_HeroRebirthVerity();
    }

    public IPacket C2S_ReinStart(Hero.Sex sex)
    {
        // Sent with the ReinCreatRole code.
        var packet = new PacketWriter(NetCode_C.ReinCreatRole);
        packet.Writer.Write((byte)sex);
        return packet;
    }

    public S2C_ReinStart S2C_ReinStart(BinaryReader ios)
    {
        var packet = new S2C_ReinStart();
        packet.ReinUid = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_AccountBind(bool isBind, string account, int smsOrder, string code, string phone)
    {
        var packet = new PacketWriter(NetCode_C.AccountBind);
        // The bind flag, account, SMS order, code and phone go in this order.
        packet.Writer.Write(isBind);
        NetUtils.WriteUTF(packet.Writer, account);
        packet.Writer.Write(smsOrder);
        NetUtils.WriteUTF(packet.Writer, code);
        NetUtils.WriteUTF(packet.Writer, phone);
        return packet;
    }

    public S2C_AccountBind S2C_AccountBind(BinaryReader ios)
    {
        return new S2C_AccountBind();
    }

    public IPacket C2S_AvatarDeveLopEndChoose(bool isReplace)
    {
        var packet = new PacketWriter(NetCode_C.AvatarDeveLopEndChoose);
        packet.Writer.Write(isReplace);
        return packet;
    }

    public IPacket C2S_BuyExp()
    {
        return new PacketWriter(NetCode_C.BuyExp);
    }

    public S2C_BuyExp S2C_BuyExp(BinaryReader ios)
    {
        var packet = new S2C_BuyExp();
        packet.Exp = ios.ReadInt64();
        return packet;
    }

    public IPacket C2S_BuyProduct(int itemIdx, int shopIdx, int amount)
    {
        var packet = new PacketWriter(NetCode_C.BuyProduct);
        packet.Writer.Write(itemIdx);
        packet.Writer.Write(shopIdx);
        packet.Writer.Write(amount);
        return packet;
    }

    public IPacket C2S_CaveLevelUp(bool useDiamond)
    {
        var packet = new PacketWriter(NetCode_C.CaveLevelUp);
        packet.Writer.Write(useDiamond);
        return packet;
    }

    public S2C_CaveLevelUp S2C_CaveLevelUp(BinaryReader ios)
    {
        var packet = new S2C_CaveLevelUp();
        packet.Level = ios.ReadInt32();
        packet.Gold = ios.ReadInt64();
        packet.Diamond = ios.ReadInt32();
        return packet;
    }

    /// <summary>The server's festival, when to pull it again, and the role's state in its sub-events.</summary>
    private void ApplyFestivity(BinaryReader ios)
    {
        FestivityAccessor accessor = PlayerPrefsBridge.Instance.FestivityAccessor;
        accessor.FestivityId = ios.ReadInt32();
        accessor.NextRefreshTime = ios.ReadInt64();
        accessor.DailyLoginRewardNum = ios.ReadInt32();
        accessor.IsDailyLoginGetReward = ios.ReadBoolean();
        accessor.SearchMapNum = ios.ReadInt32();
        // The challenge fields close the festival data.
        ReadChallengeSelf(accessor, ios);
        accessor.IsInit = true;
    }

    /// <summary>The role's damage to the festival's world boss and the boss's damage from all; pulled again after the refresh CD.</summary>
    private void ApplyFestivityWorldBoss(BinaryReader ios)
    {
        FestivityAccessor accessor = PlayerPrefsBridge.Instance.FestivityAccessor;
        accessor.ChildWorldBossDamageAll = ios.ReadInt64();
        accessor.ChildWorldBossDamageOnce = ios.ReadInt32();
        accessor.CurBossSufferDamage = ios.ReadInt64();
        accessor.BossRewardNum = ios.ReadInt32();
        accessor.DeadChildList = new List<int>(ReadBinaryTool.ReadArrayInt(ios));
        // Rebuilt on each pull, keyed by rankType; a repeated type keeps the last.
        accessor.DamageRank = new Dictionary<RankType, WorldBossDamgeRankItem>();
        foreach (WorldBossDamgeRankItem first in ReadList<WorldBossDamgeRankItem>(ios.ReadByte(), item => item.ReadFrom(ios)))
        {
            accessor.DamageRank[first.rankType] = first;
        }
        accessor.IsWorldBossInit = true;
        // The next pull time comes from the local clock plus WorldBossFreshCD.
        accessor.NextWorldBossFreshTime = AppTimer.CurTimeStampMsSecond + FestivityAccessor.WorldBossFreshCD;
    }

    /// <summary>The challenge's floor, enemy and fail count after the fight; then the fight's end callback runs with its result.</summary>
    private void ApplyChallengeSelf(BinaryReader ios)
    {
        S2C_ChallengeSelf(ios);
        bool isWin = ios.ReadBoolean();
        ReadChallengeSelf(PlayerPrefsBridge.Instance.FestivityAccessor, ios);
        // A win gives 1 and a loss 0, passed after the new state is stored.
        BattleMgr.Instance.EndPveBattle(isWin ? 1 : 0);
    }

    private static void ReadChallengeSelf(FestivityAccessor accessor, BinaryReader ios)
    {
        accessor.ChallengeSelfIndex = ios.ReadInt16();
        accessor.ChallengeSelfEnemyIndex = ios.ReadInt16();
        accessor.ChallengeSelfFailNum = ios.ReadByte();
    }

    public IPacket C2S_ChallengeSelf()
    {
        return new PacketWriter(NetCode_C.ChallengeSelf);
    }

    public S2C_ChallengeSelf S2C_ChallengeSelf(BinaryReader ios)
    {
        var packet = new S2C_ChallengeSelf();
        // The status and goods are parsed here, but ApplyChallengeSelf keeps neither.
        packet.Status = ios.ReadByte();
        packet.GoodsList = ReadDrops(ios);
        return packet;
    }

    public IPacket C2S_CompanionAssem(int companionIdx)
    {
        var packet = new PacketWriter(NetCode_C.CompanionAssem);
        packet.Writer.Write(companionIdx);
        return packet;
    }

    public S2C_CompanionAssem S2C_CompanionAssem(BinaryReader ios)
    {
        var packet = new S2C_CompanionAssem();
        packet.Drops = ReadDrops(ios);
        return packet;
    }

    public IPacket C2S_CompanionEventFinish(int eventIdx)
    {
        var packet = new PacketWriter(NetCode_C.CompanionEventFinish);
        packet.Writer.Write(eventIdx);
        return packet;
    }

    public S2C_CompanionEventFinish S2C_CompanionEventFinish(BinaryReader ios)
    {
        var packet = new S2C_CompanionEventFinish();
        packet.CompanionIdx = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_CompanionEventSearch(int buildingIdx)
    {
        var packet = new PacketWriter(NetCode_C.CompanionEventSearch);
        packet.Writer.Write(buildingIdx);
        return packet;
    }

    public S2C_CompanionEventSearch S2C_CompanionEventSearch(BinaryReader ios)
    {
        var packet = new S2C_CompanionEventSearch();
        packet.EventCount = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_CompanionResReward(int idx)
    {
        var packet = new PacketWriter(NetCode_C.CompanionResReward);
        packet.Writer.Write(idx);
        return packet;
    }

    public S2C_CompanionResReward S2C_CompanionResReward(BinaryReader ios)
    {
        var packet = new S2C_CompanionResReward();
        packet.Drops = ReadDrops(ios);
        return packet;
    }

    public IPacket C2S_CompanionSensibility(int companionIdx)
    {
        var packet = new PacketWriter(NetCode_C.CompanionSensibility);
        packet.Writer.Write(companionIdx);
        return packet;
    }

    public IPacket C2S_CompanionVisit()
    {
        return new PacketWriter(NetCode_C.CompanionVisit);
    }

    public IPacket C2S_CompanionVisitSelect(int idx, bool isJustLook)
    {
        var packet = new PacketWriter(NetCode_C.CompanionVisitSelect);
        packet.Writer.Write(idx);
        packet.Writer.Write(isJustLook);
        return packet;
    }

    public IPacket C2S_CreatorSageLevelReward(int sort)
    {
        var packet = new PacketWriter(NetCode_C.CreatorSageLevelReward);
        packet.Writer.Write(sort);
        return packet;
    }

    public S2C_CreatorSageLevelReward S2C_CreatorSageLevelReward(BinaryReader ios)
    {
        var packet = new S2C_CreatorSageLevelReward();
        packet.Drops = ReadDrops(ios);
        return packet;
    }

    public IPacket C2S_CreatorSageReward()
    {
        return new PacketWriter(NetCode_C.CreatorSageReward);
    }

    public S2C_CreatorSageReward S2C_CreatorSageReward(BinaryReader ios)
    {
        var packet = new S2C_CreatorSageReward();
        packet.SagePoint = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_CrossChildChange(int index, int childId)
    {
        var packet = new PacketWriter(NetCode_C.CrossChildChange);
        packet.Writer.Write(index);
        packet.Writer.Write(childId);
        return packet;
    }

    public S2C_CrossChildChange S2C_CrossChildChange(BinaryReader ios)
    {
        return new S2C_CrossChildChange();
    }

    public IPacket C2S_CrossCityJoinTeam(int city, int team, int pos, bool isJoin)
    {
        var packet = new PacketWriter(NetCode_C.CrossCityJoinTeam);
        packet.Writer.Write(city);
        packet.Writer.Write(team);
        packet.Writer.Write(pos);
        packet.Writer.Write(isJoin);
        return packet;
    }

    public IPacket C2S_CrossSageBuyChallenge()
    {
        return new PacketWriter(NetCode_C.CrossSageBuyChallenge);
    }

    public IPacket C2S_CrossSageReward()
    {
        return new PacketWriter(NetCode_C.CrossSageReward);
    }

    public S2C_CrossSageReward S2C_CrossSageReward(BinaryReader ios)
    {
        var packet = new S2C_CrossSageReward();
        packet.SagePoint = ios.ReadInt32();
        packet.HaveMvp = ios.ReadBoolean();
        packet.Drops = ReadDrops(ios);
        return packet;
    }

    /// <summary>When to pull again, then each road's floor, fail count and opponents.</summary>
    private void ApplyEndlessInfo(BinaryReader ios)
    {
        EndlessAccessor accessor = PlayerPrefsBridge.Instance.EndlessAccessor;
        accessor.NextFreshTime = ios.ReadInt64();
        // Cleared first, so roads missing from the reply are gone.
        accessor.EndlessDic.Clear();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            ReadEndlessItem(accessor, ios);
        }
    }

    /// <summary>The challenged road after the fight; then the fight's end callback runs with its result.</summary>
    private void ApplyEndlessChallenge(BinaryReader ios)
    {
        S2C_EndlessChallenge packet = S2C_EndlessChallenge(ios);
        ReadEndlessItem(PlayerPrefsBridge.Instance.EndlessAccessor, ios);
        // IsFail true gives 0 and false gives 1; the drops are not applied here.
        BattleMgr.Instance.EndPveBattle(packet.IsFail ? 0 : 1);
    }

    private static void ReadEndlessItem(EndlessAccessor accessor, BinaryReader ios)
    {
        // The road index comes before the item's own fields and becomes its key.
        int roadIdx = ios.ReadInt32();
        var item = new EndlessItem();
        item.ReadFrom(ios);
        accessor.EndlessDic[roadIdx] = item;
    }

    /// <summary>A road's ranking and when to pull it again; the player's own rank when ranked.</summary>
    private void ApplyEndlessRank(BinaryReader ios)
    {
        EndlessAccessor accessor = PlayerPrefsBridge.Instance.EndlessAccessor;
        int roadIdx = ios.ReadInt32();
        accessor.NextFreshRankDic[roadIdx] = ios.ReadInt64();
        accessor.RankListDic[roadIdx] = ReadList<CrossPlayerItem>(ios.ReadInt16(), item => item.ReadFromEndlessRank(ios));
        if (ios.ReadBoolean())
        {
            var selfRank = new EndlessSelfRank();
            selfRank.ReadFrom(ios);
            accessor.MyRankInfoDic[roadIdx] = selfRank;
        }
        else
        {
            // Not ranked now, so any own rank held for the road is dropped.
            accessor.MyRankInfoDic.Remove(roadIdx);
        }
    }

    public IPacket C2S_EndlessChallenge(int roadIdx)
    {
        var packet = new PacketWriter(NetCode_C.EndlessChallenge);
        packet.Writer.Write(roadIdx);
        return packet;
    }

    public S2C_EndlessChallenge S2C_EndlessChallenge(BinaryReader ios)
    {
        var packet = new S2C_EndlessChallenge();
        packet.IsFail = ios.ReadBoolean();
        packet.Drops = ReadDrops(ios);
        return packet;
    }

    public IPacket C2S_EnterCrossSagePVE(int bossIdx)
    {
        var packet = new PacketWriter(NetCode_C.EnterCrossSagePVE);
        packet.Writer.Write(bossIdx);
        return packet;
    }

    public S2C_EnterCrossSagePVE S2C_EnterCrossSagePVE(BinaryReader ios)
    {
        var packet = new S2C_EnterCrossSagePVE();
        packet.Damage = ios.ReadInt64();
        packet.Drops = ReadDrops(ios);
        return packet;
    }

    public IPacket C2S_EnterPVE(BattleType battleType, int enemyIdx, PVESceneType sceneType, int sceneParam)
    {
        var packet = new PacketWriter(NetCode_C.EnterPVE);
        packet.Writer.Write((byte)battleType);
        packet.Writer.Write(enemyIdx);
        packet.Writer.Write((byte)sceneType);
        packet.Writer.Write(sceneParam);
        return packet;
    }

    public IPacket C2S_EnterResMap(int mapIdx)
    {
        var packet = new PacketWriter(NetCode_C.EnterResMap);
        packet.Writer.Write(mapIdx);
        return packet;
    }

    public IPacket C2S_ResMapDice()
    {
        return new PacketWriter(NetCode_C.ResMapDice);
    }

    public S2C_ResMapDice S2C_ResMapDice(BinaryReader ios)
    {
        var packet = new S2C_ResMapDice();
        packet.DiceNum = ios.ReadByte();
        return packet;
    }

    public IPacket C2S_ExchangeGold()
    {
        return new PacketWriter(NetCode_C.ExchangeGold);
    }

    public S2C_ExchangeGold S2C_ExchangeGold(BinaryReader ios)
    {
        var packet = new S2C_ExchangeGold();
        packet.GetGold = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_FinishChildTravel()
    {
        return new PacketWriter(NetCode_C.FinishChildTravel);
    }

    public S2C_FinishChildTravel S2C_FinishChildTravel(BinaryReader ios)
    {
        var packet = new S2C_FinishChildTravel();
        packet.Exp = ios.ReadInt64();
        packet.Potential = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_GetBindPhoneReward()
    {
        return new PacketWriter(NetCode_C.GetBindPhoneReward);
    }

    public S2C_GetBindPhoneReward S2C_GetBindPhoneReward(BinaryReader ios)
    {
        var packet = new S2C_GetBindPhoneReward();
        packet.Diamond = ios.ReadInt32();
        packet.Gold = ios.ReadInt32();
        packet.NextPhoneRewardTime = ios.ReadInt64();
        return packet;
    }

    public IPacket C2S_GetDailyCompensateIncome(bool getDiamond)
    {
        var packet = new PacketWriter(NetCode_C.GetDailyCompensateIncome);
        packet.Writer.Write(getDiamond);
        return packet;
    }

    public S2C_GetDailyCompensateIncome S2C_GetDailyCompensateIncome(BinaryReader ios)
    {
        var packet = new S2C_GetDailyCompensateIncome();
        // A single drop, with no count in front of it.
        packet.Drop = ReadDrop(ios);
        return packet;
    }

    public IPacket C2S_GetSmsCode(SmsType smsType, string account, string phone)
    {
        var packet = new PacketWriter(NetCode_C.GetSmsCode);
        packet.Writer.Write((byte)smsType);
        NetUtils.WriteUTF(packet.Writer, account);
        NetUtils.WriteUTF(packet.Writer, phone);
        return packet;
    }

    public S2C_GetSmsCode S2C_GetSmsCode(BinaryReader ios)
    {
        var packet = new S2C_GetSmsCode();
        packet.SmsOrder = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_HeroRebirth()
    {
        return new PacketWriter(NetCode_C.HeroRebirth);
    }

    public S2C_HeroRebirth S2C_HeroRebirth(BinaryReader ios)
    {
        var packet = new S2C_HeroRebirth();
        packet.PayDiamond = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_KingRaceEntryChallenge()
    {
        return new PacketWriter(NetCode_C.KingRaceEntryChallenge);
    }

    public S2C_KingRaceEntryChallenge S2C_KingRaceEntryChallenge(BinaryReader ios)
    {
        var packet = new S2C_KingRaceEntryChallenge();
        packet.SimpleBattleData = new SimpleBattleData();
        packet.SimpleBattleData.ReadFrom(ios);
        return packet;
    }

    public IPacket C2S_KingRaceGradeChallenge()
    {
        return new PacketWriter(NetCode_C.KingRaceGradeChallenge);
    }

    public S2C_KingRaceGradeChallenge S2C_KingRaceGradeChallenge(BinaryReader ios)
    {
        var packet = new S2C_KingRaceGradeChallenge();
        packet.SimpleBattleData = new SimpleBattleData();
        packet.SimpleBattleData.ReadFrom(ios);
        return packet;
    }

    public IPacket C2S_KingRaceSetProperty(int[] spellPos)
    {
        var packet = new PacketWriter(NetCode_C.KingRaceSetProperty);
        // WriteInts sends a byte count, then each value as an Int32.
        WriteInts(packet.Writer, spellPos);
        return packet;
    }

    public IPacket C2S_PullCompanionRank()
    {
        return new PacketWriter(NetCode_C.PullCompanionRank);
    }

    public S2C_PullCompanionRank S2C_PullCompanionRank(BinaryReader ios)
    {
        var packet = new S2C_PullCompanionRank();
        packet.RankItems = ReadList<WorldCreatorRankItem>(ios.ReadByte(), item => item.ReadFromCompanion(ios));
        return packet;
    }

    public IPacket C2S_PullCrossBossInfo(bool isAtkBoss)
    {
        var packet = new PacketWriter(NetCode_C.PullCrossBossInfo);
        packet.Writer.Write(isAtkBoss);
        return packet;
    }

    public IPacket C2S_PullCrossBossRank(bool isAtkBoss)
    {
        var packet = new PacketWriter(NetCode_C.PullCrossBossRank);
        packet.Writer.Write(isAtkBoss);
        return packet;
    }

    public IPacket C2S_PullCrossChampionBattles(int round)
    {
        var packet = new PacketWriter(NetCode_C.PullCrossChampionBattles);
        packet.Writer.Write(round);
        return packet;
    }

    public IPacket C2S_PullCrossChampionInfo()
    {
        return new PacketWriter(NetCode_C.PullCrossChampionInfo);
    }

    public IPacket C2S_PullCrossChild()
    {
        return new PacketWriter(NetCode_C.PullCrossChild);
    }

    public IPacket C2S_PullCrossCityBattle(int cityIdx)
    {
        var packet = new PacketWriter(NetCode_C.PullCrossCityBattle);
        packet.Writer.Write(cityIdx);
        return packet;
    }

    public IPacket C2S_PullCrossCityTeamers(int cityIdx)
    {
        var packet = new PacketWriter(NetCode_C.PullCrossCityTeamers);
        packet.Writer.Write(cityIdx);
        return packet;
    }

    public IPacket C2S_PullCrossInfo(bool isFull)
    {
        var packet = new PacketWriter(NetCode_C.PullCrossInfo);
        packet.Writer.Write(isFull);
        return packet;
    }

    public S2C_PullCrossInfo S2C_PullCrossInfo(BinaryReader ios)
    {
        var packet = new S2C_PullCrossInfo();
        packet.IsSetCrossAssem = ios.ReadBoolean();
        return packet;
    }

    public IPacket C2S_PullCrossSageInfo()
    {
        return new PacketWriter(NetCode_C.PullCrossSageInfo);
    }

    public IPacket C2S_PullCrossStatis()
    {
        return new PacketWriter(NetCode_C.PullCrossStatis);
    }

    public IPacket C2S_PullEndlessInfo()
    {
        return new PacketWriter(NetCode_C.PullEndlessInfo);
    }

    public IPacket C2S_PullEndlessRank(int roadIdx)
    {
        var packet = new PacketWriter(NetCode_C.PullEndlessRank);
        packet.Writer.Write(roadIdx);
        return packet;
    }

    public IPacket C2S_PullGodhoodInfo(int godhood)
    {
        var packet = new PacketWriter(NetCode_C.PullGodhoodInfo);
        packet.Writer.Write(godhood);
        return packet;
    }

    public IPacket C2S_PullInfo(PullInfoType type, int param)
    {
        var packet = new PacketWriter(NetCode_C.PullInfo);
        // The type goes as one byte, followed by an Int32 parameter.
        packet.Writer.Write((byte)type);
        packet.Writer.Write(param);
        return packet;
    }

    public S2C_PullInfo S2C_PullInfo(BinaryReader ios)
    {
        var packet = new S2C_PullInfo();
        packet.Type = (PullInfoType)ios.ReadByte();
        return packet;
    }

    public IPacket C2S_PullKingRaceDoubleChampion(int skip, int count, bool needTotal)
    {
        var packet = new PacketWriter(NetCode_C.PullKingRaceDoubleChampion);
        packet.Writer.Write(skip);
        packet.Writer.Write(count);
        packet.Writer.Write(needTotal);
        return packet;
    }

    public IPacket C2S_PullKingRaceDoubleGroup(int teamIndex)
    {
        var packet = new PacketWriter(NetCode_C.PullKingRaceDoubleGroup);
        packet.Writer.Write(teamIndex);
        return packet;
    }

    public IPacket C2S_PullKingRaceDoubleGroupBattle(int teamIndex)
    {
        var packet = new PacketWriter(NetCode_C.PullKingRaceDoubleGroupBattle);
        packet.Writer.Write(teamIndex);
        return packet;
    }

    public IPacket C2S_PullKingRaceDoubleKnockoutBattle(int round)
    {
        var packet = new PacketWriter(NetCode_C.PullKingRaceDoubleKnockoutBattle);
        packet.Writer.Write(round);
        return packet;
    }

    public IPacket C2S_PullKingRaceDoubleKnockoutRound(List<int> rounds)
    {
        var packet = new PacketWriter(NetCode_C.PullKingRaceDoubleKnockoutRound);
        WriteInts(packet.Writer, rounds);
        return packet;
    }

    public IPacket C2S_PullKingRaceGradeGroup(int teamIndex)
    {
        var packet = new PacketWriter(NetCode_C.PullKingRaceGradeGroup);
        packet.Writer.Write(teamIndex);
        return packet;
    }

    public IPacket C2S_PullKingRaceInfo(KingRaceStage stage)
    {
        var packet = new PacketWriter(NetCode_C.PullKingRaceInfo);
        packet.Writer.Write((byte)stage);
        return packet;
    }

    /// <summary>The race's stage and times, the stage asked for, then that stage's data.</summary>
    private void ApplyKingRaceInfo(BinaryReader ios)
    {
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        accessor.ReadFrom(ios);
        accessor.IsInit = true;
        // The stage byte follows the common race data; a stage with no case reads nothing more.
        switch ((KingRaceStage)ios.ReadByte())
        {
            case KingRaceStage.Entry:
                ApplyKingRaceEntry(ios);
                accessor.IsEntryInit = true;
                break;
            case KingRaceStage.Grade:
                ApplyKingRaceGrade(ios);
                accessor.IsGradeInit = true;
                break;
            case KingRaceStage.Group:
                // For the group stage, the player's team byte comes before the team data.
                accessor.GroupRaceMyTeam = ios.ReadByte();
                ApplyKingRaceGroupTeam(ios);
                accessor.IsGroupInit = true;
                break;
        }
    }

    /// <summary>The player's entry, then the entry rank.</summary>
    private void ApplyKingRaceEntry(BinaryReader ios)
    {
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        accessor.EntryRaceInfo.ReadFromEntry(ios);
        accessor.KingRacePlayers = ReadKingRacePlayers(ios);
    }

    /// <summary>Whether the player is in the grade stage, its grade, then its group's rank.</summary>
    private void ApplyKingRaceGrade(BinaryReader ios)
    {
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        accessor.IsInGrade = ios.ReadBoolean();
        // Grade info is present only when the player is in the grade stage.
        if (accessor.IsInGrade)
        {
            accessor.GradeRaceInfo.ReadFromGrade(ios);
        }
        ApplyKingRaceGradeTeam(ios);
    }

    private void ApplyKingRaceGradeTeam(BinaryReader ios)
    {
        int team = ios.ReadByte();
        var rank = new Dictionary<string, KingRacePlayer>();
        foreach (KingRacePlayer player in ReadKingRacePlayers(ios))
        {
            // Keyed by uid and server together; a repeated pair keeps the last.
            rank[KingRaceAccessor.GetKingRacePlayerKey(player.Uid, player.ServerIdx)] = player;
        }
        // Replaces only this team's rank.
        PlayerPrefsBridge.Instance.KingRaceAccessor.GradePointRankDic[team] = rank;
    }

    /// <summary>A group-stage team: its players in seat order, then its pairings' results.</summary>
    private void ApplyKingRaceGroupTeam(BinaryReader ios)
    {
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        int team = ios.ReadByte();
        var players = new List<KingRacePlayer>();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            var player = new KingRacePlayer();
            // Uid and ServerIdx come first and are read here, then the fields ReadFromGroup reads.
            player.Uid = ios.ReadInt32();
            player.ServerIdx = ios.ReadInt32();
            player.ReadFromGroup(ios);
            players.Add(player);
        }
        accessor.GroupRacePlayerDic[team] = players;
        var winLose = new Dictionary<int, int>();
        count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            // The pairing key is an Int32, then the result as one byte.
            winLose[ios.ReadInt32()] = ios.ReadByte();
        }
        accessor.MatchWinLose[team] = winLose;
    }

    /// <summary>The knockout's players with their details, then the rounds fought.</summary>
    private void ApplyKingRaceKnockoutRounds(BinaryReader ios)
    {
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        accessor.ReadFrom(ios);
        accessor.KnockoutPlayerList = new List<KingRacePlayer>();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            var player = new KingRacePlayer();
            player.ReadFromEntry(ios);
            accessor.KnockoutPlayerList.Add(player);
            var finalPlayer = new KingRaceFinalPlayer();
            finalPlayer.Uid = player.Uid;
            finalPlayer.ServerIdx = player.ServerIdx;
            finalPlayer.Name = player.Name;
            finalPlayer.SectType = player.SectType;
            finalPlayer.Sex = player.Sex;
            // After each player's entry fields come its icon Int32, its level Int16 and its camp
            // Int32.
            finalPlayer.HeadIconIdx = ios.ReadInt32();
            finalPlayer.Level = ios.ReadInt16();
            finalPlayer.CampIdx = ios.ReadInt32();
            accessor.KnockoutFinalPlayers[KingRaceAccessor.GetKingRacePlayerKey(player.Uid, player.ServerIdx)] = finalPlayer;
        }
        var rounds = new Dictionary<int, KingKnockoutRound>();
        count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            // The round number as a byte, then that round's data.
            int round = ios.ReadByte();
            rounds[round] = new KingKnockoutRound();
            rounds[round].ReadFrom(ios);
        }
        accessor.SetKnockoutPlayerInfo(rounds);
    }

    /// <summary>The champions' count, then a page of them.</summary>
    private void ApplyKingRaceChampions(BinaryReader ios)
    {
        // The total comes before the page's byte count.
        int total = ios.ReadInt32();
        PlayerPrefsBridge.Instance.KingRaceAccessor.AddRaceChampionList(ReadList<KingRaceChampionPlayer>(ios.ReadByte(), champion => champion.ReadFrom(ios)), total);
    }

    private static List<KingRacePlayer> ReadKingRacePlayers(BinaryReader ios)
    {
        return ReadList<KingRacePlayer>(ios.ReadByte(), player => player.ReadFromEntry(ios));
    }

    /// <summary>Fights by key; each is handed to BattleMgr with both sides' names for its replay.</summary>
    private static Dictionary<int, KingRaceResultInfo> ReadKingRaceBattles(BinaryReader ios)
    {
        var battles = new Dictionary<int, KingRaceResultInfo>();
        // An Int16 count; each result is followed by both names for its replay.
        int count = ios.ReadInt16();
        for (int i = 0; i < count; i++)
        {
            int key = ios.ReadInt32();
            var result = new KingRaceResultInfo();
            result.ReadFrom(ios);
            battles[key] = result;
            var battle = new BattleSaveItem();
            battle.BattleIdx = result.BattleIdx;
            battle.ChallengerName = NetUtils.ReadUTF(ios);
            battle.DefierName = NetUtils.ReadUTF(ios);
            // The result comes from the result data, not from a separate field.
            battle.IsChallengerWin = result.Result;
            BattleMgr.Instance.AddPulledBattle(battle);
        }
        return battles;
    }

    public IPacket C2S_PullRaceInfo(RaceInfoType type, bool needSelfInfo)
    {
        var packet = new PacketWriter(NetCode_C.PullRaceInfo);
        packet.Writer.Write((byte)type);
        packet.Writer.Write(needSelfInfo);
        return packet;
    }

    public S2C_PullRaceInfo S2C_PullRaceInfo(BinaryReader ios)
    {
        var packet = new S2C_PullRaceInfo();
        packet.Type = (RaceInfoType)ios.ReadByte();
        return packet;
    }

    public IPacket C2S_PullReinInfo()
    {
        return new PacketWriter(NetCode_C.PullReinInfo);
    }

    public S2C_PullReinInfo S2C_PullReinInfo(BinaryReader ios)
    {
        var packet = new S2C_PullReinInfo();
        packet.ReinSect = (Sect.SectType)ios.ReadByte();
        packet.ReinLevel = ios.ReadInt32();
        packet.ReinDiamond = ios.ReadInt32();
        packet.ReinPoint = ios.ReadInt32();
        packet.ReinConsume = ios.ReadInt32();
        packet.ReinTime = ios.ReadInt32();
        packet.ReinUid = ios.ReadInt32();
        packet.ReinRank = ios.ReadInt32();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            var item = new ReinProgressItem();
            // The sect byte comes before the item's own fields and becomes its key.
            item.SectType = (Sect.SectType)ios.ReadByte();
            item.ReadFrom(ios);
            packet.ReinProgressDic[item.SectType] = item;
        }
        count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            // The talent index is read before its level.
            packet.ReinTalentDic[ios.ReadInt32()] = ios.ReadInt32();
        }
        return packet;
    }

    public IPacket C2S_PullReinRank()
    {
        return new PacketWriter(NetCode_C.PullReinRank);
    }

    public S2C_PullReinRank S2C_PullReinRank(BinaryReader ios)
    {
        var packet = new S2C_PullReinRank();
        packet.ReinRank = ios.ReadInt32();
        packet.NextPullRankTime = ios.ReadInt64();
        packet.RankItems = ReadList<ReinRankItem>(ios.ReadByte(), item => item.ReadFrom(ios));
        return packet;
    }

    public IPacket C2S_PullSagePointRank()
    {
        return new PacketWriter(NetCode_C.PullSagePointRank);
    }

    public S2C_PullSagePointRank S2C_PullSagePointRank(BinaryReader ios)
    {
        var packet = new S2C_PullSagePointRank();
        packet.SelfRank = ios.ReadInt32();
        packet.RankItems = ReadList<WorldCreatorRankItem>(ios.ReadByte(), item => item.ReadFromSagePoint(ios));
        return packet;
    }

    public IPacket C2S_PullWorldCreator(bool isEnter)
    {
        var packet = new PacketWriter(NetCode_C.PullWorldCreator);
        packet.Writer.Write(isEnter);
        return packet;
    }

    public S2C_PullWorldCreator S2C_PullWorldCreator(BinaryReader ios)
    {
        var packet = new S2C_PullWorldCreator();
        packet.IsFirstOpen = ios.ReadBoolean();
        return packet;
    }

    public IPacket C2S_ReinGiveDiamond(int diamond)
    {
        var packet = new PacketWriter(NetCode_C.ReinGiveDiamond);
        packet.Writer.Write(diamond);
        return packet;
    }

    public S2C_ReinGiveDiamond S2C_ReinGiveDiamond(BinaryReader ios)
    {
        var packet = new S2C_ReinGiveDiamond();
        packet.ReinDiamond = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_ReinTalentLevelUp(int talentIdx)
    {
        var packet = new PacketWriter(NetCode_C.ReinTalentLevelUp);
        packet.Writer.Write(talentIdx);
        return packet;
    }

    public S2C_ReinTalentLevelUp S2C_ReinTalentLevelUp(BinaryReader ios)
    {
        var packet = new S2C_ReinTalentLevelUp();
        packet.TalentIdx = ios.ReadInt32();
        packet.Level = ios.ReadInt32();
        packet.ReinPoint = ios.ReadInt32();
        packet.ReinConsume = ios.ReadInt32();
        packet.Potential = ios.ReadInt64();
        return packet;
    }

    public IPacket C2S_ReinTalentReset()
    {
        return new PacketWriter(NetCode_C.ReinTalentReset);
    }

    public S2C_ReinTalentReset S2C_ReinTalentReset(BinaryReader ios)
    {
        var packet = new S2C_ReinTalentReset();
        packet.ReinPoint = ios.ReadInt32();
        packet.ReinConsume = ios.ReadInt32();
        packet.Diamond = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_SaveCrossPlayer(int promIdx, int[] spellPos)
    {
        var packet = new PacketWriter(NetCode_C.SaveCrossPlayer);
        packet.Writer.Write(promIdx);
        WriteInts(packet.Writer, spellPos);
        return packet;
    }

    public IPacket C2S_SendPublicChat(string content, ChannelType channel, bool isNormal)
    {
        var packet = new PacketWriter(NetCode_C.SendPublicChat);
        NetUtils.WriteUTF(packet.Writer, content);
        packet.Writer.Write((byte)channel);
        packet.Writer.Write(isNormal);
        return packet;
    }

    public IPacket C2S_SetCrossAssem()
    {
        return new PacketWriter(NetCode_C.SetCrossAssem);
    }

    public IPacket C2S_SetCrossProm(int promIdx)
    {
        var packet = new PacketWriter(NetCode_C.SetCrossProm);
        packet.Writer.Write(promIdx);
        return packet;
    }

    public IPacket C2S_SetCrossSpell(int[] spellIdx)
    {
        var packet = new PacketWriter(NetCode_C.SetCrossSpell);
        WriteInts(packet.Writer, spellIdx);
        return packet;
    }

    public IPacket C2S_SetIcon(int iconIdx)
    {
        var packet = new PacketWriter(NetCode_C.SetIcon);
        packet.Writer.Write(iconIdx);
        return packet;
    }

    public S2C_SetIcon S2C_SetIcon(BinaryReader ios)
    {
        var packet = new S2C_SetIcon();
        packet.HeadIcon = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_SetRaceChampionMsg(string msg)
    {
        var packet = new PacketWriter(NetCode_C.SetRaceChampionMsg);
        NetUtils.WriteUTF(packet.Writer, msg);
        return packet;
    }

    public IPacket C2S_StartChildTravel(bool useDiamond)
    {
        var packet = new PacketWriter(NetCode_C.StartChildTravel);
        packet.Writer.Write(useDiamond);
        return packet;
    }

    public S2C_StartChildTravel S2C_StartChildTravel(BinaryReader ios)
    {
        return new S2C_StartChildTravel();
    }

    public IPacket C2S_StartTravel(int travelIdx)
    {
        var packet = new PacketWriter(NetCode_C.StartTravel);
        packet.Writer.Write(travelIdx);
        return packet;
    }

    public IPacket C2S_VerifyPayOrder(PurchaserChannel channel, string productId, string transactionId, string store,
        string payload)
    {
        var packet = new PacketWriter(NetCode_C.VerifyPayOrder);
        packet.Writer.Write((byte)channel);
        NetUtils.WriteUTF(packet.Writer, productId);
        NetUtils.WriteUTF(packet.Writer, transactionId);
        NetUtils.WriteUTF(packet.Writer, store);
        NetUtils.WriteUTF(packet.Writer, payload);
        return packet;
    }

    public S2C_VerifyPayOrder S2C_VerifyPayOrder(BinaryReader ios)
    {
        var packet = new S2C_VerifyPayOrder();
        packet.ProductId = NetUtils.ReadUTF(ios);
        return packet;
    }

    public IPacket C2S_WorldCreatorBuildingLevelUp(int pos)
    {
        var packet = new PacketWriter(NetCode_C.WorldCreatorBuildingLevelUp);
        packet.Writer.Write(pos);
        return packet;
    }

    public IPacket C2S_WorldCreatorDelete(int pos)
    {
        var packet = new PacketWriter(NetCode_C.WorldCreatorDelete);
        packet.Writer.Write(pos);
        return packet;
    }

    public IPacket C2S_WorldCreatorExchange(GamePlayer.WealthType wealthType, CreateResourceEnum resource)
    {
        var packet = new PacketWriter(NetCode_C.WorldCreatorExchange);
        packet.Writer.Write((byte)wealthType);
        packet.Writer.Write((byte)resource);
        return packet;
    }

    public S2C_WorldCreatorExchange S2C_WorldCreatorExchange(BinaryReader ios)
    {
        var packet = new S2C_WorldCreatorExchange();
        packet.CreateResourceEnum = (CreateResourceEnum)ios.ReadByte();
        packet.Num = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_WorldCreatorNewBuilding(int pos, int buildingIdx)
    {
        var packet = new PacketWriter(NetCode_C.WorldCreatorNewBuilding);
        packet.Writer.Write(pos);
        packet.Writer.Write(buildingIdx);
        return packet;
    }

    public IPacket C2S_WorldCreatorNewLand(int pos, int landIdx)
    {
        var packet = new PacketWriter(NetCode_C.WorldCreatorNewLand);
        packet.Writer.Write(pos);
        packet.Writer.Write(landIdx);
        return packet;
    }

    public IPacket C2S_ZazenFinish()
    {
        return new PacketWriter(NetCode_C.ZazenFinish);
    }

    public IPacket C2S_ZazenStart(int itemIdx)
    {
        var packet = new PacketWriter(NetCode_C.ZazenStart);
        packet.Writer.Write(itemIdx);
        return packet;
    }

    public S2C_ZazenStart S2C_ZazenStart(BinaryReader ios)
    {
        var packet = new S2C_ZazenStart();
        packet.StartTime = ios.ReadInt64();
        packet.ItemIdx = ios.ReadInt32();
        packet.ItemNum = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_RetreatStart(int itemIdx)
    {
        var packet = new PacketWriter(NetCode_C.RetreatStart);
        packet.Writer.Write(itemIdx);
        return packet;
    }

    public S2C_RetreatStart S2C_RetreatStart(BinaryReader ios)
    {
        var packet = new S2C_RetreatStart();
        packet.StartTime = ios.ReadInt64();
        packet.EndTime = ios.ReadInt64();
        packet.ItemIdx = ios.ReadInt32();
        packet.ItemNum = ios.ReadInt32();
        return packet;
    }

    public IPacket C2S_RetreatFinish()
    {
        return new PacketWriter(NetCode_C.RetreatFinish);
    }

    public S2C_RetreatFinish S2C_RetreatFinish(BinaryReader ios)
    {
        var packet = new S2C_RetreatFinish();
        packet.IsSuccess = ios.ReadBoolean();
        packet.Level = ios.ReadInt16();
        packet.Exp = ios.ReadInt64();
        return packet;
    }

    private static void WriteInts(BinaryWriter writer, IList<int> values)
    {
        // The count is one byte, so callers keep to 255 values; (byte)256 would be 0.
        writer.Write((byte)values.Count);
        foreach (int value in values)
        {
            writer.Write(value);
        }
    }

    private static GoodsDrop[] ReadDrops(BinaryReader ios)
    {
        // A byte count, so at most 255 drops.
        var drops = new GoodsDrop[ios.ReadByte()];
        for (int i = 0; i < drops.Length; i++)
        {
            drops[i] = ReadDrop(ios);
        }
        return drops;
    }

    private static GoodsDrop ReadDrop(BinaryReader ios)
    {
        // Arguments are evaluated left to right: the type byte, the goods index, then the amount.
        return new GoodsDrop((Loot.LootType)ios.ReadByte(), ios.ReadInt32(), ios.ReadInt32());
    }
}
