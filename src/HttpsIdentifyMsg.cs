/// <summary>
/// The identity service's answer to a query on a submitted check: 0 passed, 1 in review, other rejected.
/// </summary>
public class HttpsIdentifyMsg
{
    public int status;
}
