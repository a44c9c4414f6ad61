/// <summary>
/// An app event: its type and, for an event about one thing, that thing's key (empty for none).
/// </summary>
public class EvtItemData
{
    public EvtType Type;
    public string Key;

    public EvtItemData(EvtType type, string key)
    {
        Type = type;
        Key = key;
    }
}
