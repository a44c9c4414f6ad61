namespace NetPacket
{
    /// <summary>
    /// IsSuccess defaults to false, so an unset instance reads as failure.
    /// </summary>
    public class S2C_PassportVerity
    {
        public bool IsSuccess;
    }
}
