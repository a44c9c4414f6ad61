using System.Collections.Generic;
using System.IO;
using NetPacket;

/// <summary>
/// The messages: C2S_X builds a request, S2C_X parses a reply and returns it. Before a reply's
/// handler runs, ApplyReply puts the reply's data into PlayerPrefsBridge.
/// </summary>
public class MessageBridge
{
    private static MessageBridge mInstance;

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
        switch (code)
        {
            case NetCode_S.EnterGame:
                ApplyEnterGame(ios);
                break;
            case NetCode_S.PullInfo:
                ApplyPullInfo((PullInfoType)ios.ReadByte(), ios);
                break;
            case NetCode_S.PullRaceInfo:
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
            case NetCode_S.StartChildTravel:
                ReadChildTravel(ios);
                PlayerPrefsBridge.Instance.PlayerData.Diamond = ios.ReadInt32();
                break;
            case NetCode_S.FinishChildTravel:
                ApplyFinishChildTravel(ios);
                break;
            case NetCode_S.AvatarDeveLopEndChoose:
                PlayerPrefsBridge.Instance.AvatarAccessor.ReadAvatarData(ios);
                PlayerPrefsBridge.Instance.AvatarDevelopAccessor.DevelopAvatarData = null;
                break;
            case NetCode_S.EnterResMap:
                ReadResMap(ios);
                break;
            case NetCode_S.ResMapDice:
                S2C_ResMapDice(ios);
                ReadResMap(ios);
                break;
        }
    }

    /// <summary>A pull's data after its type byte, kept in the accessor of that kind.</summary>
    private void ApplyPullInfo(PullInfoType type, BinaryReader ios)
    {
        switch (type)
        {
            case PullInfoType.ChildDevelopInfo:
                PlayerPrefsBridge.Instance.ChildDevelopAccessor.ReadForm(ios);
                if (ios.ReadBoolean())
                {
                    ReadPartnerInfo(ios);
                }
                break;
            case PullInfoType.ChildTravelInfo:
                ReadChildTravel(ios);
                ReadChildren(ios);
                PlayerPrefsBridge.Instance.ChildAccessor.IsTravelInfoInit = true;
                break;
            case PullInfoType.AvatarData:
                PlayerPrefsBridge.Instance.AvatarAccessor.ReadAvatarData(ios);
                PlayerPrefsBridge.Instance.AvatarAccessor.IsAvatarInit = true;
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

    /// <summary>The partners and the visits (PartnerAccessor), then the disciples they brought.</summary>
    private void ReadPartnerInfo(BinaryReader ios)
    {
        PlayerPrefsBridge.Instance.PartnerAccessor.Read(ios);
        PlayerPrefsBridge.Instance.PartnerAccessor.IsInit = true;
        ReadChildren(ios);
    }

    /// <summary>The developed disciples, by their Child record.</summary>
    private static void ReadChildren(BinaryReader ios)
    {
        var children = new Dictionary<int, ChildData>();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            var child = new ChildData(Child.ChildFetcher.GetChildByCopy(ios.ReadInt32()));
            child.ReadFrom(ios);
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
        player.CurLevelExp += packet.Exp;
        player.Potential += packet.Potential;
        PlayerPrefsBridge.Instance.ChildAccessor.TravelStartTime = 0L;
    }

    /// <summary>The resource map: today's entries, the place reached and the event met there.</summary>
    private static void ReadResMap(BinaryReader ios)
    {
        ActivityAccessor activity = PlayerPrefsBridge.Instance.ActivityData;
        activity.resMapNum = ios.ReadInt32();
        activity.resMapMoveIndex = ios.ReadInt32();
        activity.resMapEvent = ios.ReadInt32();
    }

    /// <summary>A race pull's data after its type byte, kept in RaceAccessor.</summary>
    private void ApplyPullRaceInfo(RaceInfoType type, BinaryReader ios)
    {
        RaceAccessor race = PlayerPrefsBridge.Instance.RaceAccessor;
        switch (type)
        {
            case RaceInfoType.RaceSectPos:
                race.RaceSectPosList = ReadRankItems(ios);
                break;
            case RaceInfoType.RaceSectEndRank:
                race.RaceSectEndList = ReadRankItems(ios);
                break;
            case RaceInfoType.RaceBreakoutEndWinner:
                race.BreakoutEndList = new Dictionary<int, NetRankBotting.RankItem>();
                int groups = ios.ReadInt16();
                for (int i = 0; i < groups; i++)
                {
                    race.BreakoutEndList[ios.ReadInt32()] = new NetRankBotting.RankItem();
                }
                break;
            case RaceInfoType.EightRaceEndWinner:
                var players = new List<EightPlayer>();
                int count = ios.ReadByte();
                for (int i = 0; i < count; i++)
                {
                    var player = new EightPlayer();
                    player.ReadFrom(ios);
                    players.Add(player);
                }
                race.EightPlayerList = players;
                break;
        }
    }

    /// <summary>A rank list: the number of its entries (an entry carries nothing more that the game reads).</summary>
    private static List<NetRankBotting.RankItem> ReadRankItems(BinaryReader ios)
    {
        var items = new List<NetRankBotting.RankItem>();
        int count = ios.ReadInt16();
        for (int i = 0; i < count; i++)
        {
            items.Add(new NetRankBotting.RankItem());
        }
        return items;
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
        player.IconList = new List<int>(packet.Icons.Keys);
        player.IconEndTimes = packet.Icons;
        player.TitleList = packet.Titles;
        player.PrestigeLevels = packet.PrestigeLevels;
        player.AuxSkillList = new List<AuxSkillLevel>();
        for (int i = 0; i < packet.AuxSkillLevels.Length; i++)
        {
            player.AuxSkillList.Add(AuxSkillLevel.AuxSkillFetcher.GetAuxSkilleByCopy(packet.AuxSkillLevels[i], (AuxSkillLevel.SkillType)(i + 1)));
        }
        player.PropLevelList = new List<PropLevelUp>();
        for (int i = 0; i < packet.PropLevels.Length; i++)
        {
            player.PropLevelList.Add(PropLevelUp.propLevelUpFetcher.GetPropLevelUpByCopy(packet.PropLevels[i], (PropLevelUp.PropLevelType)(i + 1)));
        }
        player.SpellList = packet.SpellList;
        player.EquipList = packet.EquipList;
        player.SpellInventory = new SpellInventoryList();
        for (int i = 0; i < packet.SpellSlots.Length; i++)
        {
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
            Item item = Item.ItemFetcher.GetItemByCopy(pair.Key);
            item.CurNum = pair.Value;
            player.ItemList.Add(item);
        }
        player.RecipeList = new List<int>(packet.Recipes);
    }

    public IPacket C2S_PassportLogin(string account, string password)
    {
        var packet = new PacketWriter(NetCode_C.PassportLogin);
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
        packet.SpellSlots = ReadBinaryTool.ReadArrayIntOutLength(ios, ios.ReadInt16());
        packet.SpellLevels = ReadBinaryTool.ReadArrayIntOutLength(ios, packet.SpellSlots.Length);
        packet.EquipSlots = ReadBinaryTool.ReadArrayIntOutLength(ios, ios.ReadInt16());
        packet.PetSlots = ReadBinaryTool.ReadArrayIntOutLength(ios, ios.ReadInt16());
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
        return packet;
    }

    public IPacket C2S_ChallengeSelf()
    {
        return new PacketWriter(NetCode_C.ChallengeSelf);
    }

    public S2C_ChallengeSelf S2C_ChallengeSelf(BinaryReader ios)
    {
        var packet = new S2C_ChallengeSelf();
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
        BattleMgr.Instance.EndPveBattle(packet.IsFail ? 0 : 1);
    }

    private static void ReadEndlessItem(EndlessAccessor accessor, BinaryReader ios)
    {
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
        var list = new List<CrossPlayerItem>();
        int count = ios.ReadInt16();
        for (int i = 0; i < count; i++)
        {
            var item = new CrossPlayerItem();
            item.ReadFromEndlessRank(ios);
            list.Add(item);
        }
        accessor.RankListDic[roadIdx] = list;
        if (ios.ReadBoolean())
        {
            var selfRank = new EndlessSelfRank();
            selfRank.ReadFrom(ios);
            accessor.MyRankInfoDic[roadIdx] = selfRank;
        }
        else
        {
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
        packet.RankItems = new List<WorldCreatorRankItem>();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            var item = new WorldCreatorRankItem();
            item.ReadFromCompanion(ios);
            packet.RankItems.Add(item);
        }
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

    public IPacket C2S_PullReinRank()
    {
        return new PacketWriter(NetCode_C.PullReinRank);
    }

    public IPacket C2S_PullSagePointRank()
    {
        return new PacketWriter(NetCode_C.PullSagePointRank);
    }

    public S2C_PullSagePointRank S2C_PullSagePointRank(BinaryReader ios)
    {
        var packet = new S2C_PullSagePointRank();
        packet.SelfRank = ios.ReadInt32();
        packet.RankItems = new List<WorldCreatorRankItem>();
        int count = ios.ReadByte();
        for (int i = 0; i < count; i++)
        {
            var item = new WorldCreatorRankItem();
            item.ReadFromSagePoint(ios);
            packet.RankItems.Add(item);
        }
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

    public IPacket C2S_ReinTalentLevelUp(int talentIdx)
    {
        var packet = new PacketWriter(NetCode_C.ReinTalentLevelUp);
        packet.Writer.Write(talentIdx);
        return packet;
    }

    public S2C_ReinTalentLevelUp S2C_ReinTalentLevelUp(BinaryReader ios)
    {
        return new S2C_ReinTalentLevelUp();
    }

    public IPacket C2S_ReinTalentReset()
    {
        return new PacketWriter(NetCode_C.ReinTalentReset);
    }

    public S2C_ReinTalentReset S2C_ReinTalentReset(BinaryReader ios)
    {
        return new S2C_ReinTalentReset();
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
        return new S2C_SetIcon();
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
        return new S2C_ZazenStart();
    }

    private static void WriteInts(BinaryWriter writer, IList<int> values)
    {
        writer.Write((byte)values.Count);
        foreach (int value in values)
        {
            writer.Write(value);
        }
    }

    private static GoodsDrop[] ReadDrops(BinaryReader ios)
    {
        var drops = new GoodsDrop[ios.ReadByte()];
        for (int i = 0; i < drops.Length; i++)
        {
            drops[i] = ReadDrop(ios);
        }
        return drops;
    }

    private static GoodsDrop ReadDrop(BinaryReader ios)
    {
        return new GoodsDrop((Loot.LootType)ios.ReadByte(), ios.ReadInt32(), ios.ReadInt32());
    }
}
