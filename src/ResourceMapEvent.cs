/*
 * Describes a resource-map event record: an event type byte and a description string read after
 * the base DescObject fields. Static GetName and GetDesc look up an event by id through a static
 * fetcher that keeps its first non-null value. Both return an empty string for non-positive ids or
 * missing records.
 */
using System.IO;

/// <summary>
/// 描述
/// </summary>
public class ResourceMapEvent : DescObject
{
    private EventType mType = EventType.None;
    private string mDesc = string.Empty;

    private static IResourceMapEventFetcher mFetcher;

    /// <summary>
    /// Backed by a byte, matching the single byte Serialize reads; Max follows the last real value.
    /// </summary>
    public enum EventType : byte
    {
        None = 0,
        UpIncome = 1,       //增加收益
        UpMove = 2,         //增加移动
        Max = 3,
    }

    public ResourceMapEvent() { }

    public ResourceMapEvent(ResourceMapEvent origin)
        : base(origin)
    {
        mType = origin.mType;
        mDesc = origin.mDesc;
    }

    public static IResourceMapEventFetcher ResourceMapEventFetcher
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

    public ResourceMapEvent Clone()
    {
        // MemberwiseClone makes a shallow copy of every field, including the type and description.
        return MemberwiseClone() as ResourceMapEvent;
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        // The byte is cast without a range check, so values outside the enum are kept as they are.
        mType = (EventType)ios.ReadByte();
        mDesc = NetUtils.ReadUTF(ios);
    }

    public static string GetName(int eventId)
    {
        // Ids of zero or less skip the lookup entirely; a positive id needs the fetcher to be set,
        // or the call throws.
        if (eventId > 0)
        {
            var tmp = ResourceMapEventFetcher.GetResourceMapEventByCopy(eventId);
            if (tmp != null)
            {
                return tmp.Name;
            }
        }
        return string.Empty;
    }

    public static string GetDesc(int eventId)
    {
        if (eventId > 0)
        {
            var tmp = ResourceMapEventFetcher.GetResourceMapEventByCopy(eventId);
            if (tmp != null)
            {
                return tmp.Desc;
            }
        }
        return string.Empty;
    }
    public EventType Type
    {
        get
        {
            return mType;
        }
    }

    public string Desc
    {
        get
        {
            return mDesc;
        }
    }
}
