using System.IO;

/// <summary>
/// Map record: map type with its type value (for resource maps the sect that may enter), list
/// order, the level that opens it and its description.
/// </summary>
public class MapData : DescObject
{
    public enum MapType
    {
        ResMap,
    }

    private static IMapDataFetcher mFetcher;

    private MapType mType;
    private int mTypeValue;
    private int mOrder;
    private int mOpenLevel;
    private string mDesc;

    public MapData()
    {

    }

    public MapData(MapData origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mTypeValue = origin.mTypeValue;
        this.mOrder = origin.mOrder;
        this.mOpenLevel = origin.mOpenLevel;
        this.mDesc = origin.mDesc;
    }

    public static IMapDataFetcher MapDataFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mType = (MapType)ios.ReadByte();
        mTypeValue = ios.ReadByte();
        mOrder = ios.ReadByte();
        mOpenLevel = ios.ReadInt16();
        mDesc = NetUtils.ReadUTF(ios);
    }

    public MapType Type
    {
        get { return mType; }
    }

    /// <summary>
    /// For a resource map, the Sect.SectType value of the sect it belongs to.
    /// </summary>
    public int TypeValue
    {
        get { return mTypeValue; }
    }

    public int Order
    {
        get { return mOrder; }
    }

    public int OpenLevel
    {
        get { return mOpenLevel; }
    }

    /// <summary>
    /// May hold the two characters \n for line breaks; see LobbyDialogue.RemoveN.
    /// </summary>
    public string Desc
    {
        get { return mDesc; }
    }
}
