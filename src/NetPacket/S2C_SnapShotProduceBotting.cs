using System.Collections.Generic;

namespace NetPacket
{
    /// <summary>
    /// The produce snapshot: the recipes being made, each with its finish time.
    /// </summary>
    public class S2C_SnapShotProduceBotting
    {
        public List<ProduceItem> ProduceItemList = new List<ProduceItem>();
    }
}
