using System.Collections.Generic;
using System.IO;

/// <summary>
/// A battle record in text form (BattleRecordAccessor.BattleRecordPool): the two sides and the
/// logged actions, each a RecordActionStrData.
/// </summary>
public class BattleRecordStr
{
    public string ChallengerName;
    public string DefierName;
    public List<RecordActionStrData> Actions = new List<RecordActionStrData>();

    /// <summary>
    /// Reads ChallengerName, DefierName (UTF), then an int16 count of actions, each as
    /// RecordActionStrData.ReadFrom reads it.
    /// </summary>
    public void ReadFrom(BinaryReader ios)
    {
        ChallengerName = NetUtils.ReadUTF(ios);
        DefierName = NetUtils.ReadUTF(ios);
        Actions = new List<RecordActionStrData>();
        int len = ios.ReadInt16();
        for (int i = 0; i < len; i++)
        {
            RecordActionStrData action = new RecordActionStrData();
            action.ReadFrom(ios, ChallengerName, DefierName);
            Actions.Add(action);
        }
    }
}
