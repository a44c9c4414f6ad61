/*
 * Holds the avatar develop step state, which ReadForm reads from a binary stream into its lists,
 * counters and a new DevelopAvatarData.
 */
using System.Collections.Generic;
using System.IO;

public class AvatarDevelopAccessor : DescObject
{
    public List<int> FirstRandomList = new List<int>();
    public List<int> SecondRandomList = new List<int>();
    public long NextRefreshTime; //下次刷新时间
    public int DevelopNum; //已培养次数
    public int CurStep; //当前的步骤

    public AvatarData DevelopAvatarData; //培养出来的化身数据

    public void ReadForm(BinaryReader ios)
    {
        DevelopAvatarData = new AvatarData();
        // The field order is fixed: step byte, count byte, Int64 refresh time, then two
        // byte-counted Int32 lists, then the AvatarData section. The two lists are appended to and
        // never cleared, so a second read adds to the earlier entries.
        CurStep = ios.ReadByte();
        DevelopNum = ios.ReadByte();
        NextRefreshTime = ios.ReadInt64();
        var n = ios.ReadByte();
        for (int i = 0; i < n; i++)
        {
            FirstRandomList.Add(ios.ReadInt32());
        }
        n = ios.ReadByte();
        for (int i = 0; i < n; i++)
        {
            SecondRandomList.Add(ios.ReadInt32());
        }
        DevelopAvatarData.ReadFrom(ios);
    }
}
