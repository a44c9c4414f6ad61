/*
 * Keeps battle records in a pool keyed by string, and a string for the newest record that stays
 * empty until set.
 */
using System.Collections.Generic;

public class BattleRecordAccessor : DescObject
{
    public Dictionary<string, BattleRecordStr> BattleRecordPool = new Dictionary<string, BattleRecordStr>();

    public string NewestRecord = string.Empty;

    public BattleRecordAccessor()
    {

    }
}
