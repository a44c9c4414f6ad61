// Stand-in for the identity web service client: the answer of a request.
using System.Collections;

/// <summary>
/// The outcome of a request to a web service: a transport error, or the answer's fields
/// (errCode, errMsg, body).
/// </summary>
public class HttpsOutData
{
    public string wwwErr;
    public Hashtable Hashtable = new Hashtable();
}
