/*
 * Holds one rank entry, read from the stream in fixed order: sex byte, points, uid, icon, server,
 * VIP expiry, total time and name.
 */
using System.IO;

public class ReinRankItem
{
    public string PlayerName = string.Empty;

    //vip到期时间   等于客户端当前时间为不是vip，客户端当前时间大于它为已经过期。
    public long VipTime;

    //功法总时间
    public long ReinUseTime;

    public int ReinPointNum;
    public int ServerIdx;
    public int PlayerUid;
    public int PlayerIcon;
    public Hero.Sex Sex;
    public int PlayerLevel;
    
    public bool IsVip
    {
        get
        {
            // Uses a strict comparison with the current millisecond timestamp, so a VipTime of 0
            // or any past value gives false.
            return  AppTimer.CurTimeStampMsSecond <VipTime;
        }

    }

    public void ReadFrom(BinaryReader ios)
    {
        Sex = (Hero.Sex)ios.ReadByte();
        ReinPointNum = ios.ReadInt32();
        PlayerUid = ios.ReadInt32();
        PlayerIcon = ios.ReadInt32();
        ServerIdx = ios.ReadInt32();
        VipTime = ios.ReadInt64();
        ReinUseTime = ios.ReadInt64();
        PlayerName = NetUtils.ReadUTF(ios);
    }
}
