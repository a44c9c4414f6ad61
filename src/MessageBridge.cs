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
        if (code == NetCode_S.EnterGame)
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
}
