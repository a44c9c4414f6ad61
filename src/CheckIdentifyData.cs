/// <summary>
/// The identity service's answer on an account: whether it has a verified identity, its player id
/// there, the state of a pending check (2 = none submitted, 1 = in review) and until when a review
/// may be queried (Unix ms).
/// </summary>
public class CheckIdentifyData
{
    public bool existIdentity;
    public string pid;
    public int identifyStatus;
    public long identifyQueryExpireTime;
}
