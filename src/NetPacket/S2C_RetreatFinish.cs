namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_RetreatFinish: whether the breakthrough succeeded, and the role's level and
    /// experience after it.
    /// </summary>
    public class S2C_RetreatFinish
    {
        public bool IsSuccess;
        public int Level;
        public long Exp;
    }
}
