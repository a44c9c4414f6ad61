namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_SetIcon: the head icon was set.
    /// </summary>
    public class S2C_SetIcon
    {
        public int HeadIcon;
    }
}
