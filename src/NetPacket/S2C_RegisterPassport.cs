namespace NetPacket
{
    /// <summary>
    /// Account is null until assigned; check it before using it as text.
    /// </summary>
    public class S2C_RegisterPassport
    {
        public string Account;
    }
}
