namespace NetPacket
{
    public class S2C_PassportLogin
    {
        public string Token;
        public int PassportId;
    }
}
