using System.Collections.Generic;
using LitJson;

/// <summary>
/// Data passed to and from the channel SDK: named values, sent over the Android bridge as one
/// JSON object.
/// </summary>
public class U3DTypeBaseData
{
    private Dictionary<string, string> mData = new Dictionary<string, string>();

    /// <summary>The named value; empty when there is none.</summary>
    public string GetData(string key)
    {
        string value;
        return mData.TryGetValue(key, out value) ? value : string.Empty;
    }

    public string DataToString()
    {
        return JsonMapper.ToJson(mData);
    }

    /// <summary>Takes every member of a JSON object; values that are not strings are kept as their JSON text.</summary>
    public void StringToData(string content)
    {
        JsonData json = JsonMapper.ToObject(content);
        foreach (string key in json.Keys)
        {
            JsonData value = json[key];
            mData[key] = value == null ? string.Empty : value.IsString ? (string)value : value.ToJson();
        }
    }
}
