namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_CompanionEventSearch: how many events the search found.
    /// </summary>
    public class S2C_CompanionEventSearch
    {
        public int EventCount;
    }
}
