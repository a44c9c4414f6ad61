// Stand-in for the real-name identity web service (anti-addiction checks) and the game's HTTP
// client of it. The service is not reachable here, so this answers in-process as it would: an
// account counts as verified once a check was submitted for it in this run (the game itself
// refuses under-18 and malformed ids before submitting). Answers come on the caller's thread.
using System;
using System.Collections.Generic;
using LitJson;

public class LoadDataFromHTTP
{
    private static readonly LoadDataFromHTTP mInstance = new LoadDataFromHTTP();
    private readonly Dictionary<string, string> mVerifiedPids = new Dictionary<string, string>();

    public static LoadDataFromHTTP Instance
    {
        get { return mInstance; }
    }

    /// <summary>Whether the account has a verified identity, and its player id there.</summary>
    public void CheckIdentify(string appId, string appKey, string account, Action<object> callback)
    {
        string pid;
        bool exist = mVerifiedPids.TryGetValue(account, out pid);
        var body = new JsonData();
        body["existIdentity"] = exist;
        body["pid"] = exist ? pid : string.Empty;
        body["identifyStatus"] = 2;
        body["identifyQueryExpireTime"] = 0L;
        callback(Answer(body));
    }

    /// <summary>Submits a name and id number for the account; the check passes at once.</summary>
    public void IdentifyCheck(string appId, string appKey, string account, string name, string id, Action<object> callback)
    {
        mVerifiedPids[account] = Guid.NewGuid().ToString("N");
        callback(Answer(JsonMapper.ToObject("{}")));
    }

    /// <summary>The state of the account's submitted check: 0 passed, 2 none submitted.</summary>
    public void IdentifyQuery(string appId, string appKey, string account, Action<object> callback)
    {
        var body = new JsonData();
        body["status"] = mVerifiedPids.ContainsKey(account) ? 0 : 2;
        callback(Answer(body));
    }

    /// <summary>Reports a login (or logout) of a verified player.</summary>
    public void IdentifyPost(string appId, string appKey, bool isLogin, string pid, string sig, Action<object> callback)
    {
        callback(Answer(JsonMapper.ToObject("{}")));
    }

    private static HttpsOutData Answer(JsonData body)
    {
        var data = new HttpsOutData();
        data.Hashtable["errCode"] = 0;
        data.Hashtable["errMsg"] = string.Empty;
        data.Hashtable["body"] = body;
        return data;
    }
}
