namespace NetPacket
{
    public class S2C_PassportLogin
    {
        public string Token;
        public int PassportId;
        /// <summary>What the passport knows of the player's age: 1 adult, -1 under age, 0 not known.</summary>
        public int Adult;
    }
}
