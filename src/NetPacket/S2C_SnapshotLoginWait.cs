namespace NetPacket
{
    /// <summary>
    /// Plain data holder; WaitNum stays 0 until set, with no range check.
    /// </summary>
    public class S2C_SnapshotLoginWait
    {
        public int WaitNum;
    }
}
