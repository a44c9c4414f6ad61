/// <summary>
/// Holds the parameters of one battle: its type, stage id (default -1), map id (default 1), the two
/// role uids and a failure name.
/// </summary>
public class BattleData{
    public BattleType BattleType;
    /// <summary>
    /// 战斗序列
    /// </summary>
    public Eint StageId = (Eint)(-1);
    public Eint MapId = (Eint)1;

    public int EnemyRoleUid;
    public int MyRoleUid;
    public string FailName;

    public static BattleData GetTest() {
        // Test data puts the local role at uid 0 and the enemy at uid 1.
        return  new BattleData(){ MyRoleUid= 0, EnemyRoleUid = 1 };
    }
}

public sealed class BattleDesc
{
}


public class BattleBytes{
    public bool IsBytesEnd;
    public System.Collections.Generic.List<byte> ByteList = new System.Collections.Generic.List<byte>();
    /// <summary>
    /// The constructor replaces the default empty list with the caller's list.
    /// </summary>
    public BattleBytes(System.Collections.Generic.List<byte> byteList,bool isBytesEnd){
        ByteList = byteList;
        IsBytesEnd = isBytesEnd;
    }

}
