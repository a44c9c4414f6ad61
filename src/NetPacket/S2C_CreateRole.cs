namespace NetPacket
{
    /// <summary>
    /// Plain data holder with no methods; RoleUid stays 0 until set.
    /// </summary>
    public class S2C_CreateRole
    {
        public int RoleUid;
    }
}
