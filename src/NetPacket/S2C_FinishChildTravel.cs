namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_FinishChildTravel: the experience and potential gained.
    /// </summary>
    public class S2C_FinishChildTravel
    {
        public long Exp;
        public int Potential;
    }
}
