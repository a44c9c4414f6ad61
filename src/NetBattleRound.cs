/*
 * Reads one battle round from a binary stream: both sides' HP after the round, then a byte-counted
 * list of role actions.
 */
using System.Collections.Generic;

public class NetBattleRound
{
    //回合结束后我的Hp
    public int MyRoundOverHp;
    //回合结束后对方Hp
    public int EnemyRoundOverHp;
    public List<NetRoleAction> ActionList;

    public NetBattleRound()
    {
    }

    /// <summary>
    /// The reads must follow the writer's order: two Int32 HP values, a byte count, then that many
    /// actions. The count is a byte, so there are at most 255 actions per round. Each call replaces
    /// ActionList.
    /// </summary>
    public void Serialize(System.IO.BinaryReader ios)
    {
        MyRoundOverHp = ios.ReadInt32();
        EnemyRoundOverHp = ios.ReadInt32();
        ActionList = new List<NetRoleAction>();
        byte actionNum = ios.ReadByte();
        for (int i = 0; i < actionNum; i++)
        {
            NetRoleAction action = new NetRoleAction();
            action.Serialize(ios);
            ActionList.Add(action);
        }
    }
}
