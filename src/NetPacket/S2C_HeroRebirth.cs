namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_HeroRebirth: the diamonds paid so far, which the new role keeps.
    /// </summary>
    public class S2C_HeroRebirth
    {
        public int PayDiamond;
    }
}
