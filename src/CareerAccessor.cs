/// <summary>
/// Caches the player's career statistics from a server snapshot and records when they were copied.
/// needFresh tells callers when that copy is old enough to ask the server for a new one.
/// </summary>
public class CareerAccessor : DescObject
{
    public int BattleCount;               //战斗总次数
    public int PlotBattleLose;            //对话战斗输的次数
    public int RetreatCount;              //撤退次数
    public int XinMoLose;                 //心魔输的次数
    public int RaceCount;                  //比试次数
    public int BattleWinCount;            //战斗胜利次数
    public int TravelBattleLose;          //游历战斗输的次数
    public int RetreatLose;              //撤退输的次数
    public int LeiJieLose;              //雷劫输的次数
    public int RaceChampion;              //比试胜利次数
    private long mLastFreshTime;

    public bool needFresh
    {
        get
        {
            // 20 * 1000 is 20 seconds on the AppTimer millisecond clock. For example, a refresh
            // stamped at 100000 makes this true from 120000 on. Before any Init the stamp is 0, so
            // it is true at once.
            return mLastFreshTime + 20 * 1000 <= AppTimer.CurTimeStampMsSecond;
        }
    }

    public void Init(NetPacket.S2C_SnapshotCareer msg)
    {
        RetreatCount = msg.RetreatCount;
        RetreatLose = msg.RetreatLose;
        XinMoLose = msg.XinMoLose;
        LeiJieLose = msg.LeiJieLose;
        BattleCount = msg.BattleCount;
        BattleWinCount = msg.BattleWinCount;
        PlotBattleLose = msg.PlotBattleLose;
        TravelBattleLose = msg.TravelBattleLose;
        // Init stamps the time after copying the counters, which restarts the 20 second window
        // that needFresh checks.
        mLastFreshTime = AppTimer.CurTimeStampMsSecond;
    }
}
