namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_CrossChildChange: the disciple was placed.
    /// </summary>
    public class S2C_CrossChildChange
    {
    }
}
