namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_ResMapDice: the dice thrown on the resource map; the map's state follows it.
    /// </summary>
    public class S2C_ResMapDice
    {
        public int DiceNum;
    }
}
