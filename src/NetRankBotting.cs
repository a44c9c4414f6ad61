/// <summary>
/// The rank lists the server sends: an entry of a rank and the role it names.
/// </summary>
public class NetRankBotting
{
    public class RankItem
    {
    }

    public class OtherRoleInfo
    {
    }
}
