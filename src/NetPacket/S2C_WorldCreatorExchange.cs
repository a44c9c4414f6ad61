namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_WorldCreatorExchange: the resource received and how much.
    /// </summary>
    public class S2C_WorldCreatorExchange
    {
        public CreateResourceEnum CreateResourceEnum;
        public int Num;
    }
}
