namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_PullWorldCreator: whether this is the player's first entry.
    /// </summary>
    public class S2C_PullWorldCreator
    {
        public bool IsFirstOpen;
    }
}
