/*
 * Holds a server record: a string id and a list of festivity ids, read after the base fields.
 * GetServerName maps a numeric id to the record's name through a no-copy fetcher lookup. It falls
 * back to the fixed text "无阵营" when the id is not positive or no record is found. The static
 * fetcher keeps its first non-null value.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 描述
/// </summary>
public class ServerSetting : DescObject
{
    private string mServerId;
    private List<int> mFestivityList;

    private static IServerSettingFetcher mServerSettingFetcher;


    public ServerSetting()
    {

    }

    public ServerSetting(ServerSetting origin) : base(origin)
    {
        mServerId = origin.mServerId;
        mFestivityList = origin.mFestivityList;
    }

    public static IServerSettingFetcher ServerSettingFetcher
    {
        get
        {
            return mServerSettingFetcher;
        }
        set
        {
            if (mServerSettingFetcher == null)
            {
                mServerSettingFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mServerId = NetUtils.ReadUTF(ios);
        var length = ios.ReadByte();
        // A new list is built on every Serialize, so a copy made earlier keeps the old list.
        mFestivityList = new List<int>();
        for (int i = 0; i < length; i++)
        {
            mFestivityList.Add(ios.ReadInt32());
        }
    }

    public string ServerId
    {
        get
        {
            return mServerId;
        }
    }

    public static string GetServerName(int serverId)
    {
        // The same fallback text covers ids of zero or below and ids the fetcher cannot find; a
        // positive id needs the fetcher to be set.
        if (serverId <= 0)
        {
            return "无阵营";
        }
        var serverSetting = ServerSettingFetcher.GetServerSettingByNoCopy(serverId);
        if (serverSetting != null)
        {
            return serverSetting.Name;
        }
        return "无阵营";
    }

    /// <summary>
    /// Returns the stored list itself, so changes by a caller show up in this record and in copies
    /// that share it.
    /// </summary>
    public List<int> FestivityList
    {
        get
        {
            return mFestivityList;
        }
    }
}
